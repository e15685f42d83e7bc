/*
 * Tests a vulture's swoop along a parabola. The vulture and a player figure can be dragged with
 * the mouse, and while no swoop runs, 64 markers preview the path from the vulture to the player
 * and Space calls InitSwoop. During a swoop the vulture follows GetSwoopPosition from
 * m_startSwoopPos using m_swoopTween's value. StopSwoop ends the swoop at the path's far end and
 * returns the vulture to the idle animation.
 */
using Dad;
using Dad.components;
using Dad.input;
using Dad.tween;
using DadQuest.src.components;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DadQuest.src.scenes
{
	public partial class VultureTestScene : DQScene
	{
		private GameObject m_vulture;
		private GameObject m_player;

		private List<GameObject> m_markers;

		private bool m_swooping;
		private Vector2 m_startSwoopPos;
		private TweenInstance<float> m_swoopTween;
		private float m_swoopDuration = 2;
		public VultureTestScene() {
			m_vulture = new GameObject();
			AnimatedSprite spr = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Enemy_Vulture_Sheet), 64, 48, null);
			spr.CenterOrigin();
			spr.AddAnimation("idle", new int[] { 0 }, 0);
			spr.AddAnimation("fly", new int[] { 0, 1, 2, 3 }, 14);
			spr.PlayAnimation("idle");
			m_vulture.AddComponent(spr);

			m_vulture.AddComponent<MouseDragBox>(new MouseDragBox(new Point(-24, -16), new Point(48, 32)));
			m_vulture.AddComponent<PhysicsBody>(new PhysicsBody());
			AddGameObject(m_vulture, new Vector2(Screen.Width / 3, Screen.Height * 0.25f));

			m_player = new GameObject();
			AnimatedSprite playerSpr = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Player_Sheet_Male), 64, 64, null);
			playerSpr.CenterOrigin();
			m_player.AddComponent(playerSpr);
			m_player.AddComponent(new MouseDragBox(new Point(-16, -32), new Point(32, 64)));
			AddGameObject(m_player, new Vector2(Screen.Width / 2, Screen.Height * 0.75f));

			m_markers = new List<GameObject>();
			const int numMarkers = 64;
			for (int i = 0; i < numMarkers; i++) {
				GameObject startMarker = new GameObject();
				Box spr2 = new Box(new Point(4, 4), Color.Blue);
				spr2.Offset = new Vector2(-2, -2);
				startMarker.AddComponent(spr2);

				m_markers.Add(startMarker);
				AddGameObject(startMarker);
			}
		}
		public override void Init() {
			base.Init();
		}
		public override void Update() {
			base.Update();
			if (m_swooping == false) {
				for (int i = 0; i < m_markers.Count; i++) {
					// Marker i sits at fraction i/64 of the path, so the last one is at 63/64 and
					// none sits at the far end.
					m_markers[i].Position = GetSwoopPosition(m_vulture.Position, m_player.Position, i * (1 / (float)m_markers.Count), 1);
				}

				if (Input.Keyboard.Pressed(Microsoft.Xna.Framework.Input.Keys.Space))
					InitSwoop();
			}

			if (m_swooping && m_swoopTween != null) {
				// The player position is read every frame, so dragging the player mid-swoop
				// reshapes the rest of the path.
				m_vulture.Position = GetSwoopPosition(m_startSwoopPos, m_player.Position, m_swoopTween.Value, m_swoopDuration);

			}
		}

		private void StopSwoop(object sender, EventArgs e) {
			m_swooping = false;
			m_vulture.Position = GetSwoopPosition(m_startSwoopPos, m_player.Position, m_swoopDuration, m_swoopDuration);
			m_vulture.GetComponent<AnimatedSprite>().PlayAnimation("idle");
		}

		public float GetVultureY(float _a, float _x, Vector2 _playerPos) {
			return _a * (float)Math.Pow(_x - _playerPos.X, 2) + _playerPos.Y;
		}
		public Vector2 GetSwoopPosition(Vector2 _startPos, Vector2 _attackPos, float _t, float _duration) {
			// The path has its vertex at the attack position and ends mirrored across it. For a
			// start of (100, 50) and an attack position of (300, 250), finishX is 500. At
			// t/duration 0.5 the point is (300, 250), and at 1 it is (500, 50), back at the start
			// height.
			float finishX = _startPos.X + ((_attackPos.X - _startPos.X) * 2);
			float markerX = MathHelper.Lerp(_startPos.X, finishX, _t / _duration);
			float markerY = ((_startPos.Y - _attackPos.Y) / (float)Math.Pow(_startPos.X - _attackPos.X, 2)) * (float)Math.Pow(markerX - _attackPos.X, 2) + _attackPos.Y;

			return new Vector2(markerX, markerY);
		}
	}
}
