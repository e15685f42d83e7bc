/*
 * Keeps dust drifting across whatever the main camera currently shows. A Timer component calls
 * EmitParticle every 0.2 seconds, and each call emits one particle from a pool of 15 at a random
 * point inside the camera viewport. Each particle gets a random scale from m_minScale to
 * m_maxScale and a one-second linear colour tween. SetScaleRange changes the scale range for
 * particles emitted after the call.
 */
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using Dad.tween;

namespace DadQuest.src
{
	public class UnderworldParticleLayer : GameObject
	{
		private ParticleEmitter m_emitter;
		private Timer m_emitTimer;

		private float m_minScale = 0.5f;
		private float m_maxScale = 0.8f;


		public UnderworldParticleLayer()
		{
			m_emitter = new ParticleEmitter();
			AddComponent(m_emitter);
			m_emitter.CreatePool("dust", new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Circle_6x6)), 15);

			m_emitTimer = new Timer(0.2f, true, EmitParticle, true);
			AddComponent(m_emitTimer);
		}

		private void EmitParticle() {
			// Reads Scene.MainCamera, so the object must be in a scene before the timer first
			// fires.
			Rectangle camBounds = Scene.MainCamera.Viewport;
			
			float posX = DadMath.RandomRange(camBounds.Left, camBounds.Right); 
			float posY = DadMath.RandomRange(camBounds.Top, camBounds.Bottom); 

			ParticleInitInfo particleInit = new ParticleInitInfo(1.0f);
			Vector2 speed = new Vector2(DadMath.RandomRange(-30, 30), DadMath.RandomRange(-120, -60));
			// The constant second vector is also negative in Y, so it pushes further in the same
			// direction as the starting vertical speed.
			particleInit.SetPhysics(speed, new Vector2(0, -120));
			
			// Scale is uniform on both axes. With the defaults it falls between 0.5 and 0.8.
			particleInit.StartScale = Vector2.One * DadMath.RandomRange(m_minScale, m_maxScale);
			particleInit.SetColorTween(new Microsoft.Xna.Framework.Color(236, 182, 219), new Microsoft.Xna.Framework.Color(Microsoft.Xna.Framework.Color.Magenta, 0.5f), 1.0f, Ease.Linear);

			m_emitter.Emit("dust", new Vector2(posX, posY), particleInit);
		}

		public void SetScaleRange(float min, float max) {
			m_minScale = min;
			m_maxScale = max;
		}
	}
}
