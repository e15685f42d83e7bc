/*
 * Tag door for a shrine entrance with a 256-by-256 animated sprite and a hitbox narrower than the
 * sprite.
 */
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
    public class DadgeShrineDoor2 : TagDoor
    {
        /// <summary>
        /// Identical to TagDoor.InitDoor: stores both strings and derives the target region and tag
        /// from the state.
        /// </summary>
        public override void InitDoor(string _state, string _tag)
        {
            m_state = _state;
            m_tag = _tag;
            DetermineDoorTarget();
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Object_Door_DadgeShrine_2), 256, 256);
            m_sprite.Origin = new Vector2(m_sprite.Width * 0.5f, m_sprite.Height);

            // Frame 1 is the open look and frame 0 (the lone zero in new int[1]) the closed one;
            // the door starts open.
            AnimatedSprite.AddAnimation("OpenIdle", new int[] { 1 }, 0f, false);
            AnimatedSprite.AddAnimation("CloseIdle", new int[1], 0f, false);
            AnimatedSprite.PlayAnimation("OpenIdle");

            return m_sprite;
        }

        protected override void CreateHitBox()
        {
            // Width is 55% of the sprite, centred on the origin: 256 × 0.55 = 140.8, starting at
            // -128 × 0.55 = -70.4; height is the full sprite.
            m_hitbox = new HitBox(new Vector2(-Sprite.Origin.X * 0.55f, -Sprite.Origin.Y), new Vector2(Sprite.Width * 0.55f, Sprite.Height));
            AddComponent(m_hitbox);
        }
        protected override void CreateInteractionIndicator()
        {
            // Indicator is offset by half the sprite height.
            CreateDefaultInteractionIndicator(new Vector2(0, Sprite.HalfHeight));
        }

    }
}
