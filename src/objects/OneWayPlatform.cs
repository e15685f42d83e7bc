/*
 * A 32 by 16 platform whose hit box collides on one side only, the top unless Init picks another,
 * with arrow key presses nudging it a pixel at a time and its hit box bounds written to the
 * console.
 */
using Dad;
using Dad.input;
using DadQuest.src.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
    public class OneWayPlatform : DQGameObject
    {
        private Dad.components.Sprite m_sprite;
        private OneWayHitBox m_hitBox;

        public OneWayPlatform()
            :base(null, "solid")
        {
            m_sprite = new Dad.components.Sprite(Assets.GetTexture2D( TextureEnum.Object_OneWayPlatform ), new Rectangle( 0, 0, 32, 16 ));
            // Origin at the bottom centre of the 32 by 16 frame, so the platform sits just above
            // its position, over the same area as the hit box.
            m_sprite.Origin = new Vector2( 16, 16 );

            AddComponent( m_sprite );

            // Spans x from -16 to 16 and y from -16 to 0 around the position, the same rectangle
            // the sprite covers.
            m_hitBox = new OneWayHitBox( new Vector2( -16, -16 ), new Vector2( 32, 16 ), CollisionSide.TOP );

            AddComponent( m_hitBox );

            System.Console.WriteLine( "ONE WAY: " + m_hitBox );
        }

        public void Init( CollisionSide _collisionSide )
        {
            // Replaces the default top side with the side given.
            m_hitBox.CollisionSide = _collisionSide;

            System.Console.WriteLine( "ONE WAY: " + m_hitBox.Bounds.Top );
            System.Console.WriteLine( "ONE WAY: " + m_hitBox.Bounds.Bottom );
        }

        public override void Update()
        {
            // Each arrow key press moves the platform one pixel in that direction.
            if( Input.Keyboard.Pressed( Microsoft.Xna.Framework.Input.Keys.Up ) )
            {
                Position = new Vector2( Position.X, Position.Y - 1 );
            }

            if( Input.Keyboard.Pressed( Microsoft.Xna.Framework.Input.Keys.Down ) )
            {
                Position = new Vector2( Position.X, Position.Y + 1 );
            }

            if( Input.Keyboard.Pressed( Microsoft.Xna.Framework.Input.Keys.Left ) )
            {
                Position = new Vector2( Position.X - 1, Position.Y );
            }

            if( Input.Keyboard.Pressed( Microsoft.Xna.Framework.Input.Keys.Right ) )
            {
                Position = new Vector2( Position.X + 1, Position.Y );
            }
        }
    }
}
