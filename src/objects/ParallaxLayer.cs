/*
 * Draws one scrolling background layer made of repeated tiles of a single texture. Init stores the
 * layer info and must run before AddTile or CreateBottomSprite, because both read m_parallaxInfo.
 * Each AddTile appends a tile to the right of the existing ones, together with that tile's
 * decorator sprites. CreateBottomSprite then stretches the texture's bottom pixel beneath them.
 * Every frame, Update rescales that strip and spins the decorators. LateUpdate shifts the tile
 * offsets by the scroll speed and wraps any tile that leaves the strip to its other end.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Dad;
using Dad.components;
using Dad.tween;
using Dad.input;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.objects
{
    public class ParallaxLayer : GameObject
	{
        private ParallaxLayerInfo m_parallaxInfo;
        private List<Sprite> m_tileList;
        private Sprite m_bottomSprite;
		private List<Sprite> m_decoratorList;
		private Dictionary<Sprite, ParallaxDecoratorInfo> m_decoratorInfo;
        public float ScrollSpeedX;
        public float ScrollSpeedY;
        public Vector2 Parallax;

        /// <summary>
        /// Recomputed on every read from the tiles' scaled widths. It is 0 while no tiles exist.
        /// </summary>
        public float Width { get {
			float width = 0;
			for(int i = 0; i < m_tileList.Count; ++i) {
				width += m_tileList[i].ScaledWidth;
			}

			return width;
		} }

		/// <summary>
		/// Gives the world bounds' bottom-left corner minus the camera position.
		/// </summary>
		public Vector2 CameraDistanceFromOrigin { get { return new Vector2(LevelManager.CurrentLevelScene.WorldBounds.Left, LevelManager.CurrentLevelScene.WorldBounds.Bottom) - LevelManager.CurrentLevelScene.MainCamera.Position; } }
        private Vector2 PreviousDistanceFromOrigin;

        public ParallaxLayerInfo ParallaxInfo { get { return m_parallaxInfo; } }

        public ParallaxLayer()
            : base(null, null)
		{
			m_tileList = new List<Sprite>();
			m_decoratorList = new List<Sprite>();
			m_decoratorInfo = new Dictionary<Sprite, ParallaxDecoratorInfo>();
		}

        public void Init(ParallaxLayerInfo _pInfo, Vector2 _parallaxSpeed, int _renderLayer)
        {
            RenderLayer = _renderLayer;
            Parallax = _parallaxSpeed;
            m_parallaxInfo = _pInfo;
            ResetScrollSpeed();
            // The parallax factor is stored both in the field and in RenderSetting.
            RenderSetting.Parallax = _parallaxSpeed;
        }

        /// <summary>
        /// Restores the speeds from the layer info, so any values written straight to ScrollSpeedX
        /// or ScrollSpeedY are undone.
        /// </summary>
        public void ResetScrollSpeed() {
            ScrollSpeedX = m_parallaxInfo.ScrollSpeedX;
            ScrollSpeedY = m_parallaxInfo.ScrollSpeedY;
        }

		public override void Update()
		{
			base.Update();

            // Rescaled every frame because the strip's height depends on the layer's position and
            // on the camera zoom.
            ExtendToBottom();

			for(int i = 0; i < m_decoratorList.Count; ++i) {
				Sprite decorator = m_decoratorList[i];
				ParallaxDecoratorInfo info = m_decoratorInfo[decorator];
				// RotateSpeed is multiplied by DeltaTime, so it is a rate per second.
				decorator.Rotate(info.RotateSpeed * Time.DeltaTime);
			}

			// While left Control is held, each press of Up or Down moves the whole layer 10 units
			// vertically.
			if(Input.Keyboard.Check(Keys.LeftControl)) {
				if(Input.Keyboard.Pressed(Keys.Up)) {
					Position += new Vector2(0, -10);
				}
				else if(Input.Keyboard.Pressed(Keys.Down)) {
					Position += new Vector2(0, 10);
				}
			}
		}

		public override void LateUpdate()
		{
			base.LateUpdate();
			for(int i = 0; i < m_tileList.Count; ++i) {
				Sprite sprite = m_tileList[i];
                sprite.Offset += new Vector2(ScrollSpeedX, ScrollSpeedY) * Time.DeltaTime;
				// Example: three 100-wide tiles give a Width of 300. A tile whose offset drops
				// below -100 jumps +300 to the far end. A tile past 200 is reset to -100.
				if(sprite.Offset.X < -sprite.ScaledWidth) {
					sprite.Offset = new Vector2(sprite.Offset.X + Width, sprite.Offset.Y);
				}
				else if(sprite.Offset.X > Width - sprite.ScaledWidth) {
					sprite.Offset = new Vector2(-sprite.ScaledWidth, sprite.Offset.Y);
				}
				
			}
		}

		public Sprite AddTile()
		{
			Sprite sprite = new Sprite(Assets.GetTexture2D(m_parallaxInfo.Layer));
			// Tiles are laid end to end: the new tile starts at the current total width and is
			// shifted up by its own height, plus the layer offset.
			sprite.Offset = new Vector2(Width, -sprite.Height) + m_parallaxInfo.Offset;
			m_tileList.Add(sprite);
			AddComponent(sprite);

			if(m_parallaxInfo.Decorators != null) {
				for(int i = 0; i < m_parallaxInfo.Decorators.Count; ++i) {
					ParallaxDecoratorInfo decorator = m_parallaxInfo.Decorators[i];
					Sprite decoratorSprite = new Sprite(Assets.GetTexture2D(decorator.Texture), decorator.SourceRect);
					decoratorSprite.Origin = decorator.Origin;
					// Placed relative to its tile. LateUpdate scrolls only the tiles, so
					// decorators keep this offset.
					decoratorSprite.Offset = sprite.Offset + decorator.Offset;
					decoratorSprite.Rotation = decorator.Rotation;
					AddComponent(decoratorSprite);
					m_decoratorList.Add(decoratorSprite);
					// The map lets Update look up each decorator's rotate speed.
					m_decoratorInfo.Add(decoratorSprite, decorator);
				}
			}

			return sprite;
		}

		public void CreateBottomSprite()
		{
			Texture2D tex = Assets.GetTexture2D(m_parallaxInfo.Layer);
			// Uses a 1×1 source rectangle from the texture's last row. Its width scale uses the
			// tile count at this moment, so it covers only tiles added before this call.
			m_bottomSprite = new Sprite(tex, new Rectangle(0, tex.Height - 1, 1, 1));
				m_bottomSprite.Offset = m_parallaxInfo.Offset;
			m_bottomSprite.Scale = new Vector2(m_tileList.Count * tex.Width, 1);
			AddComponent(m_bottomSprite);

            ExtendToBottom();
		}

        public void ExtendToBottom() {
            // Does nothing until CreateBottomSprite has run and the layer belongs to a scene.
            if(m_bottomSprite != null && Scene != null) {
                float difference = Position.Y - Scene.MainCamera.MaxPosition.Y;
                // Height is the distance to the camera's lowest position divided by the zoom.
                // Example: Position.Y 400, MaxPosition.Y 1000 and zoom 2 give a height scale of
                // 300.
                m_bottomSprite.Scale = new Vector2(m_bottomSprite.Scale.X, System.Math.Abs(difference) * (1.0f / Scene.MainCamera.Zoom));
            }
        }
    }
}
