using Dad;
using Dad.components;
using Dad.tween;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace DadQuest.src.menu
{
	/// <summary>
	/// One main-menu sign made of a board sprite and a text sprite, both centred.
	/// </summary>
	public class MainMenuSign : DQGameObject
	{
		public Dad.components.Sprite SignSprite { get { return m_signSprite; } }
		protected Sprite m_signSprite, m_textSprite;

		protected Color m_textColorOn = Color.White, m_textColorOff = Color.Black;

		private bool m_selected;
		TweenInstance<Vector2> m_scaleTween;
		public MainMenuSign(Texture2D _signTex, Texture2D _textTex) : base(null, null) {
			m_signSprite = new Sprite(_signTex, new Rectangle());
			m_signSprite.CenterOrigin();
			AddComponent(m_signSprite);

			m_textSprite = new Sprite(_textTex, new Rectangle());
			m_textSprite.Color = Color.Black;
			m_textSprite.CenterOrigin();
			// Text sits 4 px above the board centre.
			m_textSprite.Offset = new Vector2(0, -4);
			AddComponent(m_textSprite);
		}

		public override void Update() {
			base.Update();
			// Scale is only copied while the tween runs, so both sprites keep its last value after
			// it finishes.
			if (m_scaleTween != null && m_scaleTween.Complete == false) {

				m_signSprite.Scale = m_textSprite.Scale = m_scaleTween.Value;
			}
		}

		/// <summary>
		/// A selected sign grows to 1.2 times its size over a tenth of a second and shows its text
		/// in the on colour; an unselected one shrinks back and shows the off colour.
		/// </summary>
		public void SetSelected(bool _selected) {
			m_selected = _selected;
			m_textSprite.Color = m_selected ? m_textColorOn : m_textColorOff;
			m_scaleTween = new TweenInstance<Vector2>(m_signSprite.Scale, Vector2.One * (m_selected ? 1.2f : 1f), 0.1f);
			Tween.StartVector2(m_scaleTween, 0f);
		}

		public delegate void ConfirmHandler(object _sender, EventArgs e);
		public event ConfirmHandler Confirmed;
		public void Confirm() {
			// Raises Confirmed only when a handler is attached.
			if (Confirmed != null)
				Confirmed(this, EventArgs.Empty);
		}
	}
}
