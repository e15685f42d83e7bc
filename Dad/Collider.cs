// Base of the collision shapes: layers, the search of the scene for other colliders, and the
// overlap tests between boxes, circles and tile grids.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Dad.components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dad
{
    /// <summary>A rectangle with float edges. Edges that touch count as overlapping.</summary>
    internal struct FloatRect
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public FloatRect(float _x, float _y, float _width, float _height)
        {
            X = _x;
            Y = _y;
            Width = _width;
            Height = _height;
        }

        public float Right { get { return X + Width; } }
        public float Bottom { get { return Y + Height; } }

        public bool Overlaps(FloatRect _other)
        {
            return X <= _other.Right && _other.X <= Right && Y <= _other.Bottom && _other.Y <= Bottom;
        }

        public FloatRect Union(FloatRect _other)
        {
            float left = Math.Min(X, _other.X);
            float top = Math.Min(Y, _other.Y);
            return new FloatRect(left, top, Math.Max(Right, _other.Right) - left, Math.Max(Bottom, _other.Bottom) - top);
        }
    }

    /// <summary>
    /// A shape attached to a game object. It finds the active colliders of other active objects in
    /// the same scene whose CollisionLayer is asked for; colliders of its own object are never
    /// found. Shapes whose edges only touch count as colliding, so a body stopped by a probe one
    /// pixel ahead rests less than a pixel away from what stopped it.
    /// </summary>
    public abstract class Collider : Component
    {
        private static readonly ConditionalWeakTable<Scene, List<Collider>> s_sceneColliders = new ConditionalWeakTable<Scene, List<Collider>>();
        private static Texture2D s_pixel;

        private Scene m_scene;
        private string m_collisionLayer;

        /// <summary>The layer others look for this collider by; its object's CollisionTag unless set.</summary>
        public string CollisionLayer
        {
            get { return m_collisionLayer ?? GameObject?.CollisionTag; }
            set { m_collisionLayer = value; }
        }

        /// <summary>Where the shape sits relative to its object's position.</summary>
        public Vector2 Offset { get; set; }

        public abstract Vector2 Size { get; }

        /// <summary>The object's position plus the offset: the top left of a box or grid, the centre of a circle.</summary>
        public Vector2 WorldPos
        {
            get { return (GameObject != null ? GameObject.Position : Vector2.Zero) + Offset; }
        }

        /// <summary>The pixels the shape covers in the world, its edges rounded down.</summary>
        public Rectangle Bounds
        {
            get
            {
                FloatRect rect = GetWorldRect(Vector2.Zero);
                int left = (int)Math.Floor(rect.X);
                int top = (int)Math.Floor(rect.Y);
                return new Rectangle(left, top, (int)Math.Floor(rect.Right) - left, (int)Math.Floor(rect.Bottom) - top);
            }
        }

        /// <summary>Whether the outline is drawn while Debug.DebugDraw is on.</summary>
        public bool DebugDraw { get; set; } = true;

        /// <summary>The bounding rectangle of the shape moved by the offset.</summary>
        internal abstract FloatRect GetWorldRect(Vector2 _offset);

        /// <summary>True when the shape moved by the offset overlaps or touches the rectangle.</summary>
        internal abstract bool OverlapsRect(Vector2 _offset, FloatRect _rect);

        #region Scene registration
        public override void Start()
        {
            base.Start();
            Register(GameObject?.Scene);
        }

        public override void Removed()
        {
            base.Removed();
            Register(null);
        }

        private void Register(Scene _scene)
        {
            if (m_scene == _scene)
                return;
            if (m_scene != null && s_sceneColliders.TryGetValue(m_scene, out List<Collider> old))
                old.Remove(this);
            m_scene = _scene;
            if (_scene != null)
                s_sceneColliders.GetValue(_scene, _s => new List<Collider>()).Add(this);
        }
        #endregion

        #region Queries
        /// <summary>The first collider on any of the layers that overlaps this one, or null.</summary>
        public Collision Collide(params string[] _layers)
        {
            return Collide(Vector2.Zero, _layers);
        }

        /// <summary>
        /// The first collider on any of the layers that would overlap this one moved by the offset,
        /// or null. Nothing is moved.
        /// </summary>
        public Collision Collide(Vector2 _offset, params string[] _layers)
        {
            List<Collider> all = SceneColliders();
            for (int i = 0; all != null && i < all.Count; i++)
            {
                Collider other = all[i];
                if (!IsCandidate(other) || Array.IndexOf(_layers, other.CollisionLayer) < 0)
                    continue;
                Collision collision = Intersect(other, _offset);
                if (collision != null)
                    return collision;
            }
            return null;
        }

        /// <summary>Every collider on the layer that overlaps this one.</summary>
        public List<Collision> CollideAll(string _layer)
        {
            List<Collision> result = new List<Collision>();
            List<Collider> all = SceneColliders();
            for (int i = 0; all != null && i < all.Count; i++)
            {
                Collider other = all[i];
                if (!IsCandidate(other) || other.CollisionLayer != _layer)
                    continue;
                Collision collision = Intersect(other, Vector2.Zero);
                if (collision != null)
                    result.Add(collision);
            }
            return result;
        }

        /// <summary>The overlap with the given box, as CheckCollide.</summary>
        public Collision CollideHitBox(HitBox _other)
        {
            return CheckCollide(_other);
        }

        /// <summary>The overlap with one given collider whatever its layer or scene, or null; inactive colliders never overlap.</summary>
        public Collision CheckCollide(Collider _other)
        {
            if (_other == null || _other == this || !Active || !_other.Active)
                return null;
            return Intersect(_other, Vector2.Zero);
        }

        /// <summary>The colliders registered in this one's scene, or null while this one is inactive or outside a scene.</summary>
        private List<Collider> SceneColliders()
        {
            Scene scene = GameObject?.Scene;
            if (!Active || scene == null || !s_sceneColliders.TryGetValue(scene, out List<Collider> all))
                return null;
            return all;
        }

        private bool IsCandidate(Collider _other)
        {
            return _other.GameObject != GameObject && _other.Active && _other.GameObject.Active;
        }
        #endregion

        #region Overlap tests
        private Collision Intersect(Collider _other, Vector2 _offset)
        {
            FloatRect mine;
            FloatRect theirs;
            if (this is GridCollider ownGrid)
            {
                if (!ownGrid.TilesTouchedBy(_offset, _other, Vector2.Zero, out mine))
                    return null;
                theirs = _other.GetWorldRect(Vector2.Zero);
            }
            else if (_other is GridCollider otherGrid)
            {
                if (!otherGrid.TilesTouchedBy(Vector2.Zero, this, _offset, out theirs))
                    return null;
                mine = GetWorldRect(_offset);
            }
            else
            {
                mine = GetWorldRect(_offset);
                theirs = _other.GetWorldRect(Vector2.Zero);
                if (!ShapesOverlap(_other, _offset, mine, theirs))
                    return null;
            }
            return new Collision(_other, SideTouched(mine, theirs, _offset));
        }

        private bool ShapesOverlap(Collider _other, Vector2 _offset, FloatRect _mine, FloatRect _theirs)
        {
            CircleCollider ownCircle = this as CircleCollider;
            CircleCollider otherCircle = _other as CircleCollider;
            if (ownCircle != null && otherCircle != null)
            {
                float reach = ownCircle.Radius + otherCircle.Radius;
                return Vector2.DistanceSquared(WorldPos + _offset, _other.WorldPos) <= reach * reach;
            }
            if (otherCircle != null)
                return otherCircle.OverlapsRect(Vector2.Zero, _mine);
            return OverlapsRect(_offset, _theirs);
        }

        /// <summary>
        /// The side of the other shape that is overlapped least deeply, e.g. Top for a box that has
        /// just sunk into another from above. Ties go to the side the offset moves toward.
        /// </summary>
        private static CollisionSide SideTouched(FloatRect _mine, FloatRect _theirs, Vector2 _offset)
        {
            CollisionSide side = CollisionSide.Top;
            float depth = _mine.Bottom - _theirs.Y;

            float bottom = _theirs.Bottom - _mine.Y;
            if (bottom < depth || (bottom == depth && _offset.Y < 0))
            {
                side = CollisionSide.Bottom;
                depth = bottom;
            }
            float left = _mine.Right - _theirs.X;
            if (left < depth || (left == depth && _offset.X > 0))
            {
                side = CollisionSide.Left;
                depth = left;
            }
            float right = _theirs.Right - _mine.X;
            if (right < depth || (right == depth && _offset.X < 0))
            {
                side = CollisionSide.Right;
            }
            return side;
        }
        #endregion

        #region Debug drawing
        public override void DebugRender(SpriteBatch _spriteBatch)
        {
            if (DebugDraw && Active)
                DrawOutline(_spriteBatch, GetWorldRect(Vector2.Zero), Color.Red);
        }

        internal static void DrawOutline(SpriteBatch _spriteBatch, FloatRect _rect, Color _color)
        {
            if (s_pixel == null || s_pixel.IsDisposed || s_pixel.GraphicsDevice != _spriteBatch.GraphicsDevice)
            {
                s_pixel = new Texture2D(_spriteBatch.GraphicsDevice, 1, 1);
                s_pixel.SetData(new[] { Color.White });
            }
            _spriteBatch.Draw(s_pixel, new Vector2(_rect.X, _rect.Y), null, _color, 0f, Vector2.Zero, new Vector2(_rect.Width, 1f), SpriteEffects.None, 0f);
            _spriteBatch.Draw(s_pixel, new Vector2(_rect.X, _rect.Bottom - 1f), null, _color, 0f, Vector2.Zero, new Vector2(_rect.Width, 1f), SpriteEffects.None, 0f);
            _spriteBatch.Draw(s_pixel, new Vector2(_rect.X, _rect.Y), null, _color, 0f, Vector2.Zero, new Vector2(1f, _rect.Height), SpriteEffects.None, 0f);
            _spriteBatch.Draw(s_pixel, new Vector2(_rect.Right - 1f, _rect.Y), null, _color, 0f, Vector2.Zero, new Vector2(1f, _rect.Height), SpriteEffects.None, 0f);
        }
        #endregion
    }
}
