/*
 * Machine that accepts only the child heirloom, whatever its tags say. It switches to its used
 * texture when given that heirloom or when its button state is initialised as on. The right item
 * sets the button state through the base class and plays a lever sound. A wrong item plays a
 * failure sound, since the base wrong-item handler does nothing. Its sprite and hitbox are
 * anchored at the bottom centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Dad.components;

using DadQuest.src.player;
using DadQuest.src.components;
using DadQuest.src.inventory;
using DadQuest.Data;
namespace DadQuest.src.objects
{
    public class ChildMachine : ItemRequestObject
    {
        #region Init

        public ChildMachine() : base()
        {
      }

        protected override void CreateInteractionIndicator()
        {
            CreateDefaultInteractionIndicator();
        }

        protected override HeirloomEnum SetHeirloomNeeded(string _tags)
        {
           // Because the tags are ignored, ItemRequestObject's parse-or-throw check never runs for
           // this object.
           return HeirloomEnum.Heirloom_Child;
        }

        protected override Sprite CreateSprite()
        {
            m_sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Object_ChildMachine));
            m_sprite.Origin = new Vector2(m_sprite.Width * 0.5f, m_sprite.Height);

            return m_sprite;
        }

        protected override void CreateHitBox()
        {
            // The box runs from half the sprite width left of the position up to the sprite's
            // height above it, covering the bottom-centre anchored sprite.
            m_hitbox = new HitBox(-m_sprite.Width * 0.5f, -m_sprite.Height, m_sprite.ScaledWidth, m_sprite.ScaledHeight);
            AddComponent(m_hitbox);

        }

        protected override void CreateInteraction()
        {
            m_interact = new PlayerInteractBox(m_hitbox, new Interaction(this, HandleInteraction), CanInteract);
            AddComponent(m_interact);
        }
        #endregion

        #region Functions

        public override void GivenCorrectItem()
        {
            //turn on the sprite
            base.GivenCorrectItem();
            m_sprite.SourceTexture = Assets.GetTexture2D(TextureEnum.Object_ChildMachineUsed);
            Audio.PlaySound(SfxEnum.ENV_Lever, 0.6f);

        }

        public override void GivenIncorrectItem()
        {
            base.GivenIncorrectItem();
            Audio.PlaySound(SfxEnum.UI_ItemFail, 0.5f);
        }

        protected override void ButtonStateInit(bool _state)
        {
            base.ButtonStateInit(_state);
            if (_state)
            {
                m_sprite.SourceTexture = Assets.GetTexture2D(TextureEnum.Object_ChildMachineUsed);
            }
            else
            {
                m_sprite.SourceTexture = Assets.GetTexture2D(TextureEnum.Object_ChildMachine);
            }
        }
        #endregion

    }
}
