/*
 * A pig NPC that fills the passed data with a fixed name and pig texture and draws that texture
 * with a centered origin. After base setup it neither wanders nor can be hit, and it turns to face
 * the level object whose ID is GossipCenter.
 */
using Dad.components;

namespace DadQuest.src.npc
{
    public class GossipPigNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data.Init(new Name("Pig", "Gossip"), TextureEnum.NPC_Pig);

            base.Init(_data);
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.NPC_Pig));
            m_sprite.CenterOrigin();

            return m_sprite;
        }

        public override void PostInit()
        {
            base.PostInit();

            CanWander = false;
            WasWandering = false;
            m_canHit = false;

            TurnTowardsObject(levelgeneration.LevelManager.CurrentLevelScene.FindGameObjectWithID("GossipCenter"));
        }
    }
}
