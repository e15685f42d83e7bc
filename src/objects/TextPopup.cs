/*
 * Floating damage number taken from the "Effects" pool. Init sets the text and starts a coroutine
 * that raises, pops and fades it, while Update counts down a lifetime and then returns the object
 * to the pool.
 */
using System;
using System.Collections.Generic;
using Dad;
using Dad.components;
using Dad.tween;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
    public class TextPopup : DQGameObject
    {
        public TextBox FGText;
        public TextBox BGText;

        private float m_deathTime = 0.85f;

        public TextPopup()
            : base( null, null )
        {
            this.BGText = new TextBox( Assets.GetSpriteFont( FontEnum.Default_Bold ), "", Color.Black );
            // The black copy sits 2 pixels down and right of the coloured one, acting as a drop
            // shadow.
            this.BGText.Offset = new Vector2( 2, 2 );
            this.AddComponent( BGText );

            this.FGText = new TextBox( Assets.GetSpriteFont( FontEnum.Default_Bold ), "", Color.White );
            this.AddComponent( this.FGText );

            this.RenderLayer = RenderLayerDefines.GetRenderLayer( RenderLayerEnum.PassiveMessagebox ) - 1;
        }

        public void Init(float _damage, Color _color)
        {
            // Rounds to one decimal through decimal, so 12.34 shows as "12.3" and 5 shows as "5".
            string numString = Math.Round( (decimal)_damage, 1 ).ToString();
            this.FGText.Text = numString;
            this.FGText.TextColor = _color;
            this.BGText.Text = numString;
            this.BGText.TextColor = Color.Lerp( _color, Color.Black, 0.7f );

            // Reset on each Init, since pooled popups are reused.
            this.m_deathTime = 0.85f;
            this.StartCoroutine( "Effect", this.PopupEffect() );
        }

        public override void Update()
        {
            base.Update();

            if ( this.m_deathTime <= 0 )
            {
                Dad.PoolManager.Despawn( "Effects", this );
            }

            this.m_deathTime -= Time.DeltaTime;
        }

        protected virtual System.Collections.IEnumerator PopupEffect()
        {
            TweenInstance<Vector2> posTween = this.Tween.TweenTo( "Position", this.Position + new Vector2( 0, -50 ), 1f, Ease.Linear );
            TweenInstance<Vector2> scaleUpTweenOut = this.Tween.TweenTo( "Scale", new Vector2( 1.3f ), 0.05f, Ease.Linear );
            TweenInstance<Vector2> scaleDownTweenOut = this.Tween.TweenTo( "Scale", Vector2.One, 0.08f, Ease.SineOut );
            // The fade starts after 0.3 s and ends at 0.75 s, before the 0.85 s despawn; the 1 s
            // rise is cut short by that despawn.
            TweenInstance<float> opacityTween = this.Tween.TweenTo( "opacity", 0, 0.45f, Ease.SineOut );
            opacityTween.Delay = 0.3f;

            while ( !opacityTween.IsFinished)
            {
                yield return null;
            }
        }
    }
}
