/*
 * Launches the player when they overlap the pad. The launch direction is chosen once from the
 * state name, given in degrees, and the sprite is rotated to match. While the player overlaps the
 * "player" layer check, each Update puts them in the Bounce state, re-enables the double jump and
 * overwrites their velocity. An axis with a zero launch component keeps the player's own speed on
 * that axis.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.src.components;
using DadQuest.src.player;

namespace DadQuest.src.objects
{
    public class BouncePadStrong : DQGameObject
    {
        private Sprite m_sprite;
        private HitBox m_hitBox;

        private Vector2 m_bounceVector;
        private float m_xPower = 1250;
        private float m_yPower = 1250;


        public BouncePadStrong() : base()
        {
            Texture2D texture = Assets.GetTexture2D(TextureEnum.Object_BouncePadStrong);
            m_sprite = new Sprite(texture);
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            // The box is centred horizontally but runs from Y 0 to the sprite height. Because the
            // sprite origin is centred, the box sits half a sprite lower than the drawn image.
            m_hitBox = new HitBox(-m_sprite.Width / 2f, 0, m_sprite.Width, m_sprite.Height);
            AddComponent(m_hitBox);
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            // Rotation is the negative of the angle, and Y is negative upward. So "0" launches
            // straight up, "90" toward +X, "180" down and "270" toward -X. Diagonals use both
            // powers at full size, not normalised. An unknown name leaves a zero vector, so the
            // player enters Bounce with their velocity unchanged.
            if (_stateName == "0")
            {
                m_sprite.Rotation = DadMath.Deg2Rad(0);
                m_bounceVector = new Vector2(0, -m_yPower);
            }
            else if (_stateName == "45")
            {
                m_sprite.Rotation = DadMath.Deg2Rad(-45);

                m_bounceVector = new Vector2(m_xPower, -m_yPower);
            }
            else if (_stateName == "90")
            {
                m_sprite.Rotation = DadMath.Deg2Rad(-90);
                m_bounceVector = new Vector2(m_xPower, 0);
            }
            else if (_stateName == "135")
            {
                m_sprite.Rotation = DadMath.Deg2Rad(-135);
                m_bounceVector = new Vector2(m_xPower, m_yPower);
            }
            else if (_stateName == "180")
            {
                m_sprite.Rotation = DadMath.Deg2Rad(-180);
                m_bounceVector = new Vector2(0, m_yPower);
            }
            else if (_stateName == "225")
            {
                m_sprite.Rotation = DadMath.Deg2Rad(-225);
                m_bounceVector = new Vector2(-m_xPower, m_yPower);
            }
            else if (_stateName == "270")
            {
                m_sprite.Rotation = DadMath.Deg2Rad(-270);
                m_bounceVector = new Vector2(-m_xPower, 0);
            }
            else if (_stateName == "315")
            {
                m_sprite.Rotation = DadMath.Deg2Rad(-315);
                m_bounceVector = new Vector2(-m_xPower, -m_yPower);
            }
            
        }

        public override void Update()
        {
            base.Update();

            // This runs every frame of overlap, so the velocity is reapplied until the player
            // leaves the box.
            Collision bounceCheck = m_hitBox.Collide("player");

            if (bounceCheck != null)
            {
                PhysicsBody playerPhysics = bounceCheck.Collider.GameObject.GetComponent<PhysicsBody>();
                // The object behind the "player" collider is cast to Player. Any other object type
                // on that layer would throw here.
                Player player = (Player)bounceCheck.Collider.GameObject;

                player.StateMachine.GotoState((int)PlayerStateName.Bounce);

                float xPower = m_bounceVector.X;
                float yPower = m_bounceVector.Y;

                // Example: a "90" pad has the vector (1250, 0). A player falling at Y 300 gets
                // (1250, 300).
                if (xPower == 0)
                    xPower = playerPhysics.Velocity.X;

                if (yPower == 0)
                    yPower = playerPhysics.Velocity.Y;

                player.CanDoubleJump = true;
                playerPhysics.Velocity = new Vector2(xPower, yPower);
            }
        }
    }
}
