using Dad;
using Dad.components;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor.objects
{
	/// <summary>
	/// This is a list row that shows the name of one object prefab and keeps its data for whoever
	/// selects it.
	/// </summary>
	public class LEObjectPrefabEntry : GameObject
	{
		/// <summary>
		/// Displays text on gameObject
		/// </summary>
		private TextBox m_textBox;
		/// <summary>
		/// Prefab data shown by this entry
		/// </summary>
		private ObjectPrefabData m_prefabData;

		#region Accessors

		public TextBox TextBox => m_textBox;

		public ObjectPrefabData PrefabData => m_prefabData;

		#endregion

		public LEObjectPrefabEntry( ObjectPrefabData _prefabData )
		{
			// Save prefab data
			m_prefabData = _prefabData;
			// Create text box
			m_textBox = new TextBox( Assets.GetSpriteFont( FontEnum.Default ), m_prefabData.Name, Color.Black, Color.White );
			m_textBox.Padding.Left = 4;
			m_textBox.Alignment = Alignment.Left;
			// The box has a fixed size of 256 by 24, so long prefab names are not used to size it.
			m_textBox.Size = new Vector2( 256, 24 );

			AddComponent( m_textBox );
		}
	}
}
