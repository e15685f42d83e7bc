// Interact (E) on level objects: the player's interact event reaches an object's interact box,
// which offers its interaction only while the player stands in it, and the player runs it.
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.objects;
using DadQuest.src.player;
using DadQuest.Tests.Player;
using Microsoft.Xna.Framework;
using Xunit;

namespace DadQuest.Tests.World
{
    /// <summary>
    /// Checks that firing the player's interact event runs an object's interaction only while the
    /// player overlaps its box and its CanInteract allows it.
    /// </summary>
    public class InteractionTests
    {
        /// <summary>A lever built the way the level's interactables build themselves.</summary>
        private class Lever : InteractableObject
        {
            /// <summary>
            /// Counts how many times HandleInteraction has run.
            /// </summary>
            public int Pulls;
            /// <summary>
            /// Returned by CanInteract, so the test can switch the interaction off.
            /// </summary>
            public bool Usable = true;

            protected override void CreateHitBox()
            {
                // Covers 32 px across, centred on the object's x, and 32 px above its position.
                // Placed at FloorY, the lever at x = 100 spans 84 to 116, just above the floor.
                m_hitbox = new HitBox(-16, -32, 32, 32);
                AddComponent(m_hitbox);
            }

            protected override void CreateInteraction()
            {
                // The interact box checks overlap with the hit box, calls HandleInteraction
                // through the Interaction, and asks CanInteract first.
                m_interact = new PlayerInteractBox(m_hitbox, new Interaction(this, HandleInteraction), CanInteract);
                AddComponent(m_interact);
            }

            protected override void HandleInteraction()
            {
                Pulls++;
            }

            protected override bool CanInteract()
            {
                return Usable;
            }
        }

        private static void PressInteract(DadQuest.src.player.Player _player)
        {
            EventManager.FireEvent(new PlayerInteractEvent(EventType.PlayerInteractEvent, _player));
            // Updating the player's Interaction directly runs the offered interaction without
            // stepping a whole frame.
            _player.Interaction.Update();
        }

        [Fact]
        public void InteractRunsTheObjectsInteractionOnlyWhileThePlayerIsInItsBoxAndItAllowsIt()
        {
            Scene scene = PlayerWorld.NewScene();
            Lever lever = new Lever();
            scene.AddGameObject(lever, new Vector2(100, PlayerWorld.FloorY));
            DadQuest.src.player.Player player = PlayerWorld.NewPlayer(scene, 100);

            PressInteract(player);
            Assert.Equal(1, lever.Pulls);

            player.Position = new Vector2(400, player.Position.Y);
            // At x = 400 the player is outside the 84–116 box, so nothing runs.
            PressInteract(player);
            Assert.Equal(1, lever.Pulls);

            player.Position = new Vector2(100, player.Position.Y);
            lever.Usable = false;
            // Back inside the box, but CanInteract returns false, so the count stays at 1.
            PressInteract(player);
            Assert.Equal(1, lever.Pulls);
        }
    }
}
