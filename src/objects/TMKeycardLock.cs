/*
 * Item-request lock drawn as a push button. The base class decides whether a given item is
 * correct. On a correct item this class swaps to the used-button texture and plays a success
 * sound, and on a wrong one it plays a fail sound. When its saved state is initialised, it
 * restores the matching texture.
 */
using DadQuest.src.player;
using DadQuest.src.inventory;
using Dad.components;

using Microsoft.Xna.Framework;

using Dad;
using DadQuest.Data;

namespace DadQuest.src.objects
{
    public class TMKeycardLock : ItemRequestObject
    {
        protected override void CreateHitBox()
        {
            m_hitbox = new HitBox(-m_sprite.Width * 0.5f, -m_sprite.Height * 0.5f, m_sprite.ScaledWidth, m_sprite.ScaledHeight);
            AddComponent(m_hitbox);
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_PushButton));
            // Bottom-centre origin, so the object stands on its position.
            m_sprite.Origin = new Vector2(m_sprite.Width / 2, m_sprite.Height);

            return m_sprite;
        }

        public override void GivenCorrectItem()
        {
            base.GivenCorrectItem();

            m_sprite.SourceTexture = Assets.GetTexture2D(TextureEnum.Object_PushButtonUsed);
            Audio.PlaySound(SfxEnum.ENV_KeypadCodeSuccess, 0.4f);
        }

        public override void GivenIncorrectItem()
        {
            base.GivenIncorrectItem();
            Audio.PlaySound(SfxEnum.ENV_KeypadCodeFail, 0.2f);
        }

        protected override void ButtonStateInit(bool _state)
        {
            base.ButtonStateInit(_state);
            // A true state means the lock is already solved, so the used texture is shown without
            // any sound.
            if (_state)
            {
                m_sprite.SourceTexture = Assets.GetTexture2D(TextureEnum.Object_PushButtonUsed);
                return;
            }

            m_sprite.SourceTexture = Assets.GetTexture2D(TextureEnum.Object_PushButton);
        }

        protected override void CreateInteractionIndicator()
        {
            this.CreateDefaultInteractionIndicator(new Vector2(0, -this.Sprite.HalfHeight));
        }
    }
}
