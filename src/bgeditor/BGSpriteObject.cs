/*
 * Game object that turns one BGSpriteData into a positioned sprite.
 */
using Dad;
using Dad.components;

namespace DadQuest.src.bgeditor
{
    public class BGSpriteObject : DQGameObject
    {
        Sprite m_sprite;
        BGSpriteData m_data;

        public BGSpriteObject(BGSpriteData _data) : base(null, null)
        {
            Init(_data);
        }

        public override void Update()
        {
            base.Update();
        }

        public void Init(BGSpriteData _data)
        {
            m_data = _data;
            // The texture is looked up by the data's Texture name and cropped to SourceRect, then
            // given the data's rotation and origin.
            m_sprite = new Sprite(Assets.GetTexture2D(_data.Texture), _data.SourceRect);
            m_sprite.Rotation = _data.Rotation;
            m_sprite.Origin = _data.Origin;
            AddComponent(m_sprite);
            Position = _data.Offset;
        }
    }
}
