using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.player.child.familiars.shank;
using DadQuest.src.components;

namespace DadQuest.src.player.child.familiars
{
    /// <summary>
    /// Grounded familiar that carries a separate weapon object, which is added to and removed from
    /// the scene alongside it.
    /// </summary>
    public class PlayerFamiliarShankChild : PlayerFamiliar
    {
        //*============================
        // FIELDS
        //*============================
        private PlayerFamiliarShankWeapon m_shank;      // the actual weapon that comes along
        private bool m_onGround;                        // is the child on the ground
                                   




        //*============================
        // PROPERTIES
        //*============================
        public bool OnGround => m_onGround;



        //*============================
        // CONSTRUCTOR
        //*============================
        public PlayerFamiliarShankChild()
        {
            // The hit box is resized to the child sprite, centered on the origin.
            m_hitBox.Reset(-(m_childSprite.Size / 2), m_childSprite.Size);

            m_stateMachine.AddState((int)PlayerFamiliarShankStateName.Spawning, new PlayerFamiliarShankStateSpawning(this));
            m_stateMachine.AddState((int)PlayerFamiliarShankStateName.Following, new PlayerFamiliarShankStateFollowing(this));

            // The weapon is created once and reused across pooled spawns; only its scene
            // membership changes.
            m_shank = new PlayerFamiliarShankWeapon(this);

            m_physics.Gravity = new Vector2(0, 1600);

        }

         public override void Init(PlayerChild _child)
        {
            base.Init(_child);

            m_stateMachine.GotoState((int)PlayerFamiliarShankStateName.Spawning);
        }

        public override void Added()
        {
            base.Added();

            // The weapon is drawn one layer below the child.
            m_shank.RenderLayer = RenderLayer - 1;

            base.Scene.AddGameObject(m_shank);
        }

        //*============================
        // UPDATE
        //*============================
        public override void Update()
        {
            base.Update();

            // check if we are on the ground

            if (Physics.Velocity.Y >= 0)
            {
                // next check if we're on a normal solid or a onewayhitbox platform
                Collision _hit = m_hitBox.Collide(Vector2.UnitY, m_physics.SolidLayer);

                // For one-way platforms, this only counts as grounded when the familiar is above
                // the platform top, so jumping up through it from below does not land.
                if (_hit != null && _hit.Collider is OneWayHitBox)
                {
                    // collider bottom is less than platform top? "coming from above", then we are on the ground
                    m_onGround = m_hitBox.Bounds.Bottom <= _hit.Collider.Bounds.Top;
                }

                else
                {
                    // A regular solid directly below counts as ground.
                    m_onGround = _hit != null;
                }
            }
            // if we're moving up and not colliding with a solid, we're cleared
            else
            {
                // While rising, the grounded flag is only cleared once nothing is below, so a jump
                // start does not flicker it.
                if (m_hitBox.Collide(Vector2.UnitY, m_physics.SolidLayer) == null)
                {
                    m_onGround = false;
                }
            }

        }

        //*============================
        // DESPAWN
        //*============================
        public override void Despawn()
        {
            base.Despawn();

            // The weapon must be removed too, because it was added to the scene separately in
            // Added.
            PoolManager.Despawn("PlayerFamiliarShank", this);
            Scene.RemoveGameObject(m_shank);
        }

        protected override bool CanReturn()
        {
            return true;
        }
    }
}
