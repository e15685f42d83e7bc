/*
 * Sets up the shop keeper NPC: it starts a passive monologue, floats with no gravity, is drawn at
 * nine times scale and never wanders.
 */
using Dad;
using Dad.input;
using DadQuest.src.levelgeneration;
using DadQuest.src.menu;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;

namespace DadQuest.src.npc {
    public class HeirloomShopKeeperNPC : TalkingNPC {
        public override void Init(NPCData _data) {
            base.Init(_data);
            StartConversation(ConversationTextEnum.NPC_PassiveCreditCardMonologue, TextSequenceType.Regular, TextSequencePriorityType.Passive);
            m_physics.Gravity = Vector2.Zero;
            m_sprite.Scale = Vector2.One * 9;

            CanWander = false;
        }
    }
}
