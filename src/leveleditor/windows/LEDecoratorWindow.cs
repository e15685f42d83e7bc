using System;
using System.Linq;
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using DadQuest.src.leveleditor.objects;

namespace DadQuest.src.leveleditor.windows
{
	/// <summary>
	/// Creates and configures decorators on the <see cref="LEDecoratorLayer"/>
	/// </summary>
	public class LEDecoratorWindow : LEWindow
	{
		/// <summary>
		/// Keeps track of the tileset texture
		/// </summary>
		private GameObject m_tilesetObject;
		/// <summary>
		/// Renders the tileset
		/// </summary>
		private Sprite m_tilesetSprite;
		/// <summary>
		/// Selection cursor on tileset
		/// </summary>
		private RectCursor m_cursorSprite;

		/// <summary>
		/// Buttons that are added when the choose tileset button is pressed
		/// </summary>
		private List<UIButton> m_tilesetButtons;

		/// <summary>
		/// Button that opens the tileset drop down
		/// </summary>
		private UIButton m_chooseButton;
		/// <summary>
		/// Button that creates a new decorator
		/// </summary>
		private UIButton m_createButton;
		/// <summary>
		/// Button that closes the tileset drop down
		/// </summary>
		private UIButton m_closeTrayButton;

		/// <summary>
		/// Spacing between tileset buttons
		/// </summary>
		private float m_buttonSpacing = 33f;
		/// <summary>
		/// Keeps true if the tileset drop down is open
		/// </summary>
		private bool m_buttonTrayOpen;

		/// <summary>
		/// Texture that was set by the choose window button
		/// </summary>
		private TextureEnum m_texture;

		/// <summary>
		/// Width of each tile in destination texture
		/// </summary>
		private int m_tileWidth = 32;
		/// <summary>
		/// Height of each tile in destination texture
		/// </summary>
		private int m_tileHeight = 32;
		/// <summary>
		/// Rectangle for the current tileset selection
		/// </summary>
		private Rectangle m_selectRect;
		/// <summary>
		/// Starting position for a new tileset selection
		/// </summary>
		private Point m_selectStart;
		/// <summary>
		/// Keeps true if currently selecting some new tiles
		/// </summary>
		private bool m_selectingTiles;

		/// <summary>
		/// Input for moving the tileset objects camera
		/// </summary>
		private LECameraInput m_cameraInput;

		public LEDecoratorWindow( TextureEnum _texName ) : base( 256, 256 )
		{
			m_texture = _texName;
			m_window.TopEdgeHeight = m_window.LeftEdgeWidth = m_window.RightEdgeWidth = 2;
			AddComponent( m_window );

			m_tilesetObject = new GameObject();
			m_tilesetObject.AddComponent( m_tilesetSprite = new Sprite( Assets.GetTexture2D( m_texture ) ) );
			m_tilesetObject.RenderSetting.Camera = m_window.InsideCamera;
			m_tilesetObject.RenderSetting.Viewport = m_window.Viewport;
			// The tileset draws one layer below the window so the window frame and buttons sit on
			// top of it.
			m_tilesetObject.RenderLayer = this.RenderLayer - 1;
			// Cursor sprite used for selecting a region on the tileset sprite
			m_cursorSprite = new RectCursor(32, 32, 2, Color.White);
			m_tilesetObject.AddComponent( m_cursorSprite );

			// The user must first choose the tileset
			m_chooseButton = new UIButton( Assets.GetSpriteFont( FontEnum.Default ), "Choose Tileset", Vector2.Zero, 128, 32 );
			m_chooseButton.Pressed = ChooseButtonPressed;
			AddComponent( m_chooseButton );

			// Creates a decorator from the selected tiles
			m_createButton = new UIButton( Assets.GetSpriteFont( FontEnum.Default ), "CREATE", Vector2.UnitX * m_chooseButton.Width, 128, 32 );
			m_createButton.Pressed = CreateButtonPressed;
			AddComponent( m_createButton );
			// Used to close open the tray , hidden initially
			m_closeTrayButton = new UIButton( Assets.GetSpriteFont( FontEnum.Default ), "Close", Vector2.Zero, 128, 32 );
			m_closeTrayButton.Pressed = CancelButtonPressed;
			m_closeTrayButton.Active = m_closeTrayButton.Visible = false;
			AddComponent( m_closeTrayButton );

			// Gives space for the first row of tileset buttons
			m_window.BottomEdgeHeight = 36;
			m_tilesetButtons = new List<UIButton>();
			// Allows moving auround the texture sprite
			AddComponent( m_cameraInput = new LECameraInput( m_window.InsideCamera, new Vector2( m_tilesetSprite.Width / 2f, m_tilesetSprite.Height / 2f ) ) );

			m_window.Title = "Decorator";
		}

