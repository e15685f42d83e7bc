/*
 * A gravel piece, reused through the "gravel" pool, that falls and bounces with physics and is
 * collected on touching the player. If it has not been touched before its timer runs out, it flies
 * straight at the player. Init must be called on each spawn: it clears the fly target, restores
 * the physics that StartFly turned off, restarts the timer and picks a new random size and gray
 * shade. Destroy is the single exit: it fires GravelAdded, adds one gravel to the dad's count and
 * returns the object to the pool.
 */
namespace DadQuest.src.objects;

using Dad.components;
using DadQuest.src.components;
using DadQuest.src.events;
using Dad;
using Microsoft.Xna.Framework;
using DadQuest.src.player;
using DadQuest.Data;
using Assets = DadQuest.Assets;
using Audio = DadQuest.Audio;

public class GravelPickup : DQGameObject
{
  private Sprite m_sprite;
  private HitBox m_hitBox;
  private PhysicsBody m_physics;
  private Timer m_timer;

  public PhysicsBody Physics
  {
    get {return m_physics;}
  }

  public GravelPickup() : base(null, null)
  {
    m_sprite = new(Assets.GetTexture2D(TextureEnum.Particle_Gravel_Pickup), default);
    m_sprite.CenterOrigin();

    m_hitBox = new(-m_sprite.Size/2, m_sprite.Size);
    m_physics = new(m_hitBox, "solid");
    m_physics.Gravity = PhysicsBody.DefaultGravity * 1.5f;
    m_physics.BounceFactor = new Vector2(0.5f, 0.5f);

    // The timer runs StartFly after its time; it is started in Init, not here.
    m_timer = new Timer(2, false, new TimeOutEvent(StartFly), false);

    AddComponent(m_sprite);
    AddComponent(m_hitBox);
    AddComponent(m_physics);
    AddComponent(m_timer);
  }

  private void Destroy()
  {
    EventManager.FireEvent(new GameEvent(EventType.GravelAdded));
    DadStats.Dad.Gravel++;
    PoolManager.Despawn("gravel", this);

  }

  GameObject flyTarget;

  private void StartFly()
  {
    // With no player to fly to, the piece is collected at once.
    flyTarget = PlayerManager.Player;
    if(flyTarget == null)
    {
      Destroy();
      return;
    }

    // With no solid layer and no gravity, the flying piece passes through terrain, and Update
    // moves it directly.
    m_physics.SolidLayer = null;
    m_physics.Gravity = Vector2.Zero;
  }

  public void Init()
  {
    Init(2f);
  }

  public void Init(float _time)
  {
    flyTarget = null;

    Physics.ZeroVelocity();
    m_physics.Gravity = PhysicsBody.DefaultGravity * 1.5f;
    m_physics.BounceFactor = new Vector2(0.5f,0.5f);
    m_physics.SolidLayer = "solid";
    m_timer.ResetTime(_time);
    m_timer.Start();
    
    float rScale = DadMath.RandomRange(0.25f, 1);
    m_sprite.Scale = new Vector2(rScale,rScale);

    // The hit box is rebuilt from the scaled size, so a 0.25 scale gives a box a quarter of the
    // sprite's full size, still centred.
    m_hitBox.Reset(-m_sprite.ScaledSize/2, m_sprite.ScaledSize);

    float rColor = DadMath.RandomRange(.25f, 1f);
    m_sprite.Color = new Color(rColor, rColor, rColor, 1);
  }

  public override void Update()
  {
    base.Update();

    if(m_physics.OnGround)
    {
      m_physics.ApplyFriction(Axis2D.X, 800);
    }

    // Touching the player collects the piece and returns before the fly step, so Destroy runs only
    // once per frame.
    if(m_hitBox.Collide("player") != null)
    {
      Audio.PlaySound(DadMath.Choose(SfxEnum.DAD_GravelCollect1, SfxEnum.DAD_GravelCollect2), .07f);
      Destroy();
      return;
    }

    if(flyTarget != null)
    {
      Vector2 dir = flyTarget.Position - Position;
      // A squared distance under 360 means the piece is within about 19 units of the player's
      // position.
      if(dir.LengthSquared() < 360)
      {
        Destroy();
        return;
      }

      dir.Normalize();
      // The fly speed is 1000 units per second, scaled by the frame's delta time.
      dir *= 1000;

      Position += dir * Time.DeltaTime;
    }
  }
}
