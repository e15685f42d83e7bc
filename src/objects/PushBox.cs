/*
 * A box that falls and can be pushed: a sprite and hit box sized to its texture, a gravity-driven
 * physics body, and an optional PushBoxData that carries its displacement and velocity from one
 * load to the next. Push hands the position to a tween until it completes, LateUpdate records each
 * frame's movement into the data, and Init applies that record when the box is built again. A box
 * falling onto an Enemy-layer hit box fires a player attack event.
 */
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.Data;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.objects
{
    /// <summary>
    /// A box that falls under gravity and can be pushed along a tween.
    /// </summary>
    public class PushBox : DQGameObject
    {
        #region CONSTRUCTORS

        private PushBoxData m_boxData;

        public PushBoxData BoxData
        {
            get
            {
                return m_boxData;
            }
            set
            {
                m_boxData = value;
            }
        }

        protected PhysicsBody m_physics;

        public PhysicsBody Physics 
        { 
            get 
            { 
                return m_physics; 
            }

        }

        protected Sprite m_sprite;
        protected HitBox m_hitbox;

        public HitBox HitBox 
        { 
            get 
            { 
                return m_hitbox; 
            }
        }

        protected bool m_firstFrame = true;

        protected Vector2 m_previousPosition;

        /// <summary>
        /// Creates the sprite and the hit box of the box.
        /// </summary>
        public PushBox()
            :base()
        {
            // The sprite comes first because the hit box is sized from its width and height.
            CreateSprite();
            CreateHitBox();
        }

        protected virtual void CreateSprite()
        {
            // The tutorial region uses its own box texture.
            Texture2D _texture = Assets.GetTexture2D(LevelManager.CurrentRegion.Region == RegionEnum.Tutorial ? TextureEnum.Object_PushBox_Tutorial : TextureEnum.Object_PushBox);
            m_sprite = new Sprite( _texture, new Rectangle() );
            m_sprite.CenterOrigin();
            AddComponent( m_sprite );
            RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.PlayerArm);
        }

        protected void CreateHitBox()
        {
            // One pixel narrower on each side and one shorter at the bottom than the sprite: a 32
            // by 32 sprite gives x from -15 to 15 and y from -16 to 15.
            m_hitbox = new HitBox( -(float)m_sprite.Width/2 + 1,-(float)m_sprite.Height/2, m_sprite.Width - 2 ,m_sprite.Height - 1);
            m_hitbox.CollisionLayer = "solid";

            AddComponent( m_hitbox );

            m_physics = new PhysicsBody( m_hitbox, "solid" );
            // Constant downward pull of 1200 on the physics body.
            m_physics.Gravity = new Vector2( 0, 1200 );
            AddComponent( m_physics );
        }

        public void Init(PushBoxData _data)
        {
            m_boxData = _data;

            if (m_boxData != null)
            {
                // The first Init of a data object keeps the placed position; later ones move the
                // box by the stored offset and restore its velocity.
                if (!m_boxData.FirstInit)
                {
                    // Offset holds the negated net movement, so subtracting it adds the movement
                    // back: a box pushed 10 pixels right has Offset (-10, 0) and reappears 10
                    // pixels right.
                    Position = Position - m_boxData.Offset;
                    m_physics.Velocity = m_boxData.Velocity;
                }
                m_boxData.FirstInit = false;
            }
        }

        #endregion

        #region GETUP

        private TweenInstance<Vector2> m_pushTween;

        /// <summary>
        /// Starts pushing the box along the given tween.
        /// </summary>
        public void Push(TweenInstance<Vector2> tween)
        {
            m_pushTween = tween;
            Tween.StartVector2( tween, 0 );

            m_pushSound = Audio.PlaySound( DadMath.Choose( SfxEnum.DAD_Slide1, SfxEnum.DAD_Slide2, SfxEnum.DAD_Slide3 ), 0.1f, 0, 0, 0.5f );
        }

        private Sound m_pushSound;

        public override void Update()
        {
            base.Update();

            // While a push tween runs, its value replaces the position each update; once it
            // completes, physics moves the box again.
            if( m_pushTween != null && !m_pushTween.Complete )
            {
                m_position = m_pushTween.Value;
            }
        }

        public virtual bool CanPush()
        {
            return true;
        }

        public override void LateUpdate()
        {
            base.LateUpdate();

            // Skipped on the first frame, when m_previousPosition has not yet been set.
            if( m_boxData != null && !m_firstFrame )
            {
                m_boxData.Offset += m_previousPosition - Position;
                m_boxData.Velocity = m_physics.Velocity;
            }

            m_previousPosition = Position;
            m_firstFrame = false;

            // While falling with an Enemy-layer hit box one pixel below, fires a PushBoxFall
            // attack carrying the box's hit box and a value of 1000, on every such frame.
            if( m_physics.Velocity.Y > 0 && m_hitbox.Collide( new Vector2( 0, 1 ), "Enemy" ) != null )
            {
                EventManager.FireEvent(new DadQuest.src.events.AttackEvent(DadQuest.src.events.EventType.PlayerAttackEvent, new DadQuest.src.player.attack.PlayerAttackInstance(player.attack.PlayerAttackName.PushBoxFall, player.attack.PlayerAttackType.None, m_hitbox, 1000)));
            }
        }
        #endregion
    }
}
