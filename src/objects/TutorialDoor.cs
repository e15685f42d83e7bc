/*
 * Tag door that reuses the tutorial teleport door texture in 64-by-96 frames, origin at bottom
 * centre. It starts on the open frame 1, and closed shows frame 0. Its PostInit also writes the
 * assigned render layer to the console.
 */
using Dad.components;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using System;

namespace DadQuest.src.objects
{
    public class TutorialDoor : TagDoor
    {
        public override void InitDoor(string _state, string _tag)
        {
            m_state = _state;
            m_tag = _tag;
            DetermineDoorTarget();
        }

        public override void PostInit()
        {
            base.PostInit();

            // Runs after base PostInit, so it prints the door render layer TagDoor has just set.
            Console.WriteLine("Door Layer:" + RenderLayer);
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Object_TeleportDoor_Tutorial), 64, 96);
            m_sprite.Origin = new Vector2(m_sprite.Width * 0.5f, m_sprite.Height);

            AnimatedSprite.AddAnimation("OpenIdle", new int[] { 1 }, 0f, false);
            AnimatedSprite.AddAnimation("CloseIdle", new int[1], 0f, false);
            AnimatedSprite.PlayAnimation("OpenIdle");

            return m_sprite;
        }
    }
}
