/*
 * A scene that hides the cursor, sets a black background, starts music and runs HandleIntroVideo
 * as a coroutine before sending the player to the tutorial. Each ConversationOverEvent starts
 * HandleIntroVideo again as a new coroutine. The current coroutine is kept in m_videoSequence, so
 * Escape can stop it and skip ahead. StartChildMonologue shows one full-screen monologue and
 * finishes once it completes.
 */
using System;
using System.Collections;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Dad;
using Dad.input;
using Dad.components;
using Dad.tween;

using DadQuest.src.events;
using DadQuest.src.components;
using DadQuest.src.levelgeneration;
using DadQuest.Data;

namespace DadQuest.src.scenes
{
    public partial class IntroVideoScene : DQScene
    {
        private IEnumerator m_videoSequence;
        
        /// <summary>
        /// Set by the first StartTutorial call, so later calls do not request a second level
        /// transition.
        /// </summary>
        private bool m_exit;

        public IntroVideoScene()
            : base()
        {
        }

        public override void Init()
        {
            base.Init();

            DadGame.CursorVisible = false;
            (DadEngine.Instance).IsMouseVisible = false;
            Screen.BackColor = Color.Black;

            m_videoSequence = HandleIntroVideo();
            Coroutine.Start(m_videoSequence);

            Audio.MainMusic = Audio.PlayMusic(SfxEnum.MUSIC_ShopRadio, 0.4f, 0f);
        }

        public override void Update()
        {
            base.Update();

            // Escape is checked every frame; repeated presses call StartTutorial again, and m_exit
            // absorbs those calls.
            if(Input.Keyboard.Pressed(Keys.Escape))
            {
                Coroutine.Stop(m_videoSequence);
                StartTutorial();
            }
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);

            switch(_gameEvent.Type)
            {
                case EventType.String:
                    // Events of type String are read as StringEvent to pass on their text.
                    HandleStringEvent(((StringEvent)_gameEvent).String);
                    break;
                case EventType.ConversationOverEvent:
                    // Each finished monologue starts the next stage, tracked so Escape stops it.
                    m_videoSequence = HandleIntroVideo();
                    Coroutine.Start(m_videoSequence);
                    break;
            }
        }

        private void HandleStringEvent(string _string)
        {
        }

        public IEnumerator StartChildMonologue(ConversationTextEnum _convo)
        {
            // Full-screen text with active priority; the open and close sounds are cleared so the
            // monologue appears and disappears silently.
            BasicTextSequence sequence = new BasicTextSequence(_convo, TextSequenceType.Fullscreen, TextSequencePriorityType.Active, false);
            sequence.OpenSound = null;
            sequence.CloseSound = null;
            Sequence.Start(sequence);

            // MessageBox can still be null right after Start, so the coroutine waits for it before
            // setting the font and typing speed.
            while(sequence.MessageBox == null)
            {
                yield return null;
            }

            sequence.MessageBox.SetFont(FontEnum.Default_Bold);
            sequence.MessageBox.SetTypeSpeed(1, 0.02f);
            // wait until message ends
            while(!sequence.Complete)
            {
                yield return null;
            }
        }

        private void StartTutorial()
        {
            // Fades to white into the Tutorial region at the spot tagged TutorialStart, and only
            // on the first call.
            if(!m_exit) LevelManager.GotoLevelRegionTransitionWithTag(RegionEnum.Tutorial, "TutorialStart", TransitionEffect.FadeToWhite, 1f, false);
            m_exit = true;
        }
    }
}
