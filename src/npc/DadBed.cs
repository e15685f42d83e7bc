/*
 * An invisible, fixed, unhittable NPC on the bed. Interacting opens a full-screen talk with the
 * player's and the pillow's portraits. If that talk is this NPC's and ends on dialogue titled
 * "Kill", the player is killed with the MainMenu death type.
 */
using Dad;
using Dad.components;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using Microsoft.Xna.Framework;




namespace DadQuest.src.npc
{
    /// <summary>
    /// Just sits on the bed and brings up main menu.
    /// </summary>
    public class DadBed : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("Dad","Bed"), TextureEnum.NPC_DadBed);
            base.Init(_data);

            CanWander = false;
            WanderRange = 0;
            HittingEnabled = false;
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = base.CreateSprite();
            // The sprite is built and kept but hidden, so only the talk shows.
            Sprite.Visible = false;

            return m_sprite;
        }

        protected override void HandleInteraction()
        {
            StartConversation(ConversationTextEnum.NPC_DadBedConversation, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false, true, false);
            m_conversation.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_DadBed_Pillow);
        }

        protected override void HandleConversationOverEvent(ConversationOverEvent _event)
        {
            base.HandleConversationOverEvent(_event);
            
            // Other conversations that end also pass through here; the GameObject check keeps them
            // from triggering the kill.
            if(_event.GameObject == this && _event.LastDialogue.Title == "Kill")
            {
                DadStats.Dad.Kill(DeathType.MainMenu); 
            }
        }
    }
}
