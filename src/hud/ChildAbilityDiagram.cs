using Dad;
using Dad.components;
using DadQuest.src.player.child;
using Dad.tween;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace DadQuest.src.hud
{
    public class ChildAbilityDiagram : DQGameObject
    {
        #region PRIVATE DATA

        private BorderBox m_backSprite;
        private TextBox m_title;
        private Sprite m_abilityDiagram;
        private TextBox m_description;
        #endregion

        public Point Size { get { return m_backSprite.Size; } } 

        /// <summary>
        /// The path of the child's ability levels: one point per level down a column, joined by
        /// lines, with the newest segment growing in (AddNewSegment).
        /// </summary>
        public ChildAbilityDiagram()
            :base()
        {
            m_backSprite = new BorderBox( new Point( SegmentWidth, SegmentLength ), Assets.GetTexture2D(TextureEnum.AbilityDisplay_Top), new Point( 8, 8 ));
            AddComponent( m_backSprite );

            Display = new SegmentDisplay();
            AddComponent( Display );
        }

        private const int SegmentWidth = 96;
        private const int SegmentLength = 40;

        /// <summary>The tweens still moving the diagram or growing its newest segment.</summary>
        public List<TweenInstance> m_tweenInstances = new List<TweenInstance>();

        /// <summary>The level path the parameterless diagram draws.</summary>
        public SegmentDisplay Display;

        /// <summary>The path's first point, below the diagram's top.</summary>
        private const int PathTop = 4 * SegmentLength;

        /// <summary>
        /// Lays out one point per level up to the given one, the last segment growing from the
        /// point before it. The box is the column's cap and the path hangs below it, so when the
        /// level-up lifts the cap off the top of the screen, the path's last point, where the
        /// ability tree then stands, is still well on it.
        /// </summary>
        public void AddNewSegment( int _level )
        {
            int points = System.Math.Max( 1, _level );
            Vector2[] positions = new Vector2[points];
            for( int i = 0; i < points; ++i )
            {
                positions[i] = new Vector2( SegmentWidth / 2, PathTop + i * SegmentLength );
            }
            Display.Positions = positions;

            if( points > 1 )
            {
                TweenInstance<Vector2> grow = new TweenInstance<Vector2>( positions[points - 2], positions[points - 1], Tween.Instance.TweenTime * 2 );
                grow.OnUpdate = delegate { Display.Positions[points - 1] = grow.Value; };
                Run( grow );
                Tween.StartVector2( grow, 0f );
            }
        }

        /// <summary>Moves the diagram from one place to the other over a tween's time.</summary>
        public void MovePosition( Vector2 _from, Vector2 _to )
        {
            Position = _from;
            TweenInstance<Vector2> move = new TweenInstance<Vector2>( _from, _to, Tween.Instance.TweenTime * 2 );
            move.OnUpdate = delegate { Position = move.Value; };
            Run( move );
            Tween.StartVector2( move, 0f );
        }

        private void Run( TweenInstance _tween )
        {
            m_tweenInstances.Add( _tween );
            _tween.OnEnd += delegate { m_tweenInstances.Remove( _tween ); };
        }

        /// <summary>Points joined by lines; AbsolutePositions gives them in the scene.</summary>
        public class SegmentDisplay : Graphic
        {
            private const int LineWidth = 4;
            private const int PointSize = 12;

            public Vector2[] Positions = new Vector2[0];

            public Vector2[] AbsolutePositions
            {
                get
                {
                    Vector2[] absolute = new Vector2[Positions.Length];
                    for( int i = 0; i < Positions.Length; ++i )
                    {
                        absolute[i] = WorldPos + Positions[i];
                    }
                    return absolute;
                }
            }

            public override void Render( SpriteBatch _spriteBatch )
            {
                if( !Visible )
                    return;

                Vector2[] points = AbsolutePositions;
                for( int i = 0; i < points.Length; ++i )
                {
                    if( i > 0 )
                    {
                        // The path runs straight down, so each line is a thin upright rectangle.
                        Vector2 top = Vector2.Min( points[i - 1], points[i] );
                        Vector2 bottom = Vector2.Max( points[i - 1], points[i] );
                        DrawHelper.DrawRectangle( _spriteBatch, new Rectangle( (int)top.X - LineWidth / 2, (int)top.Y, LineWidth, (int)(bottom.Y - top.Y) ), Color );
                    }
                    DrawHelper.DrawRectangle( _spriteBatch, new Rectangle( (int)points[i].X - PointSize / 2, (int)points[i].Y - PointSize / 2, PointSize, PointSize ), Color );
                }
            }
        }

        public ChildAbilityDiagram(ChildAbilityData _childAbility)
            :base()
        {
            Point _boxSize = new Point(240, 260);
            // The box is a fixed 240x260, with the top texture drawn as 80x25 border pieces.
            m_backSprite = new BorderBox( _boxSize, Assets.GetTexture2D(TextureEnum.AbilityDisplay_Top), new Point( 80, 25 ));
            AddComponent( m_backSprite );

            Color _color = Color.White;
            m_title = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), _childAbility.Name, _color);
            m_title.Offset = new Vector2(_boxSize.X * 0.1f, _boxSize.Y * 0.1f);
            m_title.Size = new Vector2(_boxSize.X * 0.8f, _boxSize.Y * 0.2f);
            AddComponent( m_title );

            m_abilityDiagram = new Sprite( Assets.GetTexture2D(_childAbility.Diagram), new Rectangle() );
            m_abilityDiagram.CenterOrigin();
            m_abilityDiagram.Color = _color;
            m_abilityDiagram.Offset = _boxSize.ToVector2() / 2;
            AddComponent( m_abilityDiagram );

            m_description = new TextBox( Assets.GetSpriteFont( FontEnum.Default ), _childAbility.Description, _color );
            // Offset and size use the box width for both axes: Y = 240 * 0.7 = 168 and height =
            // 72, not values based on the height of 260.
            m_description.Offset = new Vector2(_boxSize.X * 0.1f, _boxSize.X * 0.7f);
            m_description.Size = new Vector2( _boxSize.X * 0.8f, _boxSize.X * 0.3f );
            m_description.WrapText();
            AddComponent( m_description );
        }

        public void Init(ChildAbilityData _childAbility)
        {
            m_title.Text = _childAbility.Name;
            m_abilityDiagram.SourceTexture = Assets.GetTexture2D(_childAbility.Diagram);
            // Rebuilt to the new texture's full bounds, and the origin is centered again to match
            // it.
            m_abilityDiagram.SourceRect = m_abilityDiagram.SourceTexture.Bounds;
            m_abilityDiagram.CenterOrigin();
            m_description.Text = _childAbility.Description;
            m_description.WrapText();
        }
    }
}
