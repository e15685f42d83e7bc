using Dad;
using Dad.components;
using Microsoft.Xna.Framework;
using Xunit;

namespace DadQuest.Tests.Physics
{
    public class CollisionTests
    {
        /// <summary>Moves the object a pixel at a time, as PhysicsBody does, until the probe one pixel ahead hits.</summary>
        private static Collision Push(GameObject _body, Collider _collider, Vector2 _step, int _pixels)
        {
            for (int i = 0; i < _pixels; i++)
            {
                Collision hit = _collider.Collide(_step, "solid");
                if (hit != null)
                    return hit;
                _body.Translate(_step);
            }
            return null;
        }

        private static Scene NewScene()
        {
            SceneManager.GotoScene(new Scene());
            DadEngine.RunFrame(1f / 60f, false);
            return SceneManager.CurrentScene;
        }

        [Fact]
        public void ABodyPushedIntoATileWallStopsAtItAndReportsTheSide()
        {
            Scene scene = NewScene();
            // 16 px tiles: a wall in the right column and a floor along the bottom row; the
            // collider takes its layer from the object's tag.
            GameObject level = new GameObject("level", "solid");
            GridCollider grid = new GridCollider(3, 3, 16, 16);
            grid.LoadFromString("0,0,1\r\n  0,0,1\r\n  1,1,1");
            level.AddComponent(grid);
            scene.AddGameObject(level);

            GameObject body = new GameObject(new Vector2(4.5f, 10.25f));
            HitBox box = body.AddComponent(new HitBox(0, 0, 8, 8));
            scene.AddGameObject(body);
            scene.ApplyChanges();

            Collision wall = Push(body, box, Vector2.UnitX, 100);
            Assert.Same(grid, wall.Collider);
            Assert.Equal(CollisionSide.Left, wall.Side);
            Assert.Equal(31, box.Bounds.Right);

            Collision floor = Push(body, box, Vector2.UnitY, 100);
            Assert.Equal(CollisionSide.Top, floor.Side);
            Assert.Equal(31, box.Bounds.Bottom);

            // A switched-off grid, like a hidden tile layer, stops nothing.
            grid.Active = false;
            Assert.Null(box.Collide(Vector2.One, "solid"));
        }

        [Fact]
        public void AOneWayPlatformIsLandedOnFromAboveAndEnteredFromBelow()
        {
            Scene scene = NewScene();
            GameObject platform = new GameObject(new Vector2(0, 50));
            HitBox deck = platform.AddComponent(new HitBox(0, 0, 32, 8));
            deck.CollisionLayer = "solid";
            scene.AddGameObject(platform);

            GameObject body = new GameObject(new Vector2(5, 30));
            HitBox box = body.AddComponent(new HitBox(0, 0, 10, 10));
            scene.AddGameObject(body);
            scene.ApplyChanges();

            // Falling: the hit is on the platform's top while the body is still above it, which
            // is what PhysicsBody needs to hold a body on a one-way platform.
            Collision landing = Push(body, box, Vector2.UnitY, 100);
            Assert.Equal(CollisionSide.Top, landing.Side);
            Assert.True(box.Bounds.Bottom < landing.Collider.Bounds.Top);

            // Rising from below: the hit is on the platform's bottom, which PhysicsBody passes.
            body.Position = new Vector2(5, 70);
            Collision rising = Push(body, box, -Vector2.UnitY, 100);
            Assert.Equal(CollisionSide.Bottom, rising.Side);
        }
    }
}
