/*
 * Pedestal that offers a child of one class. Taking the child changes the player's child class,
 * adds the child and sets the PlayerHasChild flag. Taking it also fires a PedestalEvent. Every
 * ChildPedestal connected to the taker receives that event and disables itself, so only one child
 * of a connected group can be chosen. On reload, PostInit uses the saved flags to mark every child
 * pedestal obtained and to hide the chosen one's child.
 */
using Microsoft.Xna.Framework;
using System;
using DadQuest.src.events;
using DadQuest.src.player;
using DadQuest.src.player.child;
using Dad;

namespace DadQuest.src.objects
{
    public class ChildPedestal : Pedestal
    {
        public ChildClassType m_classTypeEnum;

        public ChildPedestal ()
        {
            SubscribeToEvent(EventType.PedestalEvent);
        }

        public override void InitState (string _stateName, string _tags = null, DQGameObject[] _connections = null)
        {
            // The state name doubles as the class. If it does not parse, TryParse leaves the enum
            // at its default value.
            Enum.TryParse(_stateName, out m_classTypeEnum);

            base.InitState(_stateName, _tags, _connections);
        }

        public override void PostInit ()
        {
            base.PostInit();

            if(Flags.GetBool(FlagType.PlayerHasChild))
            {
                SetPedestalState(true);
                Data.Obtained = true;

                // The player selected a child so put child pedestals away
                bool hasSelectedLeft = Flags.GetBool(FlagType.LeftChildSelected);
                bool hasSelectedRight = Flags.GetBool(FlagType.RightChildSelected);
                // && binds tighter than ||, so this reads (left selected and Pedestal1) or (right
                // selected and Pedestal2).
                if(hasSelectedLeft && ID == "Pedestal1" || 
                   hasSelectedRight && ID == "Pedestal2")
                {
                    SetPedestalStateToObtained();
                }
            }
        }

        protected override void CreatePedestalObject ()
        {
            TextureEnum textureEnum;
            // For a class named Brick this parses "Player_Child_Brick1". If parsing fails, the
            // default texture enum is used.
            Enum.TryParse("Player_Child_" + m_classTypeEnum.ToString() + "1", out textureEnum);

            PedestalObject = PoolManager.Create<PedestalObject>(Vector2.Zero);
            PedestalObject.RenderLayer = RenderLayer;
            PedestalObject.ChangeSprite(textureEnum);
            PedestalObject.Sprite.Flippage = m_flipped ? Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally : Microsoft.Xna.Framework.Graphics.SpriteEffects.None;

            PlacePedestalObject();
        }

        protected override void HandleInteraction ()
        {
            TakeObject();
        }

        protected override bool CanInteract ()
        {
            return base.CanInteract() && Active;
        }

        public override void TakeObject ()
        {
            base.TakeObject();

            // Change the player's class
            PlayerManager.ChangeChildClass(m_classTypeEnum.ToString() + " Child", PlayerManager.GetRandomChildClassOfType(m_classTypeEnum));
            PlayerManager.Player.AddChild();
            Flags.SetBool(FlagType.PlayerHasChild, true);
        }

        protected override void HandleEvent (GameEvent _gameEvent)
        {
            base.HandleEvent (_gameEvent);

            switch(_gameEvent.Type)
            {
                case EventType.PedestalEvent:
                    HandlePedestalActivated((PedestalEvent)_gameEvent);
                    break;
            }
        }

        public void HandlePedestalActivated (PedestalEvent _pedestalEvent)
        {
            if(ConnectionsContain(_pedestalEvent.Pedestal))
            {
                // A connected pedestal being taken makes this one non-interactive twice over,
                // through Active here and through Data.Obtained in the base CanInteract.
                Active = false;
                Data.Obtained = true;
            }
        }
    }
}