		/// <summary>
		/// Called by LevelEditor to add tileset object options from LevelEditor.json
		/// </summary>
		/// <param name="_tilesetNames"></param>
		public void LoadTilesetOptions( List<string> _tilesetNames )
		{
			for( int i = 0; i < _tilesetNames.Count; i++ )
			{
				TextureEnum texName;
				// Names that don't match a TextureEnum member are logged and skipped, and they get
				// no button.
				if( Enum.TryParse<TextureEnum>( _tilesetNames[i], out texName ) )
				{
					// First is the default
					if( i == 0 )
					{
						SetTileset( texName );
					}
					// Add button option
					AddTilesetOption( texName );
				}
				// Failed to parse texture name
				else
				{
					Console.WriteLine( "LevelEditor: LETilesetWindow: Failed to load tileset texture " + _tilesetNames[i] );
				}
			}
		}

		/// <summary>
		/// Create decorator token on layer
		/// </summary>
		/// <param name="_sender"></param>
		public void CreateButtonPressed( UIButton _sender )
		{
			// Failed to link map layer
			if( this.MapLayer == null )
			{
				Console.WriteLine( "LevelEditor: DecoratorWindow: Cannot create decorator. Not linked to LEDecoratorLayer" );
				return;
			}
			// Selected rectangle has no size
			if( m_selectRect.Size.X <= 0 || m_selectRect.Size.Y <= 0 )
			{
				Console.WriteLine( "LevelEditor: DecoratorWindow: Cannot create decorator. Invalid selection size" );
				return;
			}

			var decoratorData = new DecoratorData( m_texture.ToString(), m_selectRect );
			// Set position at mouse position
			decoratorData.Position = Input.Mouse.GetWorldPosition( this.MapLayer.GameObject );
			var token = ( this.MapLayer as LEDecoratorLayer ).AddNewDecoratorToken( decoratorData );
			// Move in real-time
			token.GetComponent<MouseDragBox>().StartDrag( token.Position.ToPoint() );
		}

		/// <summary>
		/// Called when button is pressed, opens tileset tray
		/// </summary>
		/// <param name="_sender"></param>
		public void ChooseButtonPressed( UIButton _sender )
		{
			OpenButtonTray();
		}

		/// <summary>
		/// Called when cancel button is pressed, closes tileset tray
		/// </summary>
		/// <param name="_sender"></param>
		public void CancelButtonPressed( UIButton _sender )
		{
			CloseButtonTray();
		}

		/// <summary>
		/// Change the tileset texture display
		/// </summary>
		/// <param name="_sender"></param>
		public void TilesetButtonPressed( UIButton _sender )
		{
			// Find desinated texture
			if( Enum.GetNames( typeof(TextureEnum) ).Contains( _sender.Text ) )
			{
				TextureEnum newType = (TextureEnum)Enum.Parse( typeof(TextureEnum), _sender.Text );
				// Set the drop down tileset
				SetTileset( newType );
			}
		}

		/// <summary>
		/// Add option button for tilesets
		/// </summary>
		/// <param name="_tilesetName"></param>
		public void AddTilesetOption( TextureEnum _tilesetName )
		{
			var textString = _tilesetName.ToString();
			var button = new UIButton( Assets.GetSpriteFont( FontEnum.Default ), textString, Vector2.Zero, 192, 32 );
			button.Active = button.Visible = false;
			button.Pressed = TilesetButtonPressed;
			AddComponent( button );
			m_tilesetButtons.Add( button );
		}

