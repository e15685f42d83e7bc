/*
 * Key door with the library exterior texture in 96-by-96 frames. Its transfer is replaced when the
 * tag is LibraryTop_Entrance and DadGame.EAFirstContentLock is set: the scene fades to white over
 * 1 second into EarlyAccessEndScene instead of loading the target level.
 */
using Dad;
using Dad.components;
using DadQuest.src.player;
using DadQuest.src.scenes;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
    public class LibraryExteriorDoor : KeyDoor
    {
        public override void InitDoor(string _state, string _tag)
        {
            m_state = _state;
            m_tag = _tag;
            DetermineDoorTarget();
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Object_Door_LibraryExterior), 96, 96);
            m_sprite.Origin = new Vector2(m_sprite.Width * 0.5f, m_sprite.Height);

            AnimatedSprite.AddAnimation("OpenIdle", new int[] { 1 }, 0f, false);
            AnimatedSprite.AddAnimation("CloseIdle", new int[1], 0f, false);
            AnimatedSprite.PlayAnimation("OpenIdle");

            return m_sprite;
        }

        public override void HandleDoorTransfer()
        {
            // With any other tag, or with the flag unset, the door uses TagDoor's fade-to-black
            // transfer to its parsed region and tag.
            if (Tag == "LibraryTop_Entrance" && DadGame.EAFirstContentLock)
            {
                SceneManager.GotoSceneTransition(new EarlyAccessEndScene(), TransitionEffect.FadeToWhite, 1f);
            }
            else
            {
                base.HandleDoorTransfer();
            }
        }
    }
}
