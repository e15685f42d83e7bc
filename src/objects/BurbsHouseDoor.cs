using Dad.components;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.player;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
    /// <summary>
    /// A tag door that a linked FlagCheckNode keeps locked until the node's flag is set.
    /// </summary>
    public class BurbsHouseDoor : TagDoor
    {
        private FlagCheckNode m_flagCheck;

        protected override Sprite CreateSprite()
        {
            m_sprite = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Object_BurbsHouseDoor), 46, 72);
            m_sprite.Origin = new Vector2(m_sprite.HalfWidth, m_sprite.Height);

            AnimatedSprite.AddAnimation("OpenIdle", new int[] { 1 }, 0f, false);
            AnimatedSprite.AddAnimation("CloseIdle", new int[1], 0f, false);
            AnimatedSprite.PlayAnimation("OpenIdle");

            // Returns AnimatedSprite, the same object as m_sprite.
            return AnimatedSprite;
        }
        protected override void CheckConnection(DQGameObject _gameObject)
        {
            base.CheckConnection(_gameObject);

            if (_gameObject is FlagCheckNode)
            {
                // The node is a button: LockedObject.InitLocks keeps the door locked while its
                // flag is unset, and its button events open it.
                m_flagCheck = _gameObject as FlagCheckNode;
            }
        }
        protected override bool CanDisplayInteractionIndicator()
        {
            return base.CanDisplayInteractionIndicator();
        }
    }
}
