using Dad;
using Dad.components;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;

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
