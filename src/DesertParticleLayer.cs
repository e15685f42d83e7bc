/*
 * Two decorative particle layers that place particles relative to the main camera's viewport each
 * time their timer runs EmitParticle. DesertParticleLayer scatters small circles at random points
 * inside the view that drift and fade over one unit of life, sized from a range callers can
 * change. DesertDust sends a faint dust cloud from 640 units left of the view straight to the
 * right. Each one owns its own emitter with a pool named "dust" capped at 15 particles.
 */
namespace DadQuest.src;

using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Assets = DadQuest.Assets;

public class DesertParticleLayer : GameObject
{
  ParticleEmitter m_emitter;
  Timer m_emitTimer;
  float m_minScale = .5f;
  float m_maxScale = .8f;

  public DesertParticleLayer() : base()
  {
    m_emitter = new();
    AddComponent(m_emitter);
    m_emitter.CreatePool(
      "dust",
      new ParticleDefinition(
        tex2D: Assets.GetTexture2D(TextureEnum.Particle_Circle_6x6)
      ),
      maxAmount: 15
    );

    // The timer is built with 0.3 as its time and EmitParticle as its callback.
    m_emitTimer = new(.3f, true, new(EmitParticle), true);
    AddComponent(m_emitTimer);
  }

  private void EmitParticle()
  {
    Rectangle rect = Scene.MainCamera.Viewport;
    float x = DadMath.RandomRange(rect.Left, rect.Right);
    float y = DadMath.RandomRange(rect.Top, rect.Bottom);

    ParticleInitInfo initInfo = new ParticleInitInfo(1f);
    // The x speed is anywhere in -60..60, and y is always negative (-60..-10).
    Vector2 velocity = new Vector2(DadMath.RandomRange(-60, 60), DadMath.RandomRange(-60, -10));
    initInfo.SetPhysics(velocity, Vector2.Zero, 0, 0);
    // The scale is drawn once per particle, so min and max must be set before emission to affect
    // new particles; particles already alive keep their size.
    initInfo.StartScale = Vector2.One * DadMath.RandomRange(m_minScale, m_maxScale);
    // Alpha goes from full to zero over 1, matching the 1 passed to ParticleInitInfo.
    initInfo.SetColorTween(Color.White, new Color(Color.White, 0), 1, Dad.tween.Ease.Linear);

    m_emitter.Emit("dust", new Vector2(x,y), initInfo);
  }

  public void SetScaleRange(float min, float max)
  {
    m_minScale = min;
    m_maxScale = max;

  }
}

public class DesertDust : GameObject
{
  ParticleEmitter m_emitter;
  Timer m_emitTimer;

  public DesertDust() : base()
  {
    m_emitter = new();
    AddComponent(m_emitter);
    m_emitter.CreatePool(
      "dust",
      new ParticleDefinition(
        tex2D: Assets.GetTexture2D(TextureEnum.Desert_DustCloud_0)
      ),
      maxAmount: 15
    );

    m_emitTimer = new(5, true, new(EmitParticle), true);
    AddComponent(m_emitTimer);
  }

  private void EmitParticle()
  {
    Rectangle rect = Scene.MainCamera.Viewport;
    // Spawning 640 units left of the viewport's left edge starts the cloud out of view.
    float x = rect.Left - 640;
    float y = DadMath.RandomRange(rect.Top, rect.Bottom);

    ParticleInitInfo initInfo = new ParticleInitInfo(5f);
    Vector2 velocity = new Vector2(600, 0);
    initInfo.SetPhysics(velocity, Vector2.Zero, 0, 0);
    // Starts at alpha 100 of 255 and fades to 0 over 5, the same 5 given to ParticleInitInfo.
    initInfo.SetColorTween(new Color(Color.White, 100), new Color(Color.White, 0), 5, Dad.tween.Ease.Linear);

    m_emitter.Emit("dust", new Vector2(x,y), initInfo);
  }
}
