/*
 * Base class for the pooled familiars the player child summons. The constructor adds the child's
 * sprite, a despawn timer, a state machine, a centred 32x32 hitbox and a solid physics body, which
 * subclasses reposition or resize. Init must run on every spawn: it binds the child, restarts the
 * timer and reloads the sprite texture. When the timer fires, the familiar is marked as returning.
 * Update then asks the subclass's CanReturn each frame and calls Despawn once it agrees, sending a
 * return orb back to the child.
 */
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.components;

namespace DadQuest.src.player.child.familiars
{
    public abstract class PlayerFamiliar : GameObject
    {
        //*============================
        // COMPONENTS
        //*============================
        protected PlayerChild m_child;              // the child instance
        protected Sprite m_childSprite;             // the actual sprite to make the familiar easier to find
        /// <summary>
        /// Created with m_despawnTime and reset to it on each Init. When it fires, StartReturnCheck
        /// sets m_returning.
        /// </summary>
        protected Timer m_despawnTimer;             // timer for how long until the familiar disappears
        protected StateMachine m_stateMachine;      // state machine 
        protected PhysicsBody m_physics;            // collision body
        protected HitBox m_hitBox;
        /// <summary>
        /// While true, Update polls CanReturn every frame. Init clears it so a reused pooled
        /// instance starts fresh.
        /// </summary>
        protected bool m_returning;
        /// <summary>
        /// Read by the constructor and again by Init, so a value a subclass sets in its own
        /// constructor takes effect from the first Init.
        /// </summary>
        protected float m_despawnTime = 10;


        //*============================
        // PROPERTIES
        //*============================
        protected abstract bool CanReturn();

        public PlayerChild Child
        {
            get { return m_child; }
        }

        public Player Player
        {
            // Goes through m_child, so it is only usable after Init.
            get { return m_child.Player; }
        }

        public Sprite ChildSprite
        {
            get { return m_childSprite; }
        }

        public PhysicsBody Physics
        {
            get { return m_physics; }
        }

        public HitBox HitBox
        {
            get { return m_hitBox; }
        }

        public StateMachine StateMachine
        {
            get { return m_stateMachine; }
        }


        //*============================
        // CONSTRUCTORS
        //*============================
        public PlayerFamiliar()
        {
            m_childSprite = new Sprite(ChildStats.Child.GetTexture());
            m_childSprite.CenterOrigin();
            AddComponent(m_childSprite);

            m_despawnTimer = new Timer(m_despawnTime, false, StartReturnCheck);
            AddComponent(m_despawnTimer);

            m_stateMachine = new StateMachine();
            AddComponent(m_stateMachine);

            m_hitBox = new HitBox(-16, -16, 32, 32);
            AddComponent(m_hitBox);

            m_physics = new PhysicsBody(m_hitBox, "solid");
            AddComponent(m_physics);
        }

        public virtual void Init(PlayerChild _child)
        {
            m_child = _child;
            m_despawnTimer.ResetTime(m_despawnTime);
            m_returning = false;

            // make sure that the sprite is the child's sprite

            m_childSprite.SourceTexture = ChildStats.Child.GetTexture();
            // Pooled familiars are reused, so the texture is reloaded from ChildStats each Init
            // and the source rect and origin are recomputed for its size.
            m_childSprite.SourceRect = m_childSprite.SourceTexture.Bounds;
            m_childSprite.CenterOrigin();
        }

        //*============================
        // EVENTS
        //*============================
        private void StartReturnCheck()
        {
            m_returning = true;
        }

        //*============================
        // UPDATE
        //*============================
        public override void Update()
        {
            base.Update();

            if (m_returning)
            {
                // if we can return right now, go do it

                if (CanReturn())
                {
                    // Despawn is reached only after the timer has fired and CanReturn allows it.
                    Despawn();
                }
            }
        }

        /// <summary>
        /// Sends an orb from here back to the child; subclasses then return themselves to their
        /// pools.
        /// </summary>
        public virtual void Despawn()
        {
            // The orb is taken from the PlayerFamiliarReturn pool at the familiar's current
            // position and bound to the same child.
            PlayerFamiliarReturn orb = (PlayerFamiliarReturn)PoolManager.Spawn(typeof(PlayerFamiliarReturn), "PlayerFamiliarReturn", Position);
            orb.Init(m_child);
        }
    }
}
