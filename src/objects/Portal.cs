/*
 * Tag door drawn as an unanimated portal sprite, centred on its origin, that spins and pulses in
 * LateUpdate.
 */
using System;
using Dad;
using DadQuest.src.components;
using Dad.components;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;

namespace DadQuest.src.objects
{
    public class Portal : TagDoor
    {
        float m_amplitude = 0.15f;
        float m_timer;
        Vector2 m_offset;

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_Portal), default(Rectangle));
            m_sprite.Origin = new Vector2(Sprite.HalfWidth, Sprite.HalfHeight);

            return m_sprite;
        }

        public override void LateUpdate()
        {
            base.LateUpdate();

            Sprite.Rotate(MathHelper.ToRadians(33f));

            // The previous offset is removed before the new one is added, so scale swings ±0.15
            // around the base value instead of drifting. The timer grows by 2 per second, so one
            // pulse takes π seconds.
            Sprite.Scale -= m_offset;
            m_offset = Vector2.One * (float)Math.Sin(m_timer) * m_amplitude;
            Sprite.Scale += m_offset;

            m_timer += Time.DeltaTime * 2.0f;
        }
    }
}
