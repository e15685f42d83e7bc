/*
 * Draws a vertical post and hangs a column of MainMenuSign objects from it, keeping one of them
 * selected. Signs registered with AddSign join the scene when the post is added, and every Update
 * puts them back at fixed spacing below the post. While InputEnabled is set, up and down input,
 * mouse hover and clicks move the selection through SetSelectIndex. Confirm input, or a click on
 * the selected sign, raises that sign's Confirmed event.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using DadQuest.Data;

namespace DadQuest.src.menu
{
	public class MainMenuSignPost : DQGameObject
	{
		private BorderBox m_postSprite;

		private List<MainMenuSign> m_signs;

		public bool InputEnabled;
		private int m_selectIndex = -1;

		public MainMenuSignPost() : base(null, null)
		{
			m_postSprite = new BorderBox(new Point(18, 320), Assets.GetTexture2D(TextureEnum.MainMenu_Desert_SignPost), new Point(8, 8));
			// Shifting by half of the 18-pixel width centres the post on the object's position.
			m_postSprite.Offset = new Vector2(-9, 0);
			AddComponent(m_postSprite);

			m_signs = new List<MainMenuSign>();
		}

		public void AddSign(MainMenuSign _sign, MainMenuSign.ConfirmHandler _confirmed = null) {
			m_signs.Add(_sign);
			// Adding a null handler leaves the event unchanged.
			_sign.Confirmed += _confirmed;
		}

		public override void Added() {
			base.Added();

			for (int i = 0; i < m_signs.Count; i++) {
				// Signs that are already in a scene are not added again.
				if (m_signs[i].Scene == null)
					Scene.AddGameObject(m_signs[i], Position + (Vector2.UnitY * (48 + (i * 64))));
			}

			SetSelectIndex(0);
		}

		public override void Update() {
			base.Update();

			for (int i = 0; i < m_signs.Count; i++) {
				// Sign i hangs 48 + 64·i pixels below the post, so the third sign (i = 2) sits 176
				// pixels down.
				m_signs[i].Position = Position + (Vector2.UnitY * (48 + (i * 64)));
			}
			if (InputEnabled)
				ReceiveInput();

		}

		private void ReceiveInput() {
			if (GameInput.GetInput(GameInput.SpecialInput.UpPressed)) {
				SetSelectIndex(Math.Max(0, m_selectIndex - 1));
			}
			if (GameInput.GetInput(GameInput.SpecialInput.DownPressed)) {
				SetSelectIndex(Math.Min(m_signs.Count - 1, m_selectIndex + 1));
			}
			if (GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed)) {
				ConfirmSelection();
			}
			// Hover is checked only when the mouse has moved, so a still cursor does not override
			// a keyboard selection.
			if (Dad.input.Input.Mouse.PositionDelta != Vector2.Zero) {
				for (int i = 0; i < m_signs.Count; i++) {
					MainMenuSign sign = m_signs[i];

					// The rectangle is built from the centre minus half the scaled size, which
					// matches the sign sprite's centred origin and its selection scale.
					Rectangle signRect = new Rectangle(sign.SignSprite.WorldPos.ToPoint() - (sign.SignSprite.ScaledSize / 2).ToPoint(), sign.SignSprite.ScaledSize.ToPoint());
					if (signRect.Contains(Dad.input.Input.Mouse.GetWorldPosition(sign))) {
						SetSelectIndex(i);
						break;
					}
				}
			}
			if (Dad.input.Input.Mouse.LeftClicked && m_selectIndex >= 0) {
				MainMenuSign sign = m_signs[m_selectIndex];
				Rectangle signRect = new Rectangle(sign.SignSprite.WorldPos.ToPoint() - (sign.SignSprite.ScaledSize / 2).ToPoint(), sign.SignSprite.ScaledSize.ToPoint());
				if (signRect.Contains(Dad.input.Input.Mouse.GetWorldPosition(sign))) {
					ConfirmSelection();
				}
			}
		}

		private void ConfirmSelection() {
			if(m_selectIndex >= 0 && m_selectIndex < m_signs.Count)
				m_signs[m_selectIndex].Confirm();
		}

		public void SetSelectIndex(int _index) {
			int lastIndex = m_selectIndex;
			if ((m_selectIndex == _index))
				return;

			// With no signs the upper bound is -1, so every index clamps to -1 and nothing is
			// selected.
			m_selectIndex = MathHelper.Clamp(_index, -1, m_signs.Count - 1);

			for (int i = 0; i < m_signs.Count; i++) {
				m_signs[i].SetSelected(i == m_selectIndex);
			}
			// The footstep plays only on a real change. Up at index 0 passes 0 again, which
			// returns early above.
			if (m_selectIndex != lastIndex)
				Audio.PlaySound(DadMath.Choose<SfxEnum>(SfxEnum.CHILD_Footstep1, SfxEnum.CHILD_Footstep2, SfxEnum.CHILD_Footstep3), 0.25f);
		}
	}
}
