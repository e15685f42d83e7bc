/*
 * Component that keeps the Sprite passed in at construction; its Update defers to the base class.
 */
using Dad;
using Dad.components;

namespace DadQuest.src.bgeditor
{
    public class BGSpriteControl : Component
    {
        private Sprite m_sprite;

        public BGSpriteControl(Sprite _sprite)
        {
            m_sprite = _sprite;
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
