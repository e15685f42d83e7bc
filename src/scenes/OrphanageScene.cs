/*
 * Runs the orphanage where the player picks a child to adopt. Init starts the orphanage
 * conversation, listens for its end and stops the main music; a conversation ending on the "Leave"
 * dialogue leaves for the Suburbs, and one ending on "Adopt" switches to the Selecting state. In
 * Selecting, Update handles Back and calls ChildSelection, which scrolls and spins the row of
 * orphan buttons from two tweens. Confirming a child resets the child stats to that class, stores
 * its name, equips its favourite toy and leaves. The camera copies m_cameraControl's position each
 * update.
 */
using Dad;
using Dad.input;
using Dad.tween;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.hud;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.menu;
using DadQuest.src.player;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace DadQuest.src.scenes
{
    /// <summary>
    /// The scene where the player adopts a child.
    /// </summary>
    public partial class OrphanageScene : DQScene
    {
        #region PRIVATE DATA

        /// <summary>
        /// Orphan buttons and their display cards, filled in step by LoadOrphans so index i of each
        /// refers to the same child.
        /// </summary>
        private List<ChildClassButton> m_orphans;
        private List<ChildClassDisplayCard> m_displayCards;
        private float m_floorY;
        private float m_orphanSpacing;
        private float m_scrollCenterX;
        /// <summary>
        /// Index of the orphan in focus; scrolling, the display cards and the click handler all use
        /// it.
        /// </summary>
        private int m_orphanIndex;
        private MenuStateMachine m_menuControl;
        private TweenInstance<Vector2> m_scrollTween;
        private TweenInstance<float> m_rotateTween;
        /// <summary>
        /// States of m_menuControl, passed as their int values through GoToState.
        /// </summary>
        public enum MenuState
        {
            Intro,
            Conversation,
            Selecting,
            SelectionConfirm
        }

        private GameObject m_cameraControl;

        private bool m_obtainedOrphan = false;
        #endregion

        #region EVENT HANDLERS

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            switch( _gameEvent.Type )
            {
                case EventType.ConversationOverEvent:
                {
                    HandleConversationOver( _gameEvent );
                    break;
                }
            }
        }

        public void HandleConversationOver( GameEvent _gameEvent )
        {
            ConversationOverEvent ev = (ConversationOverEvent)_gameEvent;
            String title = ev.LastDialogue.Title;
            // Only the titles "Leave" and "Adopt" act; any other closing dialogue is ignored.
            switch( title )
            {
                case "Leave":
                    Leave();
                    break;
                case "Adopt":
                    GoToState(MenuState.Selecting);
                    break;
            }
        }

        #endregion

        #region INIT METHODS

        /// <summary>
        /// Lets the scene initialize all of the objects currently stored.
        /// </summary>
        public override void Init()
        {
            base.Init();

            GoToState( OrphanageScene.MenuState.Conversation );

            AnchoredTextSequence seq = new AnchoredTextSequence(ConversationTextEnum.Info_Orphanage, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, null, new Vector2(0, 0), true);
            seq.InstantFadeIn = true;
            seq.InitCharacterPortraits(NPCEnum.NPC_PlayerDad, NPCEnum.NPC_CryptKeeper, 0.2f, true, PortraitSide.Right);
            Sequence.Start( seq );

            SubscribeToEvent( EventType.ConversationOverEvent );

            if( Audio.MainMusic != null )
            {
                Audio.StopMusic( Audio.MainMusic );
            }

            // Cleared so no main music is recorded as playing in the orphanage.
            Audio.MainMusic = null;
        }

        public void GoToState( OrphanageScene.MenuState _state )
        {
            m_menuControl.GoToState( (int)_state );
        }



        #endregion

        #region METHODS

        private void TweenEnd( object sender, EventArgs e )
        {
            // Shows and activates the card of the orphan in focus; its signature fits an
            // EventHandler.
            m_displayCards[m_orphanIndex].Visible = m_displayCards[m_orphanIndex].Active = true;
        }

        /// <summary>
        /// Updates the scene.  Gives debug input at the moment.
        /// </summary>
        public override void Update()
        {
            base.Update();

            // Key 0 toggles debug drawing.
            if( Input.Keyboard.Pressed( Microsoft.Xna.Framework.Input.Keys.D0 ) )
            {
                Debug.DebugDraw = !Debug.DebugDraw;
            }

            MenuState state = (MenuState)m_menuControl.CurrentState;
            switch( state )
            {
                case MenuState.Selecting:
                    {
                        // Back returns to the conversation and asks again before this frame's
                        // selection runs.
                        if( GameInput.GetInput( GameInput.SpecialInput.BackPressed ) )
                        {
                            GoToState( MenuState.Conversation );
                            AskAgain();
                        }

                        ChildSelection();
                        break;
                    }
            }

            // The camera copies the controller object's position, so moving that object moves the
            // view.
            MainCamera.Position = m_cameraControl.Position;
        }

        #endregion

        public void Leave()
        {
            // Transitions to the Suburbs level with the tag "Orphanage", fading to white over 0.5.
            LevelManager.GotoLevelSceneTransitionWithTag( RegionEnum.Suburbs, 0, "Orphanage", TransitionEffect.FadeToWhite, 0.5f, true );
        }

        #region CHILD CLASSES

        private void HandleChildButtonClick()
        {
            // Uses the focused index, so a click from any orphan button confirms the orphan in
            // focus.
            ChildClassButton button = m_orphans[m_orphanIndex];
            ConfirmChild( button.ClassData );
        }

        public void ConfirmChild(PlayerChildClassData _child)
        {
            ChildStats.Reset( _child );
            
            Flags.SetString( FlagType.PlayerChildName, _child.Name );

            // All toys are unequipped first, so a favourite toy that does not parse to a ToyEnum
            // leaves the child with none.
            Inventory.UnequipAllToys();
            ToyEnum favoriteToy;
            if (Enum.TryParse( _child.FavoriteToy, out favoriteToy ))
            {
                // The favourite toy goes into slot 0.
                Inventory.EquipToy( Inventory.CreateToyInfo(favoriteToy), 0);
            }

            m_obtainedOrphan = true;
            Leave();
        }

        public void ScrollInput()
        {
            // Left is checked first, so pressing both moves left; the index stops at either end
            // without wrapping.
            if (GameInput.GetInput( GameInput.SpecialInput.LeftPressed ) )
            {
                if( m_orphanIndex > 0 )
                {
                    SetChildIndex( m_orphanIndex - 1 );
                }
            }
            else if (GameInput.GetInput( GameInput.SpecialInput.RightPressed ) )
            {
                if( m_orphanIndex < m_orphans.Count - 1 )
                {
                    SetChildIndex( m_orphanIndex + 1 );
                }
            }
        }

        public void ChildSelection()
        {
            // Scroll input is taken only once the previous scroll tween has finished.
            if( m_scrollTween.Complete )
            {
                ScrollInput();
            }

            if( m_scrollTween != null )
            {
                for( int i = 0; i < m_orphans.Count; ++i )
                {
                    // The tween's value is the first button's position; each further button is one
                    // spacing to its right.
                    m_orphans[i].Position = m_scrollTween.Value + new Vector2( i * m_orphanSpacing, 0 );
                }
            }

            if( m_rotateTween != null )
            {
                for( int i = 0; i < m_orphans.Count; ++i )
                {
                    ChildClassButton button = m_orphans[i];
                    // Buttons stay inactive while the rotation tween runs and take its angle,
                    // given in degrees; once it completes they become active and keep the last
                    // angle set.
                    button.Active = m_rotateTween.Complete;
                    if (!button.Active)
                    {
                        button.Sprite.Rotation = MathHelper.ToRadians( m_rotateTween.Value );
                    }
                }
            }
        }

        public void LoadOrphans()
        {
            m_orphans = new List<ChildClassButton>();
            m_displayCards = new List<ChildClassDisplayCard>();
            
            for( int i = 0; i < 6; i++ )
            {
                // Each of the six orphans is a random class of the male type.
                PlayerChildClassData _info = PlayerManager.GetRandomChildClassOfType(ChildClassType.Male);
                ChildClassButton _button = new ChildClassButton( _info );
                _button.MouseInput.Clicked = HandleChildButtonClick;
                _button.RenderLayer = 50;
                // Placed relative to the focused index, so the focused orphan stands at
                // m_scrollCenterX: with index 0, button 2 starts two spacings right of centre.
                _button.Position = new Vector2( m_scrollCenterX + (i - m_orphanIndex) * m_orphanSpacing, m_floorY );
                m_orphans.Add( _button );
                
                ChildClassDisplayCard _card = new ChildClassDisplayCard( _info, new Point( 460, 240 ) );
                // Every card shares one spot: shifted left by half its width, and up by its height
                // plus 112 pixels from the floor line, so it sits centred over the scroll centre.
                _card.Position = new Vector2(m_scrollCenterX, m_floorY ) - new Vector2( _card.Size.X / 2, _card.Size.Y ) - new Vector2(0,112);
                m_displayCards.Add( _card );

                AddGameObject( _button );
                AddGameObject( _card );
            }
        }
        #endregion
    }
}
