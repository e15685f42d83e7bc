/*
 * Solid platform that, once the player lands on it, shakes sideways and then destroys itself.
 * Update starts the Crumble coroutine at most once by keeping its enumerator in Crumbling. Removed
 * stops the coroutine if the platform leaves first. The library subclass swaps only the texture.
 */
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using System.Collections;

namespace DadQuest.src.objects
{
    public class CrumblingPlatform : CollisionObject
    {
        public IEnumerator Crumbling;

        public CrumblingPlatform () : base() { }

        protected override Sprite CreateSprite ()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_CrumblingPlatform));
            return m_sprite;
        }

        protected override Collider CreateCollider ()
        {
            m_collider = new HitBox(Vector2.Zero, m_sprite.Size);
            m_collider.CollisionLayer = "solid";
            return m_collider;
        }

        public override void Update ()
        {
            base.Update();
            // Only checked while the player's vertical velocity is zero or downward, so contact
            // while the player moves upward is ignored.
            if(PlayerManager.Player != null && PlayerManager.Player.Physics.Velocity.Y >= 0)
            {
                // Tests the collider shifted one unit up against the player layer, which catches a
                // player standing on top.
                Collision collide = m_collider.Collide(new Vector2(0, -1), "player");
                if(collide != null && Crumbling == null)
                {
                    Crumbling = Crumble();
                    StartCoroutine("Crumble", Crumbling);
                }
            }
        }

        public IEnumerator Crumble ()
        {
            // Two 0.33-second shakes run back to back: the sprite offset eases from -8 to 0, then
            // from +8 to 0. About 0.66 s passes before destruction, and only the sprite moves
            // while the collider stays put.
            TweenInstance<Vector2> leftTween = new TweenInstance<Vector2>(new Vector2(-8, 0), Vector2.Zero, 0.33f);
            TweenInstance<Vector2> rightTween = new TweenInstance<Vector2>(new Vector2(8, 0), Vector2.Zero, 0.33f);
            Tween.StartVector2(leftTween, 0);

            while(!leftTween.Complete)
            {
                m_sprite.Offset = leftTween.Value;

                yield return null;
            }

            Tween.StartVector2(rightTween, 0);

            while(!rightTween.Complete)
            {
                m_sprite.Offset = rightTween.Value;

                yield return null;
            }

            PoolManager.Destroy(this);
        }

        public override void Removed ()
        {
            base.Removed();
            StopAllCoroutines();
        }
    }

    public class CrumblingPlatformLibrary : CrumblingPlatform
    {
        public CrumblingPlatformLibrary() : base() { }

        protected override Sprite CreateSprite ()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_CrumblingPlatformLibrary));
            return m_sprite;
        }
    }
}
