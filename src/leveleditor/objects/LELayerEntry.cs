using Dad;
using Dad.components;
using Dad.input;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor.objects
{
	public class LELayerEntry : GameObject
	{
		/// <summary>
		/// Displays text on gameObject
		/// </summary>
		private TextField m_textBox;
		/// <summary>
		/// Visibility icons show if the layer is visible or not
		/// </summary>
		private AnimatedSprite m_eyeIcon;
		/// <summary>
		/// Keeps track of whether or not this object is selected
		/// </summary>
		private bool m_selected;
		/// <summary>
		/// Keeps track of whether or not object is dragging
		/// </summary>
		private bool m_dragging;
		/// <summary>
		/// Previous position before dragging
		/// </summary>
		private Vector2 m_preDragPosition;
		/// <summary>
		/// The linked map layer
		/// </summary>
		private LELayer m_mapLayer;
		/// <summary>
		/// This copy of visibility is kept in step with the map layer only through ToggleVisibile.
		/// </summary>
		private bool m_layerVisible = true;

		#region Accessors

		public LELayer MapLayer => m_mapLayer;

		public TextField TextBox => m_textBox;

		public bool Selected => m_selected;

		public bool Dragging => m_dragging;

		#endregion

		public LELayerEntry( LELayer _layer )
		{
			// Save two-way ponter
			m_mapLayer = _layer;
			// Text box to name the map layer
			m_textBox = new TextField( Assets.GetSpriteFont( FontEnum.Default ), _layer.LayerName, Color.Black );
			m_textBox.Alignment = Alignment.Left;
			// The left padding of 40 leaves room for the 32-pixel eye icon drawn at the left of
			// the row.
			m_textBox.Padding.Left = 40;
			m_textBox.Size = new Vector2( 256, 32 );
			m_textBox.BackColor = Color.White;
			// Change layer name on edit
			m_textBox.TextChanged = NameChanged;
			// Enable selection
			m_textBox.DoubleClickToFocus = true;
			AddComponent( m_textBox );
			// Hide/show icon used to set, unset visibility
			m_eyeIcon = new AnimatedSprite( Assets.GetTexture2D( TextureEnum.UI_EyeIcon ), 32, 32, null );
			m_eyeIcon.Offset = new Vector2( 0, 0 );
			AddComponent( m_eyeIcon );
		}


		/// <summary>
		/// Called when the LayerEntry's text is changed, updates LEMap.LayerName
		/// </summary>
		/// <param name="_text"></param>
		public void NameChanged( string _text )
		{
			m_mapLayer.LayerName = _text;
		}

		/// <summary>
		/// Called when this entry should start dragging itself on the scroll area
		/// </summary>
		public void StartDrag()
		{
			m_preDragPosition = Position;
			m_dragging = true;
		}

		/// <summary>
		/// Called when this entry should cancel dragging itself on the scroll area
		/// </summary>
		public void CancelDrag()
		{
			Position = m_preDragPosition;
			m_dragging = false;
		}

		/// <summary>
		/// Called when placed within bounds of the scroll area
		/// </summary>
		public void StopDrag()
		{
			m_dragging = false;
		}


		public override void Update()
		{
			base.Update();

			// Movement y-offset clamp (scroll area move)
			if( m_dragging )
			{
				// While dragging, only Y follows the mouse, with the row centred on the cursor; X
				// stays fixed inside the scroll area.
				var mouseClickVec = Input.Mouse.GetWorldPosition( RenderSetting.Camera, Vector2.One ) - new Vector2( RenderSetting.Viewport.X, RenderSetting.Viewport.Y );
				Position = new Vector2( Position.X, mouseClickVec.Y - m_textBox.Size.Y / 2 );
			}

			if( m_mapLayer != null )
			{
				// A layer takes editor input only while it is both selected and visible, so hidden
				// layers can't be edited by accident.
				m_mapLayer.CanReceiveInput = m_selected && m_layerVisible;
			}
		}

		/// <summary>
		/// Toggles whether or not this layer renders on the LEMap
		/// </summary>
		public void ToggleVisibile()
		{
			m_layerVisible = !m_layerVisible;
			if( m_layerVisible == true )
			{
				// Show eye
				m_eyeIcon.SetFrame( 0 );
				m_mapLayer.SetLayerVisible( true );
			}
			else
			{
				// Hide eye
				m_eyeIcon.SetFrame( 1 );
				m_mapLayer.SetLayerVisible( false );
			}
		}

		/// <summary>
		/// Mouse pressed handle event
		/// </summary>
		public void MousePressed()
		{
			var mouseClickVec = Input.Mouse.GetWorldPosition( RenderSetting.Camera, RenderSetting.Parallax ) - new Vector2( RenderSetting.Viewport.X, RenderSetting.Viewport.Y );
			// A click to the left of the icon's right edge counts as a visibility toggle, and
			// clicks further right do nothing here.
			if( mouseClickVec.X < Position.X + m_eyeIcon.Width )
			{
				ToggleVisibile();
			}
		}

		/// <summary>
		/// Sets the LELayerEntry as part as selection
		/// </summary>
		public void Select()
		{
			m_selected = true;
			m_textBox.BackColor = Color.SkyBlue;
			// The entry and its map layer are selected together so their selected states always
			// match.
			m_mapLayer.SetSelected( true );
		}

		/// <summary>
		/// Removes LELayerEntry from the selection
		/// </summary>
		public void UnSelect()
		{
			m_selected = false;
			m_textBox.BackColor = Color.White;
			m_mapLayer.SetSelected( false );
		}
	}
}
