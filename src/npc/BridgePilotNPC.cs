/*
 * A pilot who stays put and, after a full-screen talk with both portraits, may fly the player
 * away. When the conversation that ends is his and its last dialogue is titled "Fly", Fly moves to
 * the plane scene, but only with the plane ticket heirloom equipped. The data passed to Init is
 * replaced by his fixed name and texture.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Newtonsoft.Json;

namespace DadQuest.src.npc
{
    public class BridgePilotNPC : TalkingNPC
    {

        public override void Init(NPCData _data)
        {
            _data = new NPCData(new Name("Bridge", "Pilot"), TextureEnum.NPC_BridgePilot);
            base.Init(_data);

            // He never wanders: wandering is not allowed and the range is zero.
            CanWander = false;
            WanderRange = 0;
        }

        protected override void HandleInteraction()
        {
            StartConversation(ConversationTextEnum.NPC_BridgePilotConversation, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false, true, true);
            m_conversation.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_BridgePilot);
        }

        protected override void HandleConversationOverEvent(ConversationOverEvent _event)
        {
            base.HandleConversationOverEvent(_event);

            if(_event.GameObject == this && _event.LastDialogue.Title == "Fly")
            {
                Fly();
            }
        }

        public override void Added()
        {
            base.Added();

            // Sets the sprite unflipped after the base setup.
            m_sprite.Flippage = SpriteEffects.None;
        }

        public void Fly()
        {
            if (Inventory.HasHeirloomEquipped(HeirloomEnum.Heirloom_Plane_Ticket))
            {
                // In the Bridge region the plane scene starts at take-off; anywhere else it starts
                // in flight. Either way it is reached through a one-second fade to white.
                SceneManager.GotoSceneTransition(new BridgePlaneScene(LevelManager.CurrentRegion.Region == RegionEnum.Bridge ? BridgeSequence.TAKE_OFF : BridgeSequence.FLY), TransitionEffect.FadeToWhite, 1f, true);
            }
        }
    }
}
