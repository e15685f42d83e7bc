using System;
using System.Linq;
using Dad;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor
{
	/// <summary>
	/// Base abstract class for <see cref="LEMap"/> layers
	/// </summary>
	public abstract class LELayer : UIElement
	{
		/// <summary>
		/// Whether or not the layer is selected
		/// </summary>
		protected bool m_selected;
		/// <summary>
		/// Layers start out visible. Subclasses that override SetLayerVisible should call the base
		/// so LayerVisible stays correct.
		/// </summary>
		protected bool m_layerVisible = true;

		/// <summary>
		/// Name of this layer
		/// </summary>
		public string LayerName;

		#region Accessors

		public bool Selected => m_selected;

		public bool LayerVisible => m_layerVisible;

		/// <summary>
		/// Bounds is rebuilt from WorldPos on each call, so it follows the layer as it moves; the
		/// size is in pixels.
		/// </summary>
		public Rectangle Bounds => new Rectangle( WorldPos.ToPoint(), new Point( m_width, m_height ) );

		public LEMapLayerType LayerType => m_layerType;

		/// <summary>
		/// Width of the layer in pixels
		/// </summary>
		protected int m_width;
		/// <summary>
		/// Height of the layer in pixels
		/// </summary>
		protected int m_height;

		/// <summary>
		/// Type of this layer
		/// </summary>
		private LEMapLayerType m_layerType;

		#endregion

		public LELayer( string _name, LEMapLayerType _type, int _width, int _height )
		{
			m_width = _width;
			m_height = _height;
			LayerName = _name;
			m_layerType = _type;
		}

		/// <summary>
		/// Resize the layer of the map, called on map resizing
		/// </summary>
		/// <param name="_width"></param>
		/// <param name="_height"></param>
		public virtual void Resize( int _width, int _height )
		{
			m_width = _width;
			m_height = _height;
		}

		/// <summary>
		/// Offset the contents of the layer
		/// </summary>
		/// <param name="_offsetX"></param>
		/// <param name="_offsetY"></param>
		public virtual void OffsetLayer( int _offsetX, int _offsetY )
		{
		}

		/// <summary>
		/// Set the layers hide/show state
		/// </summary>
		/// <param name="_visible"></param>
		public virtual void SetLayerVisible( bool _visible )
		{
			m_layerVisible = _visible;
		}

		/// <summary>
		/// Set whether or not this layer is selected
		/// </summary>
		/// <param name="_selected"></param>
		public virtual void SetSelected( bool _selected )
		{
			m_selected = _selected;
		}

		/// <summary>
		/// Changes the render layer of the tile renderers
		/// </summary>
		/// <param name="_renderLayer"></param>
		public virtual void RenderLayerChanged( int _renderLayer )
		{
		}

		public override bool PointInside( Point _point )
		{
			// Hit testing uses the stored pixel size, not any child content.
			return Bounds.Contains( _point );
		}
	}
}
