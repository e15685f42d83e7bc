/*
 * Key door with the ruins texture cut into 160-by-96 frames, origin at bottom centre. Frame 1 is
 * open, frame 0 closed, and it starts open.
 */
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.player;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
    public class RuinsDoor : KeyDoor
    {
        protected override Sprite CreateSprite()
        {
            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Object_Door_Ruins), 160, 96);
            m_sprite.Origin = new Vector2(m_sprite.HalfWidth, m_sprite.Height);

            AnimatedSprite.AddAnimation("OpenIdle", new int[] { 1 }, 0f, false);
            AnimatedSprite.AddAnimation("CloseIdle", new int[1], 0f, false);
            AnimatedSprite.PlayAnimation("OpenIdle");

            return m_sprite;
        }
    }
}
