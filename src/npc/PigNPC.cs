/*
 * A talking pig NPC that fills its data with a fixed name and texture and draws the pig texture
 * with its origin centered.
 */
using Dad.components;

namespace DadQuest.src.npc
{
    public class PigNPC : TalkingNPC
    {
        public override void Init(NPCData _data)
        {
            _data.Init(new Name("Pig", "Bro"), TextureEnum.NPC_Pig);

            base.Init(_data);
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.NPC_Pig));
            m_sprite.CenterOrigin();

            return m_sprite;
        }
    }
}
