// HealthObject: a breakable level object whose health is kept between visits; when it breaks it
// switches on whatever is connected to it, like a button.
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.objects
{
    /// <summary>
    /// Takes hits like any BreakableObject; its health (the state name's number, else 3) is
    /// remembered in its HealthObjectData. At zero it releases what it holds, reports its death
    /// with a ButtonEvent that is on, and leaves the scene; once dead it stays gone.
    /// </summary>
    public class HealthObject : BreakableObject
    {
        private const int DefaultHealth = 3;

        private HealthObjectData m_data;

        public HealthObject() : base()
        {
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_HealthObject));
            m_sprite.Origin = new Vector2(m_sprite.HalfWidth, m_sprite.Height);
            return m_sprite;
        }

        protected override Collider CreateCollider()
        {
            HitBox hitBox = new HitBox(-m_sprite.Origin, m_sprite.Size);
            hitBox.CollisionLayer = "solid";
            return hitBox;
        }

        protected override int SetHealth()
        {
            return DefaultHealth;
        }

        public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            base.InitState(_stateName, _tags, _connections);

            int health;
            if (int.TryParse(_stateName, out health) && health > 0)
            {
                m_health = health;
            }
        }

        public void Init(HealthObjectData _data)
        {
            m_data = _data;
            if (m_data.FirstInit)
            {
                m_data.Health = m_health;
                m_data.FirstInit = false;
            }
            else
            {
                m_health = m_data.Health;
            }
        }

        public override void PostInit()
        {
            base.PostInit();

            // Broken on an earlier visit: what it held is out already and it does not report again.
            if (m_data != null && m_data.Health <= 0)
            {
                SpawnHeldObjects();
                Scene.RemoveGameObject(this);
            }
        }

        protected override void Hit(player.attack.AttackInstance _attack)
        {
            base.Hit(_attack);

            if (m_data != null)
            {
                m_data.Health = m_health;
            }
        }

        public override void Destroy()
        {
            base.Destroy();

            if (m_data != null)
            {
                m_data.Health = 0;
            }

            EventManager.FireEvent(new ButtonEvent(EventType.ButtonEvent, true, this));
            Scene?.RemoveGameObject(this);
        }
    }

    /// <summary>The saved state of a HealthObject.</summary>
    public class HealthObjectData : PersistentData
    {
        /// <summary>True until the object has been set up once; then Health counts.</summary>
        public bool FirstInit = true;
        public int Health;
    }
}
