/*
 * A debug overlay that shows the frame rate and the main camera's zoom, visible only while
 * Debug.DebugDraw is set and refreshed on every update.
 */
using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.hud
{
	public class FrameRateDisplay : GameObject
	{
		private TextBox m_text;
		public FrameRateDisplay()
		{
			m_text = new TextBox(Assets.GetSpriteFont(FontEnum.Default_Bold), "", Color.White);
			m_text.Alignment = Alignment.TopLeft;
			AddComponent(m_text);
		}

		public override void Update()
		{
			base.Update();
			Visible = Debug.DebugDraw;
			m_text.Text = "FPS " + Time.FrameRate + "\nZoom: " + this.Scene.MainCamera.Zoom;
		}
	}
}
