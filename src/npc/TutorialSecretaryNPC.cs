/*
 * A stationary secretary NPC whose Data.StoredID marks her progress through a scripted sequence.
 * The first PostInit seeds it with the object ID. Fire node events whose Tag equals the stored
 * value advance it from "Talk" to "Talk2" to "", each step starting a fullscreen conversation, and
 * the second step also sets HasDadGear. When one of her conversations ends on a dialogue titled
 * "Press", a coroutine briefly puts the player in a cutscene and then fires the event that opens
 * the heirloom inventory.
 */
using System.Collections.Generic;
using DadQuest.src.levelgeneration;
using DadQuest.src.components;
using Dad;
using Dad.tween;
using Microsoft.Xna.Framework;
using DadQuest.src.player;
using DadQuest.src.events;
using System.Collections;

namespace DadQuest.src.npc
{

    public class TutorialSecretaryNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            // Only the name and sprite are overwritten; the rest of the incoming data is kept.
            _data.Name = new Name("Barb", "Bear");
            _data.NPCSprite = TextureEnum.NPC_TMSecretary;
            base.Init(_data);

            // Set after base.Init so these values replace whatever the base set up.
            CanWander = false;
            ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_IntroSecretaryPassive, TextSequenceType.Regular, TextSequencePriorityType.Passive, false);
        }

        public override void PostInit()
        {
            base.PostInit();

            // Seeding only when null keeps a stored step from being reset to the ID.
            if(m_data.StoredID == null)
            {
                m_data.StoredID = ID;
            }

            // DirectionDef is set first because UpdateFacingDirection applies it.
            DirectionDef = -1;
            UpdateFacingDirection();
        }

        protected override void HandleFireNodeEvent(FireNodeEvent _fireNodeEvent)
        {
            // An event only acts when its Tag equals the current step; once the step is "" neither
            // branch runs, so the sequence plays once.
            if(m_data.StoredID == _fireNodeEvent.Tag)
            {
                if (m_data.StoredID == "Talk")
                {
                    StartConversation(ConversationTextEnum.NPC_IntroSecretary_Introductions, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false);
                    m_data.StoredID = "Talk2";
                }
                else if (m_data.StoredID == "Talk2")
                {
                    StartConversation(ConversationTextEnum.NPC_IntroSecretaryTeach, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false);
                    // Clearing the step ends the sequence.
                    m_data.StoredID = ""; 

                    Flags.SetBool(FlagType.HasDadGear, true);//Gotta make sure the player has dad gear       
                }
            }
        }

        protected override void HandleConversationOverEvent(ConversationOverEvent _event)
        {
            base.HandleConversationOverEvent(_event);

            if (_event.GameObject != this)
            {
                return;
            }

            if(_event.LastDialogue.Title == "Press")
            {
                // The coroutine is registered under the name "OpenDadGear".
                StartCoroutine("OpenDadGear", OpenDadGear());
            }
        }

        private IEnumerator OpenDadGear()
        {
            PlayerManager.PlayerEnterCutscene(true);
            // The player stays in the cutscene for 0.2 seconds, then control returns before the
            // inventory event fires.
            yield return Coroutine.Wait(0.2f);
            PlayerManager.PlayerExitCutscene();
            EventManager.FireEvent(new GameEvent(EventType.OpenHeirloomInventory));
        }
    }
}
