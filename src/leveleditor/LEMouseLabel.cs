/*
 * Shows a screen-space label beside the cursor with the map tile coordinates under it while the
 * mouse is over the map, and hides it elsewhere; the text is rebuilt only when the hovered tile
 * changes.
 */
using System;
using Dad;
using Dad.components;
using Dad.input;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor
{
	/// <summary>
	/// Displays mouse position from LEMap on the LevelEditor
	/// </summary>
	public class LEMouseLabel : DQGameObject
	{
		/// <summary>
		/// Displayed text
		/// </summary>
		private TextBox m_textBox;
		/// <summary>
		/// Display map
		/// </summary>
		private LEMap m_map;

		/// <summary>
		/// Previous tile position on map
		/// </summary>
		private Point prevTilePos;

		public LEMouseLabel( LEMap _map ) : base( null, null )
		{
			m_map = _map;
			base.RenderSetting.Type = RenderSettingType.Screen;

			m_textBox = new TextBox( Assets.GetSpriteFont( FontEnum.Default ), "", Color.Black, Color.White );
			m_textBox.Padding = new Padding( 2, 2, 2, 2 );
			m_textBox.Alignment = Alignment.TopLeft;
			AddComponent( m_textBox );
		}

		public override void Update()
		{
			base.Update();

			var mouseScreenPos = Input.Mouse.Position;
			var mouseWorldPos = Input.Mouse.GetWorldPosition( m_map.GameObject );
			// Mouse is inside map bounds
			var mapPos = m_map.WorldPos;
			// Comparisons are strict, so a cursor exactly on the map's left or top edge, or at
			// WorldPos plus TotalSize, counts as outside and hides the label.
			if( mouseWorldPos.X > mapPos.X && mouseWorldPos.X < mapPos.X + m_map.TotalSize.X && mouseWorldPos.Y > mapPos.Y && mouseWorldPos.Y < mapPos.Y + m_map.TotalSize.Y )
			{
				Visible = true;
				Position = mouseScreenPos + new Vector2( 16f, 0f );
				var tilePos = m_map.GetTilePos( mouseWorldPos );
				// Text and box size are recomputed only on a tile change; the box is the measured
				// text plus 4 by 2 pixels.
				if( tilePos != prevTilePos )
				{
					m_textBox.Text = tilePos.X + ", " + tilePos.Y;
					m_textBox.Size = m_textBox.TextSize + new Vector2( 4f, 2f );
				}
				prevTilePos = tilePos;
			}
			else
			{
				Visible = false;
			}
		}
	}
}
