/*
 * A weaker bounce pad with a 500 horizontal and 800 vertical launch. The state name, in degrees,
 * picks the direction and rotates the sprite. Each frame the player overlaps it, they are set to
 * the Bounce state, given back their double jump, and have their velocity replaced. Zero
 * components preserve the player's existing speed on that axis.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.src.player;
using DadQuest.src.components;

namespace DadQuest.src.objects
{
    public class BouncePadWeak : DQGameObject
    {
        private Sprite m_sprite;
        private HitBox m_hitBox;

        private Vector2 m_bounceVector;
        private float m_xPower = 500;
        private float m_yPower = 800;


        public BouncePadWeak() : base()
        {
            Texture2D texture = Assets.GetTexture2D(TextureEnum.Object_BouncePadWeak);
            m_sprite = new Sprite(texture);
            m_sprite.CenterOrigin();
            AddComponent(m_sprite);

            // The box spans the sprite width centred on the origin but starts at Y 0. It therefore
            // covers the lower half of the drawn sprite and extends half a height below it.
            m_hitBox = new HitBox(-m_sprite.Width / 2f, 0, m_sprite.Width, m_sprite.Height);
            AddComponent(m_hitBox);
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {

            // The states are the eight 45-degree steps, with the sprite rotated by the negative
            // angle. With negative Y upward, "0" is up and "180" is down. Any other name leaves
            // the vector zero and the sprite unrotated.
            if (_stateName == "0")
            {
                m_sprite.Rotation = DadMath.Deg2Rad(0);
                m_bounceVector = new Vector2(0, -m_yPower);
            }
            else if (_stateName == "45")
            {
                m_sprite.Rotation = DadMath.Deg2Rad(-45);

                // Diagonals are not normalised: (500, -800) has a magnitude of about 943, more
                // than either straight launch.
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

            // Checked every frame, so the launch keeps being reapplied while the player stays
            // inside.
            Collision bounceCheck = m_hitBox.Collide("player");

            if (bounceCheck != null)
            {
                PhysicsBody playerPhysics = bounceCheck.Collider.GameObject.GetComponent<PhysicsBody>();
                Player player = (Player)bounceCheck.Collider.GameObject;

                player.StateMachine.GotoState((int)PlayerStateName.Bounce);

                float xPower = m_bounceVector.X;
                float yPower = m_bounceVector.Y;

                // Example: a "0" pad has the vector (0, -800). A player moving at X 120 ends up at
                // (120, -800).
                if (xPower == 0)
                    xPower = playerPhysics.Velocity.X;

                if (yPower == 0)
                    yPower = playerPhysics.Velocity.Y;

                // The double jump is restored on every bounce, even if it was already spent.
                player.CanDoubleJump = true;
                playerPhysics.Velocity = new Vector2(xPower, yPower);
            }
        }
    }
}