		/// <summary>
		/// Set the current tileset texture
		/// </summary>
		/// <param name="_tilesetName"></param>
		public void SetTileset( TextureEnum _tilesetName )
		{
			m_texture = _tilesetName;
			var tex = Assets.GetTexture2D( m_texture );
			m_tilesetSprite.SourceTexture = tex;
			// The source rect is reset to the full texture bounds so a tileset with a different
			// size shows whole.
			m_tilesetSprite.SourceRect = tex.Bounds;
		}

		public override void Added()
		{
			base.Added();

			Scene.AddGameObject( m_tilesetObject );
		}

		public override void OpenSet( bool _open )
		{
			// Decorator window, has a gameobject in scene
			this.Active = this.Visible = _open;
			// The tileset object lives in the scene apart from the window and must be shown or
			// hidden along with it.
			m_tilesetObject.Active = m_tilesetObject.Visible = _open;
		}

		/// <summary>
		/// Opens the tileset drop down
		/// </summary>
		public void OpenButtonTray()
		{
			var origHeight = m_window.BottomEdgeHeight;
			// The bottom edge grows by 33 per button, e.g. 3 tilesets add 99 pixels, and the
			// window height grows by the same amount so the inside area keeps its size.
			m_window.BottomEdgeHeight += (int)m_buttonSpacing * m_tilesetButtons.Count;
			m_window.Height += m_window.BottomEdgeHeight - origHeight;

			// Set active bottoms
			m_chooseButton.Active = m_chooseButton.Visible = false;
			for( int i = 0; i < m_tilesetButtons.Count; i++ )
			{
				m_tilesetButtons[i].Active = m_tilesetButtons[i].Visible = true;
			}
			m_closeTrayButton.Active = m_closeTrayButton.Visible = true;
			m_buttonTrayOpen = true;
		}

		/// <summary>
		/// Closes the tileset drop down
		/// </summary>
		public void CloseButtonTray()
		{
			var origHeight = m_window.BottomEdgeHeight;
			// This is the exact reverse of OpenButtonTray, so calling it while the tray is closed
			// would shrink the window below its start size.
			m_window.BottomEdgeHeight -= (int)m_buttonSpacing * m_tilesetButtons.Count;
			m_window.Height += m_window.BottomEdgeHeight - origHeight;

			// Set active bottoms
			m_chooseButton.Active = m_chooseButton.Visible = true;
			for( int i = 0; i < m_tilesetButtons.Count; i++ )
			{
				m_tilesetButtons[i].Active = m_tilesetButtons[i].Visible = false;
			}
			m_closeTrayButton.Active = m_closeTrayButton.Visible = false;
			m_buttonTrayOpen = false;
		}

		public override void Update()
		{
			base.Update();
			// Viewport and render layer are reapplied every frame because the window can move,
			// resize or change layer.
			m_tilesetObject.RenderSetting.Viewport = m_window.Viewport;
			m_tilesetObject.RenderLayer = this.RenderLayer - 1;

			var buttonWidth = m_window.Width - m_window.BorderThickness - m_window.RightEdgeWidth - 2;
			m_chooseButton.Offset = new Vector2( m_window.Offset.X + m_window.BorderThickness + 1f, m_window.Height - m_window.BottomEdgeHeight );
			m_closeTrayButton.Offset = m_chooseButton.Offset;
			// Choose, close and create each take half the usable width, less 1 for a gap; create
			// sits 2 pixels to the right of choose.
			m_chooseButton.Width = m_closeTrayButton.Width = m_createButton.Width = buttonWidth / 2 - 1;
			m_createButton.Offset = m_chooseButton.Offset + Vector2.UnitX * ( m_chooseButton.Width + 2 );

			var pos = m_closeTrayButton.Offset;
			for( int i = 0; i < m_tilesetButtons.Count; i++ )
			{
				// Tileset buttons stack below the close button, one every 33 pixels.
				m_tilesetButtons[i].Offset = pos + Vector2.UnitY * ( m_closeTrayButton.Height + 1 + i * m_buttonSpacing );
				m_tilesetButtons[i].Width = buttonWidth;
			}

			// Destroy tokens
			if( this.MapLayer != null )
			{
				// Releasing a dragged token over this window removes it from the layer, which is
				// how a decorator is dropped back to delete it.
				if( m_window.Viewport.Bounds.Contains( Input.Mouse.Position ) && Input.Mouse.LeftReleased )
				{
					var decLayer = this.MapLayer as LEDecoratorLayer;
					var tokens = decLayer.GetAllDraggedTokens();
					for( var i = 0; i < tokens.Count; i++ )
					{
						decLayer.RemoveToken( tokens[i] );
					}
				}
			}

			// Tileset cursor updates when focused on window
			if( m_window.InFocus && m_window.Viewport.Bounds.Contains( Input.Mouse.Position.ToPoint() ) )
			{
				TileSelecting();
			}

			// Camera movement only works while the window has focus, so scrolling elsewhere does
			// not pan the tileset.
			m_cameraInput.Active = m_window.InFocus;
		}

