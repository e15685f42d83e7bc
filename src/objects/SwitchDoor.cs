/*
 * Door driven only by its lock state, never by direct interaction. Opening disables its solid
 * hitbox and runs a two-stage animation that flattens the bottom sprite, then slides the top
 * sprite down. Closing reverses this unless the player is standing in the doorway. Each animation
 * runs as a named coroutine on the object.
 */
using System.Collections.Generic;
using Dad;
using Dad.components;
using Dad.tween;
using Microsoft.Xna.Framework;
using DadQuest.src.events;

namespace DadQuest.src.objects
{
    public class SwitchDoor : LockedObject
    {
        public Sprite BottomSprite;
        public Sprite TopSprite { get { return this.m_sprite; } set { this.m_sprite = value; } }

        public SwitchDoor()
            : base( null, null )
        { }

        protected override Sprite CreateSprite()
        {
            var tex = Assets.GetTexture2D( TextureEnum.Object_SwitchDoor );
            // The top half comes from the 64x32 region at (64, 0); its origin is its
            // bottom-centre, and it is drawn 32 pixels higher.
            this.m_sprite = new Sprite( tex, new Rectangle( 64, 0, 64, 32 ) );
            this.m_sprite.Origin = new Vector2( this.m_sprite.HalfWidth, 32 );
            this.m_sprite.Offset = new Vector2( 0, -32 );

            this.BottomSprite = new Sprite( tex, new Rectangle( 64 * 2, 32, 64, 32) );
            // Uses the top sprite's dimensions, which are also 64x32, so both halves share a
            // bottom-centre origin.
            this.BottomSprite.Origin = new Vector2( this.m_sprite.HalfWidth, this.m_sprite.Height );
            this.AddComponent( this.BottomSprite );

            return this.m_sprite;
        }

        protected override void CreateHitBox()
        {
            // A 64x64 box covering both halves, starting 32 pixels left of the origin and 64 above
            // it.
            this.m_hitbox = new HitBox( new Vector2( -32, -64 ), new Vector2( 64, 64 ) );
            this.m_hitbox.CollisionLayer = "solid";
            this.AddComponent( this.m_hitbox );
        }

        protected override bool CanInteract()
        {
            return false;
        }

        protected override void CreateInteraction()
        {

        }

        protected override void HandleInteraction()
        {

        }

        protected override void OnOpened()
        {
            // Open, it lets the player through.
            this.m_hitbox.Active = false;
            // Not started again while an Open coroutine is still registered under that key.
            if ( !this.Coroutines.ContainsKey( "Open".GetHashCode() ) )
            {
                this.StartCoroutine( "Open", this.OpenAnimation() );
            }
        }

        protected override void OnClosed()
        {
            // Enabled first so the overlap test below checks the closed door's box.
            this.m_hitbox.Active = true;
            // If the player stands in the doorway as it closes, the door stays open.
            if ( this.m_hitbox.Collide( "player" ) != null )
            {
                this.m_hitbox.Active = false;
                // Setting the lock back to Unlocked keeps the door's logical state matching it
                // staying open.
                this.LockState = LockState.Unlocked;
                return;
            }

            if ( !this.Coroutines.ContainsKey( "Close".GetHashCode() ) )
            {
                this.StartCoroutine( "Close", this.CloseAnimation() );
            }
        }

        protected System.Collections.IEnumerator OpenAnimation()
        {
            TweenInstance<float> vanishTween = this.BottomSprite.Tween.TweenTo( "ScaleY", 0f, 0.2f, Ease.QuadOut );

            while( !vanishTween.IsFinished )
            {
                yield return null;
            }

            // The offset goes from -32 to 64, moving the top sprite 96 pixels down once the bottom
            // half has vanished.
            TweenInstance<float> lowerTween = this.TopSprite.Tween.TweenTo( "OffsetY", 64, 0.3f, Ease.QuadOut );
            while( !lowerTween.IsFinished )
            {
                yield return null;
            }
        }

        protected System.Collections.IEnumerator CloseAnimation()
        {
            TweenInstance<float> lowerTween = this.TopSprite.Tween.TweenTo( "OffsetY", -32, 0.3f, Ease.QuadOut );
            while( !lowerTween.IsFinished )
            {
                yield return null;
            }

            TweenInstance<float> restoreTween = this.BottomSprite.Tween.TweenTo( "ScaleY", 1, 0.2f, Ease.QuadOut );
            while( !restoreTween.IsFinished )
            {
                yield return null;
            }
        }
    }
}
