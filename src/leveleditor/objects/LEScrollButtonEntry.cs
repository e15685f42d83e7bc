using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor.objects
{
	/// <summary>
	/// Scrollable entry for LE scroll area
	/// </summary>
	class LEScrollButtonEntry : GameObject
	{
		/// <summary>
		/// Displays text on gameObject
		/// </summary>
		protected UIButton m_button;

		public LEScrollButtonEntry()
		{
			// Create button
			m_button = AddComponent( new UIButton( Assets.GetSpriteFont( FontEnum.Default ), "TEST", Vector2.Zero, 128, 28 ) );
		}

		public void SetText( string _text )
		{
			m_button.Text = _text;
		}
	}
}
