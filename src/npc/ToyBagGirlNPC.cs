/*
 * A quest NPC whose behaviour depends on the scene, the ToyBagUnlocked flag and Data.StoredID. She
 * creates the pet-rock quest only in "Scene_Desert_RuinsA". PostInit removes her once the toy bag
 * is unlocked, picks her conversation from StoredID and the ObtainedPetRock flag, and hides her in
 * "Scene_Desert_Entrance" until unlock. When a conversation with her ends, its last dialogue title
 * is written into StoredID: "Dad" starts the quest and "Exit" completes it, each also switching
 * the conversation. CanInteract also requires Visible, so she can't be talked to while hidden.
 */
using Dad;
using Microsoft.Xna.Framework;
using DadQuest.src.levelgeneration;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.player;
using Dad.tween;
using DadQuest.src.events;



namespace DadQuest.src.npc
{
    public class ToyBagGirlNPC : QuestNPC
    {
        public override void Init(NPCData _data)
        {
            // Name and texture are written into the data before base.Init consumes it.
            _data.Init(
                new Name("Toy", "Bag-Girl"),
                TextureEnum.NPC_ToyBagGirl
            );

            base.Init(_data);


        }

        protected override QuestComponent CreateQuest()
        {
            // In other scenes nothing is created here, and whatever QuestComponent already holds
            // is returned; the handlers below check for null.
            if(LevelManager.CurrentLevelScene.SceneData.SceneName == "Scene_Desert_RuinsA")
            {
                QuestComponent = new QuestComponent(new QuestInfo(FlagType.Quest_PetRock));
                QuestComponent.CreateIndicator(m_interact, DefaultConversationOffset + new Vector2(0, 20));
                // Whether the quest indicator may show is left to CanDisplayQuestIndicator.
                QuestComponent.QuestIndicator.CanDisplayInteractionIndicator = CanDisplayQuestIndicator;
            }

            return QuestComponent;
        }

        public override void PostInit()
        {
            base.PostInit();

            //this NPC is destroyed when the toy bag is unlocked
            if(Flags.GetBool(FlagType.ToyBagUnlocked))
            {
                PoolManager.Destroy(this);
                // Returning skips the conversation and scene checks, which would otherwise run on
                // an object already handed to the pool for destruction.
                return;
            } 
            //In the desert scene have her give the player a hint until they unlock her
            else if (Data.StoredID == "Exit" || Flags.GetString(FlagType.ObtainedPetRock) == "Given")
            {
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_ToyBagGirl_ToyBagHint, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false);
            }
            //When you talk to her in the desert give her the pet rock
            else if (Data.StoredID == "Dad")
            {
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_ToyBagGirl_Get, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false);
            }
            else if (Data.StoredID == null)
            {
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_ToyBagGirl_Help, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false);
            }

            if(LevelManager.CurrentLevelScene.SceneData.SceneName == "Scene_Desert_Entrance")
            {
                //Hide her if she hasn't been unlocked yet
                if (!Flags.GetBool(FlagType.ToyBagUnlocked))
                {
                    Visible = false;
                }
                //Destroy her if she has been unlocked
                else
                {
                    PoolManager.Destroy(this);
                }
            }
        }

        protected override void HandleConversationOverEvent(ConversationOverEvent _event)
        {
            base.HandleConversationOverEvent(_event);

            // Conversation-over events for other objects are ignored.
            if(_event.GameObject == this)
            {
                //activate the quest indicator after the pic dialogue
                if(_event.LastDialogue.Title == "Dad")
                {
                    // The stored title makes PostInit choose the Get conversation the next time it
                    // runs.
                    Data.StoredID = _event.LastDialogue.Title;
                    if (QuestComponent != null)
                    {
                        QuestComponent.SetQuestState(QuestState.StartedQuest);
                    }
                    ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_ToyBagGirl_Get, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false);
                }
                else if (_event.LastDialogue.Title == "Exit")
                {
                    // After this, PostInit's first StoredID check matches and picks the hint
                    // conversation.
                    Data.StoredID = _event.LastDialogue.Title;

                    ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_ToyBagGirl_ToyBagHint, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false);

                    if (QuestComponent != null)
                    {
                        QuestComponent.CompleteQuest();
                    }
                }

            }
        }

        protected override bool CanInteract()
        {
            return base.CanInteract() && Visible;
        }
    }
}
