/*
 * Spawns bursts of randomly coloured confetti particles around the object's position. The
 * constructor adds a particle pool of 15 and a Timer component whose callback is EmitParticle and
 * whose period is EmitTime. Each callback emits EmitAmount particles at random points inside
 * SpawnRect, which is taken relative to Position. Each particle gets a random sideways drift,
 * tumble and opaque colour. Setting EmitTime also sets the timer's MaxTime, so the running timer
 * keeps the new period.
 */
using System;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;
using Dad.tween;
using Dad.input;

namespace DadQuest.src
{
	public class ConfettiEmitter : GameObject
	{
		private int m_emitAmount;
		public float EmitTime { get { return m_emitTime; } set{m_emitTime = value; m_emitTimer.MaxTime = m_emitTime;} }
		public int EmitAmount { get { return m_emitAmount; } set{m_emitAmount = value;} }
		/// <summary>
		/// Offsets are added to Position, so this rectangle is relative to the object, not to the
		/// world.
		/// </summary>
		public Rectangle SpawnRect;
		private float m_emitTime;
		private ParticleEmitter m_emitter;
		private Timer m_emitTimer;

		public ConfettiEmitter()
		{
			m_emitter = new ParticleEmitter();
			AddComponent(m_emitter);
			m_emitter.CreatePool("confetti", new ParticleDefinition(Assets.GetTexture2D(TextureEnum.Particle_Confetti)), 15);
			// Written to the field, not through EmitTime, because that setter touches m_emitTimer,
			// which is still null here.
			m_emitTime = 0.25f;
			m_emitAmount = 3;
			m_emitTimer = new Timer(EmitTime, true, EmitParticle, true);
			AddComponent(m_emitTimer);
			SpawnRect = new Rectangle(Point.Zero, Point.Zero);
		}

		private void EmitParticle() {
			for(int i = 0; i < m_emitAmount; ++i) {
				// Example: SpawnRect (-50, 0, 100, 10) places X in Position.X plus -50..50 and Y
				// in Position.Y plus 0..10.
				float posX = Position.X + DadMath.RandomRange(SpawnRect.Left, SpawnRect.Right);
				float posY = Position.Y + DadMath.RandomRange(SpawnRect.Top, SpawnRect.Bottom);

				ParticleInitInfo particleInit = new ParticleInitInfo(4.0f);
				Vector2 speed = new Vector2(DadMath.RandomRange(-120, 120), 120);
				// Acceleration is zero, the third argument is a random angle from 0 to 2π radians,
				// and the last is a random value in -120..120.
				particleInit.SetPhysics(speed, Vector2.Zero, (float)(DadMath.RandomDouble() * Math.PI * 2), DadMath.RandomRange(-120, 120));

				particleInit.StartColor = NextConfettiColor();

				m_emitter.Emit("confetti", new Vector2(posX, posY), particleInit);
			}
		}

		Color NextConfettiColor() {
			// Alpha is fixed at 255, so only the hue varies and every piece is fully opaque.
			return new Color((int)(DadMath.RandomDouble() * 255), (int)(DadMath.RandomDouble() * 255), (int)(DadMath.RandomDouble() * 255), 255);
		}
	}
}
