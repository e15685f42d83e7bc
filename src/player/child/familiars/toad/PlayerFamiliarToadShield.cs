/*
 * A circular shield drawn from a single white pixel. The sprite is scaled to the diameter and
 * rendered through a circle effect with a white border and a translucent purple fill. A
 * CircleCollider of the same radius handles overlap. The shield's State field and sprite scale are
 * set from outside, for example by the toad's spawning state.
 */
using Dad;
using Dad.components;
using DadQuest.src.player.attack;
using Dad.tween;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace DadQuest.src.player.child.familiars.toad
{
    public class PlayerFamiliarToadShield : GameObject
    {

        public ToadShieldState State;

        private Dad.components.Sprite m_sprite;
        private CircleCollider m_collider;
        private AttackInstance m_attack;
        private Effect m_circleEffect;

        private TweenInstance<Vector2> m_scaleTween = null;

        public Dad.components.Sprite Sprite
        {
            get { return m_sprite; }
        }

        public CircleCollider Collider
        {
            get { return m_collider; }
        }

        private float m_radius = 128;

        public float Radius
        {
            get { return m_radius; }
            set
            {
                m_radius = value;
                // The setter updates only the collider, truncating the value to an int; it leaves
                // the sprite scale set in the constructor unchanged.
                m_collider.Radius = (int)value;
            }
        }

        public PlayerFamiliarToadShield() : base()
        {
            m_sprite = new Dad.components.Sprite(DrawHelper.WhitePixel, new Rectangle());
            // A radius of 128 gives a 256 by 256 sprite.
            m_sprite.Scale = Vector2.One * m_radius * 2;
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            //Create effect
            m_circleEffect = Assets.GetEffectCopy(EffectEnum.circle);
            m_circleEffect.Parameters["BorderColor"].SetValue(Color.White.ToVector4());
            m_circleEffect.Parameters["BorderThickness"].SetValue(.01f);
            m_circleEffect.Parameters["FillColor"].SetValue(new Color(Color.Purple, .15f).ToVector4());
            RenderSetting.Effects.Add(m_circleEffect);

            m_collider = new CircleCollider(Vector2.Zero, (int)m_radius);
            AddComponent(m_collider);
        }

        private void ScaleTweenEnd(object sender, EventArgs e)
        {
            m_scaleTween = null;
        }

    }
}
