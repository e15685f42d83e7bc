/*
 * Tag door using the tutorial big door texture in 234-by-144 frames, origin at bottom centre. It
 * starts on the open frame 1, and closed shows frame 0.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.player;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
    public class TutorialBigDoor : TagDoor
    {
        /// <summary>
        /// Repeats TagDoor's parsing of the state string into target region and tag.
        /// </summary>
        public override void InitDoor(string _state, string _tag)
        {
            m_state = _state;
            m_tag = _tag;
            DetermineDoorTarget();
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Object_TM_BigDoor), 234, 144);
            m_sprite.Origin = new Vector2(m_sprite.Width * 0.5f, m_sprite.Height);

            AnimatedSprite.AddAnimation("OpenIdle", new int[] { 1 }, 0f, false);
            AnimatedSprite.AddAnimation("CloseIdle", new int[1], 0f, false);
            AnimatedSprite.PlayAnimation("OpenIdle");

            return m_sprite;
        }
    }
}