		/// <summary>
		/// Select a rectangle of tiles from the tileset image
		/// </summary>
		private void TileSelecting()
		{
			// Select starting area
			var texPoint = Input.Mouse.GetWorldPosition( m_cursorSprite.GameObject).ToPoint();
			// The bounds check only tests the upper limits; negative points are clamped further
			// down while selecting.
			if( Input.Mouse.LeftClicked )
			{
				// Within bounds of texture
				if( texPoint.X <= m_tilesetSprite.Width && texPoint.Y <= m_tilesetSprite.Height )
				{
					m_selectingTiles = true;
					m_selectStart = texPoint;
				}
				// Not within tileset bounds, clear selection rect
				else
				{
					m_selectStart = Point.Zero;
					m_selectRect = Rectangle.Empty; // Reset selection
				}
			}
			// Update selection
			if( m_selectingTiles )
			{
				// Stay within bounds of texture
				texPoint.X = (int)MathHelper.Clamp( texPoint.X, 0, m_tilesetSprite.Width );
				texPoint.Y = (int)MathHelper.Clamp( texPoint.Y, 0, m_tilesetSprite.Height );

				// Swap selection size (negatives)
				var selectSizeX = MathHelper.Clamp( texPoint.X, m_selectStart.X, (int)m_tilesetSprite.Width );
				var selectSizeY = MathHelper.Clamp( texPoint.Y, m_selectStart.Y, (int)m_tilesetSprite.Height );
				// Select rectangle of new tiles
				m_selectRect = new Rectangle( m_selectStart, new Point( selectSizeX, selectSizeY ) - m_selectStart );
				// LockCtrl : selection does not snap to tileset gridlines
				if( Input.Keyboard.Check( Keys.LeftControl ) == false )
				{
					// Snap selection to tiles gridlines
					m_selectStart = new Point( m_selectStart.X - m_selectStart.X % m_tileWidth, m_selectStart.Y - m_selectStart.Y % m_tileHeight );
					// +render size
					var texExtraSize = texPoint - m_selectStart;
					// The extent rounds down and then adds a full tile so the tile under the mouse
					// is included, e.g. an extent of 40 becomes 64.
					texExtraSize = new Point( texExtraSize.X - texExtraSize.X % m_tileWidth + m_tileWidth, texExtraSize.Y - texExtraSize.Y % m_tileHeight + m_tileHeight );
					// Realigned, snapped, expanded selection
					m_selectRect = new Rectangle( m_selectStart, texExtraSize );
				}

				// Selecting tiles
				if( Input.Mouse.LeftDown == false )
				{
					m_selectingTiles = false;
				}
			}

			// Set the position and size of the selection using a selection cursor sprite
			m_cursorSprite.Offset = new Vector2( m_selectRect.X, m_selectRect.Y );
			// The cursor follows the selection rect every frame, so an empty rect gives a
			// zero-size cursor.
			m_cursorSprite.Resize( m_selectRect.Width, m_selectRect.Height );
		}
	}
}
