/*
 * Plays one scripted conversation as a coroutine-driven sequence. The constructor loads a dialogue
 * tree and registers an Active sequence in a shared static counter. Timeline then runs
 * HandleTimeline, which may fade in a dark tint, opens a message box with optional speaker
 * portraits, and shows each dialogue node in turn. For each node it waits for input or an
 * auto-advance timer and settles any text or item choice before the reader moves on. When the
 * reader runs out, EndTimeline closes the boxes, fades out, gives control back and fires a
 * conversation-over event. A watcher coroutine stops the sequence on a scene change, and portrait
 * and speaker events can move the box's tail while the conversation runs.
 */
using Dad;
using Dad.tween;
using Dad.components;
using Dad.input;
using DadQuest;
using DadQuest.src;
using DadQuest.src.events;
using DadQuest.src.objects;
using Microsoft.Xna.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using DadQuest.Data;

namespace DadQuest
{
    public abstract class TextSequence : Sequence
    {
        /// <summary>
        /// Shared by every TextSequence. Active sequences add one in InitTextSequence and remove
        /// one, never going below zero, when Timeline finishes or StopTextSequence runs. Timeline
        /// compares it to 1 to decide whether an Active sequence plays.
        /// </summary>
        public static int CurrentActiveSequences = 0;
        /// <summary>
        /// True only while the counter is zero or below, meaning no Active sequence has registered
        /// itself.
        /// </summary>
        public static bool CanBeginActiveTextSequence { get { return CurrentActiveSequences <= 0; } }

        private TextSequenceType m_sequenceType;
        /// <summary>
        /// HandlePriorityType can replace this later, and it redoes the counter bookkeeping for the
        /// new type.
        /// </summary>
        private TextSequencePriorityType m_priorityType;

        public TextSequenceType SequenceType { get { return m_sequenceType; } }
        public TextSequencePriorityType PriorityType { get { return m_priorityType; } }

        /// <summary>
        /// Passed to Messages.Create when SpawnMessageBox builds the box.
        /// </summary>
        public MessageStyle MessageStyle;

        /// <summary>
        /// Created by InitCharacterPortraits to send portrait and speaker events to HandleEvent.
        /// Timeline and StopTextSequence unsubscribe it.
        /// </summary>
        protected EventListener m_eventListener;

        protected DialogueTree m_dialogueTree;
        /// <summary>
        /// Created fresh in HandleTimeline. It stays null if the timeline never ran, and
        /// FireConversationOverEvent then passes null progress.
        /// </summary>
        protected DialogueReader m_reader;

        /// <summary>
        /// Anchor for the message box and its tail. SetTarget stores it, and
        /// CreateRegularMessageBox places the box at the target position plus m_targetOffset.
        /// </summary>
        protected GameObject m_target;
        protected Vector2 m_targetOffset;

        /// <summary>
        /// Assigned by SpawnMessageBox through one of the Create*MessageBox methods. The sound and
        /// portrait helpers read its position and tail, so they only work after it is spawned.
        /// </summary>
        public MessageBox MessageBox;

        /// <summary>
        /// Live widgets for the pending decision. They are closed and cleared after each decision
        /// and again in EndTextSequence.
        /// </summary>
        protected List<ChoiceBox> m_choiceBoxes;
        protected ChoiceList m_choices;
        /// <summary>
        /// Null while a decision is pending. SelectChoice or HandleItemReceived fills it, which
        /// ends the wait loops in HandleTextChoice and HandleItemChoice.
        /// </summary>
        protected Choice m_currentChoice;

        /// <summary>
        /// Null until InitCharacterPortraits is called. CreateCharacterPortraits does nothing
        /// without it.
        /// </summary>
        protected CharacterPortaitInfo? m_portraitInfo;

        /// <summary>
        /// Tint shown behind fullscreen messages. The first FadeIn creates it, and the end of
        /// FadeOut removes it from its scene.
        /// </summary>
        protected GameObject m_fadeObject;

        private bool m_instantFadeIn;
        private bool m_instantFadeOut;
        public bool InstantFadeIn { get { return m_instantFadeIn; } set { m_instantFadeIn = value; } }
        public bool InstantFadeOut { get { return m_instantFadeOut; } set { m_instantFadeOut = value; } }

        protected float m_fadeObjectAlpha;

        /// <summary>
        /// False while the player is held in the cutscene state. ResetPlayerInput reads it to
        /// decide whether control must be handed back.
        /// </summary>
        protected bool m_playerHasInput;
        public bool PlayerHasInput { get { return m_playerHasInput; } set { m_playerHasInput = value; } }

        /// <summary>
        /// Set at the end of EndTextSequence and Timeline. HandleActivePriority reads it to choose
        /// between adding to and removing from the counter. EndTextSequence reads it to play the
        /// close sound only on its first pass.
        /// </summary>
        protected bool m_complete;
        public bool Complete { get { return m_complete; } }

        /// <summary>
        /// The first constructor turns this on only for Fullscreen sequences; the second takes it
        /// from the caller. The fade itself still runs only for the Fullscreen type.
        /// </summary>
        private bool m_fullScreenFade;

        protected bool FadeBackground { get { return m_fullScreenFade; } }

        /// <summary>
        /// When true, SpawnMessageBox and SetTarget attach a tail that points at the target.
        /// </summary>
        public bool HasMessageBoxTail;

        /// <summary>
        /// Each sound cue is optional. Setting one to null silences it, because every place that
        /// plays it checks HasValue first.
        /// </summary>
        public SfxEnum? TextAdvanceSound = SfxEnum.NPC_SpeechBubble;
        public SfxEnum? CloseSound = SfxEnum.NPC_SpeechBubbleClose;
        public SfxEnum? OpenSound = SfxEnum.NPC_SpeechBubbleExpand;
        /// <summary>
        /// Multiplier applied to the fixed base volumes of 0.4 and 0.25 used by the sound helpers.
        /// </summary>
        public float Volume = 1.0f;
        /// <summary>
        /// Mouse-press edge state for WaitForGameInputOrMouseClick: -1 means released, 0 means
        /// pressed this frame, 1 means held since an earlier frame. It is a field, so it carries
        /// over from one wait to the next.
        /// </summary>
        private int down = -1;
        #region Portraits
        /// <summary>
        /// Created by CreateCharacterPortraits. Either one stays null when its side has no NPC.
        /// </summary>
        protected TextSequencePortrait m_leftPortrait;
        protected TextSequencePortrait m_rightPortrait;
        #endregion

        #region End Animation
        /// <summary>
        /// Scene recorded when CheckStop begins. If the current scene differs from it, the sequence
        /// stops.
        /// </summary>
        private Scene m_sequenceScene;
        /// <summary>
        /// Ellipsis indicator, created only for fullscreen boxes and returned to the pool at the
        /// end of Timeline.
        /// </summary>
        private GameObject m_waitAnimation;
        #endregion

        //Constructor for text sequences
        public TextSequence(ConversationTextEnum _conversation, TextSequenceType _type, TextSequencePriorityType _priorityType)
        {
            m_sequenceType = _type;
            m_priorityType = _priorityType;
            // Only the tree is loaded here. HandleTimeline creates the reader over it later.
            m_dialogueTree = TextManager.GetDialogueTree(_conversation);
            // The tint defaults to on exactly when the sequence is fullscreen.
            m_fullScreenFade = _type == TextSequenceType.Fullscreen;

            // Runs after the fields are set, because it reads the priority type and starts the
            // scene watcher.
            InitTextSequence();
        }

        public TextSequence(ConversationTextEnum _conversation, TextSequenceType _type, TextSequencePriorityType _priorityType, bool _fullScreenFadeActive)
        {
            m_sequenceType = _type;
            m_priorityType = _priorityType;
            m_dialogueTree = TextManager.GetDialogueTree(_conversation);
            // Lets a caller turn the tint off for a fullscreen sequence. Setting it true for a
            // Regular sequence shows nothing, because HandleTimeline and EndTextSequence also
            // require the Fullscreen type.
            m_fullScreenFade = _fullScreenFadeActive;

            InitTextSequence();
        }

        /// <summary>
        /// Polls every 0.1 seconds. The loop has no exit of its own; it ends when StopTextSequence
        /// calls StopAllCoroutines.
        /// </summary>
        private IEnumerator CheckStop()
        {
            // Captured on the coroutine's first step rather than inside the constructor body.
            m_sequenceScene = SceneManager.CurrentScene;

            while (true)
            {
                yield return Coroutine.Wait(0.1f);
                if (SceneManager.CurrentScene != m_sequenceScene)
                {
                    StopTextSequence();
                }
            }
        }

        /// <summary>
        /// Creates the tint on first use; _alpha only matters at that point. It then tweens the
        /// sprite's scale from half to double its integer scale with an overshooting ease, and
        /// polls until the tween has no run time left. For an integer scale of 4, the scale runs
        /// from 2 to 8.
        /// </summary>
        protected virtual IEnumerator FadeIn(float _duration, float _alpha)
        {
            if (m_fadeObject == null)
            {
                m_fadeObject = CreateFadeObject(_alpha);
            }
            var spr = m_fadeObject.GetComponent<Sprite>();

            TweenInstance<float> t = new TweenInstance<float>(spr.IntegerScale, m_fadeObject.CenterOrigin);
            t.Change = m_fadeObjectAlpha;
            t.RunTime = _duration;

            t.From = spr.IntegerScale * 0.5f;
            t.To = spr.IntegerScale * 2.0f;

            // Places the tint at the fixed point (512, 288) before scaling starts.
            m_fadeObject.Position = new Vector2(1024 * 0.5f, 576 * 0.5f);
            spr.Scale = new Vector2(t.From, t.From);

            t.Function = TweenFunction.EaseOutBack;
            t.OnUpdate = delegate { spr.Scale = new Vector2(t.CurrentValue, t.CurrentValue); };

            // The sprite stays invisible until the tween's OnStart sets full alpha, so nothing
            // appears before the tween begins.
            spr.Alpha = 0f;
            t.OnStart = delegate { spr.Alpha = 1f; };

            TweenManager.AddTween(t);

            // Polls instead of waiting a fixed time, so the caller resumes when the tween reports
            // it is finished.
            while (t.RunTimeLeft > 0.0f)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Uses one tween object twice. It is first registered as a ping-pong scale pulse from 1.5
        /// to 1. It is then reconfigured to drive the sprite's alpha from its current value to 0
        /// over twice the duration, and registered again. The coroutine polls until the alpha
        /// reaches zero, then removes the tint.
        /// </summary>
        protected virtual IEnumerator FadeOut(float _duration)
        {
            TweenInstance<float> t = new TweenInstance<float>(m_fadeObject.GetComponent<Sprite>().Scale.X);
            t.RunTime = _duration;
            t.From = 1.5f;
            t.To = 1f;
            t.Function = TweenFunction.EaseInOutQuad;
            t.OnUpdate = delegate { m_fadeObject.GetComponent<Sprite>().Scale = new Vector2(t.CurrentValue, t.CurrentValue); };
            t.SmoothStep = true;
            t.PingPong = true;
            TweenManager.AddTween(t);

            t.RunTime = _duration * 2f;
            t.OnUpdate = delegate { m_fadeObject.GetComponent<Sprite>().Alpha = t.CurrentValue; };
            // The fade runs from the tint's alpha to nothing, so the wait below ends.
            t.From = m_fadeObject.GetComponent<Sprite>().Alpha;
            t.To = 0f;
            t.PingPong = false;

            TweenManager.AddTween(t);

            while (m_fadeObject.GetComponent<Sprite>().Alpha > 0.0f)
            {
                yield return null;
            }
            // The null-conditional call handles a tint that is no longer in any scene.
            // m_fadeObject is not cleared, so a later FadeIn reuses the same object.
            m_fadeObject.Scene?.RemoveGameObject(m_fadeObject);
        }

        /// <summary>
        /// The tint behind a fullscreen message: a square of black at the given opacity, big enough
        /// at its integer scale to cover the screen, drawn in screen space under the message box.
        /// </summary>
        private GameObject CreateFadeObject(float _alpha)
        {
            GameObject fade = new GameObject("fullscreenTint");
            fade.RenderSetting.Type = RenderSettingType.Screen;
            fade.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.FullscreenMessageboxTint);
            Sprite tint = new Sprite(Assets.GetTexture2D(TextureEnum.Misc_WhitePixel));
            tint.Color = new Color(Color.Black, _alpha);
            // Scales the texture so its side equals the longer screen side. A texture 1 pixel wide
            // on a 1280×720 screen gets 1280 / 1 = 1280. Max(1, width) keeps a zero-width texture
            // from dividing by zero.
            tint.Scale = Vector2.One * ((float)System.Math.Max(Screen.Width, Screen.Height) / System.Math.Max(1, tint.Width));
            fade.AddComponent(tint);
            fade.CenterOrigin();
            // Added to whichever scene is current at the moment of creation.
            SceneManager.CurrentScene.AddGameObject(fade);
            return fade;
        }

        /// <summary>
        /// Plays the conversation only when it is allowed, then always cleans up portraits, the
        /// wait indicator, the counter and the event listener, whether or not anything played. An
        /// Active sequence plays only when the shared counter is exactly 1. If two Active sequences
        /// are registered, both skip and go straight to cleanup. A Passive sequence plays only if
        /// its tree has no choices; otherwise it logs the tree name and skips.
        /// </summary>
        protected override IEnumerator Timeline()
        {
            //Check timeline
            if (m_priorityType == TextSequencePriorityType.Active)
            {
                //Don't do anything if there are already active sequences
                if (TextSequence.CurrentActiveSequences == 1)
                {
                    yield return HandleTimeline();
                }
            }
            else if (m_priorityType == TextSequencePriorityType.Passive)
            {
                //Only go if they're not choices involved
                if (!m_dialogueTree.HasChoices())
                {
                    yield return HandleTimeline();
                }
                else
                {
                    Console.WriteLine("Passive Dialogue -" + m_dialogueTree.Name + "- Cannot Have Choices");
                }
            }

            if (m_leftPortrait != null)
            {
                // This cleanup runs even when playback was skipped. Portraits are only created in
                // HandleTimeline, so in that case both fields are still null.
                m_leftPortrait.Destroy(0.5f);
            }

            if (m_rightPortrait != null)
            {
                m_rightPortrait.Destroy(0.5f);
            }

            if (m_waitAnimation != null)
            {
                // Returned through PoolManager because it was created with PoolManager.Create.
                PoolManager.Destroy(m_waitAnimation);
            }

            // Must be set before HandlePriorityType, so that an Active sequence is removed from
            // the counter instead of added again.
            m_complete = true;
            HandlePriorityType(m_priorityType);

            if (m_eventListener != null)
            {
                // Drops the portrait and speaker subscriptions made in InitCharacterPortraits.
                m_eventListener.UnsubscribeFromAll();
            }
        }

        /// <summary>
        /// Fades in (only for a fullscreen sequence with the tint on), spawns the box and then the
        /// portraits, and steps through the reader one node at a time. For each node it sets the
        /// text, plays the open sound on the first node and the advance sound after that, and
        /// decides on auto-advance. It then waits on the box, settles any choice and calls Next.
        /// Portraits come after the box because they aim its tail.
        /// </summary>
        protected virtual IEnumerator HandleTimeline()
        {       
            if (m_fullScreenFade && (m_sequenceType == TextSequenceType.Fullscreen))
            {
                yield return FadeIn(.3f, 0.5f);
            }

            SpawnMessageBox(m_sequenceType, MessageStyle);
            CreateCharacterPortraits();

            m_reader = new DialogueReader(m_dialogueTree);
            // Prepares the reader before the loop's first IsAtEnd check.
            m_reader.EvaluateNext();

            float readTime = 0.0f;
            bool autoAdvance = false;
            bool ignoreInput = false;

            bool firstSound = true;

            while (!m_reader.IsAtEnd)
            {
                string message = m_reader.CurrentDialogue.Text;
                MessageBox.SetMessage(message);
                
                if(firstSound)
                {
                    PlayMessageboxStartSound();
                    firstSound = false;
                }
                else
                {
                    PlayMessageboxChangeSound();
                }

                // The node decides whether to auto-advance and supplies the read time and the
                // ignore-input flag. WaitForMessageBox only uses those two values when
                // auto-advance is true.
                autoAdvance = m_reader.CurrentDialogue.ShouldAutoAdvance(out readTime, out ignoreInput);
                // Passive lines never wait for a press. A node without its own timing gets a fixed
                // 1.1 second hold after typing, and WaitForAutoAdvance ignores presses for passive
                // sequences, so the hold cannot be cut short.
                if (!autoAdvance && m_priorityType == TextSequencePriorityType.Passive)
                {
                    autoAdvance = true;
                    readTime = 1.1f;
                }

                yield return WaitForMessageBox(m_reader, MessageBox, autoAdvance, readTime, ignoreInput);
                // Runs for every node. With no choices it returns at once, after briefly toggling
                // the wait indicator.
                yield return WaitForChoices(m_reader, autoAdvance);

                m_reader.Next();
                yield return null;
            }

            // Reached only when the reader runs out. A scene change goes through StopTextSequence
            // instead, and that path fires no conversation-over event.
            yield return EndTimeline();

        }

        /// <summary>
        /// Closes everything, waits 0.05 seconds, then gives control back and fires the event.
        /// Listeners therefore hear about the end only after the box has closed and the tint has
        /// faded.
        /// </summary>
        protected virtual IEnumerator EndTimeline()
        {
            yield return EndTextSequence();
            yield return Coroutine.Wait(0.05f);
            CompleteConversation(m_reader);
        }

        /// <summary>
        /// Shared by the normal ending and StopTextSequence, so it checks for a box or choice list
        /// that was never created. The close sound depends on m_complete still being false, which
        /// is only true before the flag is set at the bottom.
        /// </summary>
        protected virtual IEnumerator EndTextSequence()
        {
            if (MessageBox != null)
            {
                MessageBox.Close();

                if (!m_complete)
                {
                    // Passing true makes the helper play CloseSound instead of the advance sound.
                    PlayMessageboxChangeSound(true);
                }
            }

            if (m_choiceBoxes != null)
            {
                for (int i = 0; i < m_choiceBoxes.Count; i++)
                {
                    m_choiceBoxes[i].Close();
                }
                m_choiceBoxes.Clear();
            }

            if (m_fullScreenFade && (m_sequenceType == TextSequenceType.Fullscreen))
            {
                yield return FadeOut(0.12f);
            }

            m_complete = true;
        }

        /// <summary>
        /// Shows the ellipsis while it checks the reader for choices. If the node offers any, it
        /// hands off to the text or item handler, which returns once m_currentChoice is set. It
        /// then reports the decision to the reader and closes the boxes. m_currentChoice is reset
        /// afterwards so the next decision's wait loop starts out waiting.
        /// </summary>
        protected virtual IEnumerator WaitForChoices(DialogueReader _reader, bool _autoAdvance)
        {
            StartWaitAnimation();
            m_choices = _reader.TryGetChoices();

            if (m_choices.HasChoices)
            {
                //If it's a textual choice
                if (m_choices.ChoiceType == ChoiceType.Text)
                {
                    yield return HandleTextChoice();
                }
                else
                {
                    // Any choice type other than Text is handled as an item choice.
                    yield return HandleItemChoice();
                }

                Choice choice = m_currentChoice;
                _reader.MakeDecision(choice);

                m_currentChoice = null;
                //Clear the decisions
                if (m_choiceBoxes != null)
                {
                    for (int i = 0; i < m_choiceBoxes.Count; i++)
                    {
                        m_choiceBoxes[i].Close();
                    }
                    m_choiceBoxes.Clear();
                }

            }
            StopWaitAnimation();
        }

        /// <summary>
        /// Spawns one box per choice and highlights the first. Each frame it reads Up, Down,
        /// Confirm and mouse hover into a selection index kept between 0 and Count − 1. With three
        /// choices, pressing Down four times moves 0 → 1 → 2 → 2 → 2. Confirm calls SelectChoice,
        /// which ends the loop, and a footstep sound plays whenever the index changes.
        /// </summary>
        protected virtual IEnumerator HandleTextChoice()
        {
            m_choiceBoxes = this.SpawnChoiceBoxes(this.m_sequenceType, ref m_choices);

            PlayMessageboxChangeSound();
            int selection = 0;
            // Indexing box 0 is valid here because this method only runs when m_choices.HasChoices
            // is true.
            m_choiceBoxes[0].SetHighlighted(true);

            while (m_currentChoice == null)
            {
                int prevSelection = selection;

                if (GameInput.GetInput(GameInput.SpecialInput.DownPressed))
                {
                    selection = Math.Min(m_choices.Choices.Count - 1, selection + 1);
                }

                if (GameInput.GetInput(GameInput.SpecialInput.UpPressed))
                {
                    selection = Math.Max(0, selection - 1);
                }

                if (GameInput.GetInput(GameInput.SpecialInput.ConfirmPressed))
                {
                    SelectChoice(m_choices.Choices[selection]);
                }

                // Hover only changes the selection on frames when the mouse moves, so a resting
                // cursor does not override keyboard moves.
                if (Input.Mouse.PositionDelta != Vector2.Zero)
                {
                    for (int i = 0; i < m_choiceBoxes.Count; i++)
                    {
                        if (m_choiceBoxes[i].ClickListener.MouseHover)
                        {
                            selection = i;
                        }
                    }
                }

                if (selection != prevSelection)
                {
                    Audio.PlaySound(DadMath.Choose(SfxEnum.CHILD_Footstep1, SfxEnum.CHILD_Footstep2, SfxEnum.CHILD_Footstep3), 0.5f);
                }


                // Highlights are only redrawn when no choice was confirmed. This keeps the
                // confirming frame from undoing SelectChoice's clearing of every highlight.
                if (m_currentChoice == null && selection != prevSelection)
                {
                    for (int i = 0; i < m_choiceBoxes.Count; i++)
                    {
                        m_choiceBoxes[i].SetHighlighted(i == selection);
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// Slides the portraits out and fires a request event that carries this sequence, so the
        /// answer can be matched to it. It waits until HandleItemReceived sets m_currentChoice,
        /// then plays a footstep, unsubscribes and slides the portraits back.
        /// </summary>
        protected virtual IEnumerator HandleItemChoice()
        {
            //Create the event listener
            var eventListener = new EventListener(ListenForItem);
            // Subscribes before the request is fired, so an answer raised during FireEvent itself
            // is still received.
            EventExtensions.SubscribeToEvent(eventListener, EventType.HeirloomGiven);

            yield return MovePortraitsOutForItemChoice(0.25f);
            EventManager.FireEvent(new HeirloomRequestEvent(this, HeirloomEnum.Heirloom_Dad_Hand, "Select an item"));

            while (m_currentChoice == null)
            {
                yield return null;
            }

            Audio.PlaySound(DadMath.Choose(SfxEnum.CHILD_Footstep1, SfxEnum.CHILD_Footstep2, SfxEnum.CHILD_Footstep3), 0.5f);
            eventListener.UnsubscribeFromAll();

            yield return MovePortraitsInForItemChoice(0.25f);
        }

        /// <summary>
        /// Calls Move with half the portrait's scaled width, negative for the left portrait and
        /// positive for the right. It waits only half of _duration, so the request fires while the
        /// portraits are still moving. For a 200-pixel-wide portrait and 0.25 seconds, the value
        /// passed is 100 and the wait is 0.125 seconds.
        /// </summary>
        private IEnumerator MovePortraitsOutForItemChoice(float _duration)
        {
            bool doYield = false;
            if (m_leftPortrait != null)
            {
                m_leftPortrait.Move(new Vector2(-m_leftPortrait.Sprite.ScaledWidth * 0.5f, 0), _duration);            
                doYield = true;
            }
            if (m_rightPortrait != null)
            {
                m_rightPortrait.Move(new Vector2(m_rightPortrait.Sprite.ScaledWidth * 0.5f, 0), _duration);
                doYield = true;
            }

            if (doYield)
            {
                yield return Coroutine.Wait(_duration * 0.5f);
            }
        }

        /// <summary>
        /// Mirrors MovePortraitsOutForItemChoice with the signs flipped and the same half-duration
        /// wait.
        /// </summary>
        private IEnumerator MovePortraitsInForItemChoice(float _duration)
        {
            bool doYield = false;
            if (m_leftPortrait != null)
            {
                m_leftPortrait.Move(new Vector2(m_leftPortrait.Sprite.ScaledWidth * 0.5f, 0), _duration);
                doYield = true;
            }
            if (m_rightPortrait != null)
            {
                m_rightPortrait.Move(new Vector2(-m_rightPortrait.Sprite.ScaledWidth * 0.5f, 0), _duration);
                doYield = true;
            }

            if (doYield)
            {
                yield return Coroutine.Wait(_duration * 0.5f);
            }
        }

        /// <summary>
        /// Casts every delivered event to GameEvent and acts on HeirloomGiven only.
        /// </summary>
        protected virtual void ListenForItem(Event _event)
        {
            GameEvent ev = (GameEvent)_event;
            switch (ev.Type)
            { 
                case EventType.HeirloomGiven:
                    HandleItemReceived((HeirloomGivenEvent)ev);
                    break;
            }
        }

        /// <summary>
        /// Ignores answers meant for other sequences. It scans the choices in order. A choice with
        /// no required item is a fallback, and a later fallback replaces an earlier one. The first
        /// choice whose required item matches the given heirloom wins and stops the scan. For
        /// [fallback, needs A, needs B] with heirloom B, picked becomes the fallback and then the B
        /// choice. If no heirloom is given, the last fallback is picked; with no fallback at all,
        /// picked stays null and the wait goes on.
        /// </summary>
        protected virtual void HandleItemReceived(HeirloomGivenEvent _givenEvent)
        {
            if (_givenEvent.RequesterSequence == this)
            {
                Choice picked = null;
                int choiceCount = m_choices.Choices.Count;
                for (int i = 0; i < choiceCount; i++)
                {
                    Choice c = m_choices.Choices[i];

                    if (!c.RequiredItem.HasValue)
                    {
                        picked = c;
                    }
                    else if (_givenEvent.Heirloom != null)
                    {
                        if (c.RequiredItem.Value == _givenEvent.Heirloom.HeirloomType)
                        {
                            picked = c;
                            break;
                        }
                    }
                }

                m_currentChoice = picked;
            }
        }

        /// <summary>
        /// Loops until the box has finished typing and shows its last page. Each round waits for a
        /// press or the auto-advance timer, then either stops or calls the box's Next. Next can
        /// leave the page unchanged, and in that case no sound plays.
        /// </summary>
        protected virtual IEnumerator WaitForMessageBox(DialogueReader _reader, MessageBox _messageBox, bool _autoAdvance, float _autoAdvanceTime, bool _ignoreInput)
        {
            while (true)
            {
                if (!_autoAdvance)
                {
                    yield return WaitForGameInputOrMouseClick(GameInput.SpecialInput.InteractPressed, GameInput.SpecialInput.ConfirmPressed);
                }
                else
                {
                    yield return WaitForAutoAdvance(_messageBox, _autoAdvanceTime, _ignoreInput);
                }

                if (_messageBox.Complete && _messageBox.Page == _messageBox.LastPage)
                {
                    break;
                }
                else
                {
                    int prevPage = _messageBox.Page;
                    _messageBox.Next();

                    if(prevPage != _messageBox.Page)
                    {
                        PlayMessageboxChangeSound();
                    }
                }
            }
        }

        /// <summary>
        /// Works in two phases. While the box is still typing, a press calls Next once and leaves
        /// the typing phase; this only happens for Active sequences and when input is not ignored.
        /// The second phase counts down _autoAdvanceTime, and a press ends the hold early. With
        /// _ignoreInput true, typing is not waited for at all and the whole timer always runs.
        /// </summary>
        private IEnumerator WaitForAutoAdvance(MessageBox _messageBox, float _autoAdvanceTime, bool _ignoreInput)
        {        
            if (!_ignoreInput)
            {
                while (!_messageBox.Complete)
                {
                    if (CheckForGameInputOrMouseClick(GameInput.SpecialInput.InteractPressed) && m_priorityType != TextSequencePriorityType.Passive)
                    {
                        _messageBox.Next();
                        break;
                    }

                    yield return null;
                }
            }

            // Moves to the next frame before the countdown, so the press that just cut typing
            // short is not checked again in the same frame.
            yield return null;

            float timer = _autoAdvanceTime;
            while (timer > 0.0f)
            {
                if (CheckForGameInputOrMouseClick(GameInput.SpecialInput.InteractPressed) && m_priorityType != TextSequencePriorityType.Passive && !_ignoreInput)
                {
                    yield break;
                }
                // A 1.1 second hold at a steady 60 frames per second lasts about 66 frames.
                timer -= Time.DeltaTime;
                yield return null;
            }
        }

        /// <summary>
        /// Gives control back only if this sequence took it, then fires the conversation-over
        /// event.
        /// </summary>
        protected virtual void CompleteConversation(DialogueReader _reader)
        {
            ResetPlayerInput();
            FireConversationOverEvent(_reader);
        }

        protected virtual void FireConversationOverEvent(DialogueReader _reader)
        {
            // Carries the reader's progress, or null when no reader was ever created.
            EventManager.FireEvent(new ConversationOverEvent(EventType.ConversationOverEvent, _reader != null ? _reader.CurrentConversationProgress : null));
        }

        #region Initialization
        /// <summary>
        /// Called from both constructors. It has the subclass choose a message style, starts the
        /// scene watcher, holds the player for Active sequences, and registers the priority.
        /// </summary>
        private void InitTextSequence()
        {
            DetermineMessageStyle();

            //If Active, can't have player input yet
            m_playerHasInput = m_priorityType == TextSequencePriorityType.Active? false : true;
            StartCoroutine("Check Stop", CheckStop());

            //If Active, can't have player input yet
            if (m_priorityType == TextSequencePriorityType.Active)
            {
                // Puts the player into the cutscene-controlled state; Passive sequences leave the
                // player free to move.
                SetPlayerInput(m_playerHasInput);
            }
               
                // m_complete is still false at this point, so an Active sequence adds one to
                // CurrentActiveSequences.
                HandlePriorityType(m_priorityType);
        }

        /// <summary>
        /// Only records which NPCs to show. The portraits are built later in HandleTimeline, so
        /// this has to be called before the sequence plays. Repeated calls replace the stored info
        /// but subscribe to the events only once.
        /// </summary>
        public void InitCharacterPortraits(NPCEnum? _left, NPCEnum? _right, float _targetPortaitSize = 0.2f, bool _fullscreenOnly = true, PortraitSide _startSide = PortraitSide.Right)
        {
            m_portraitInfo = new CharacterPortaitInfo(_left, _right, _targetPortaitSize, _fullscreenOnly, _startSide);

            if (m_eventListener == null)
            {
                m_eventListener = new EventListener(HandleEvent);
                m_eventListener.SubscribeToEvent(EventType.ConversationPortraitEvent);
                m_eventListener.SubscribeToEvent(EventType.ChangeActiveSpeakerEvent);
            }
        }

        /// <summary>
        /// Builds the left and/or right portrait near the bottom corners, inset by 10% of the
        /// screen width. On a 1280×720 screen the left one starts at (128, 720) and the right at
        /// (1152, 720). The right portrait copies the left one's scale. The first speaker is
        /// StartSide, or the only portrait when just one exists, and the box's tail is pointed at
        /// them.
        /// </summary>
        private void CreateCharacterPortraits()
        {
            if (m_portraitInfo.HasValue)
            {
                var info = m_portraitInfo.Value;

                // Skips portraits only for a fullscreen-only setup on a Regular sequence.
                if ((info.FullScreenOnly && (m_sequenceType == TextSequenceType.Fullscreen)) || (!info.FullScreenOnly))
                {
                    Rectangle cameraViewport = new Rectangle(0, 0, Screen.Width, Screen.Height);
                    float offsetX = Screen.Width * 0.1f;
                    float offsetY = Screen.Height * 0.0f;

                    Vector2 startPos = new Vector2(cameraViewport.Left + offsetX, cameraViewport.Bottom - offsetY);
                    if (info.Left.HasValue)
                    {
                        m_leftPortrait = PoolManager.Create<TextSequencePortrait>(Vector2.Zero);
                        m_leftPortrait.Init(info.Left.Value, startPos, info.PortraitWidth);
                        m_leftPortrait.RenderSetting.Type = RenderSettingType.Persistent;
                        m_leftPortrait.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.FullscreenPortraits);
                    }

                    startPos = new Vector2(cameraViewport.Right - offsetX, cameraViewport.Bottom - offsetY);
                    if (info.Right.HasValue)
                    {
                        m_rightPortrait = PoolManager.Create<TextSequencePortrait>(Vector2.Zero);
                        m_rightPortrait.Init(info.Right.Value, startPos, info.PortraitWidth, false);
                        m_rightPortrait.RenderSetting.Type = RenderSettingType.Persistent;
                        m_rightPortrait.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.FullscreenPortraits);

                        if (m_leftPortrait != null)
                        {
                            m_rightPortrait.Sprite.Scale = m_leftPortrait.Sprite.Scale;
                        }
                    }

                    if (m_leftPortrait != null)
                    {
                        m_leftPortrait.IsTalking = (info.StartSide == PortraitSide.Left || m_rightPortrait == null);
                        // Relies on MessageBox already existing; HandleTimeline spawns it just
                        // before calling this.
                        if (MessageBox.MessageBoxTail != null && m_leftPortrait.IsTalking)
                        {
                            MessageBox.MessageBoxTail.Target = m_leftPortrait;
                        }
                    }

                    if (m_rightPortrait != null)
                    {
                        m_rightPortrait.IsTalking = (info.StartSide == PortraitSide.Right || m_leftPortrait == null);
                        if (MessageBox.MessageBoxTail != null && m_rightPortrait.IsTalking)
                        {
                            MessageBox.MessageBoxTail.Target = m_rightPortrait;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Portrait setup stored until the timeline runs. PortraitWidth holds the target size that
        /// is passed on to TextSequencePortrait.Init.
        /// </summary>
        protected struct CharacterPortaitInfo
        {
            public NPCEnum? Left;
            public NPCEnum? Right;
            public float PortraitWidth;
            public bool FullScreenOnly;
            public PortraitSide StartSide;

            public CharacterPortaitInfo(NPCEnum? _left, NPCEnum? _right, float _targetPortaitSize, bool _fullscreenOnly, PortraitSide _startSide = PortraitSide.Right)
            {
                this.Left = _left;
                this.Right = _right;
                this.PortraitWidth = _targetPortaitSize;
                this.FullScreenOnly = _fullscreenOnly;
                this.StartSide = _startSide;
            }
        }
        #endregion

        #region Visual Setup
        /// <summary>The message box the latest sequence spawned.</summary>
        public static MessageBox CurrentTargetTextBox { get; private set; }

        /// <summary>
        /// Builds the box for the given type, publishes it, anchors it to the target, and adds a
        /// tail if requested. scale starts at 1, the fullscreen builder raises it to 2, and that
        /// value is passed to the tail. A type other than Regular or Fullscreen builds nothing and
        /// leaves MessageBox as it was.
        /// </summary>
        public void SpawnMessageBox(TextSequenceType _type, MessageStyle _messageStyle)
        {
            float scale = 1f;
            switch (_type)
            {
                case TextSequenceType.Regular:
                    CreateRegularMessageBox(_messageStyle, ref scale);
                    break;
                case TextSequenceType.Fullscreen:
                    CreateFullscreenMessageBox(_messageStyle, ref scale);
                    break;
            }

            // Static, so the next sequence that spawns a box replaces this reference.
            CurrentTargetTextBox = MessageBox;
            MessageBox.AnchorObject = m_target;
            MessageBox.AnchorOffset = m_targetOffset;
            
            if (this.HasMessageBoxTail)
            {
                MessageBox.AddMessageBoxTail(m_target, scale);
            }
        }

        /// <summary>
        /// Positions the box at the centre of the camera viewport, or at the target position plus
        /// offset when a target is set. The box is 300×60, types fast, and renders in camera space
        /// on the passive layer. _scale stays at 1.
        /// </summary>
        protected virtual void CreateRegularMessageBox(MessageStyle _messageStyle, ref float _scale)
        {
            Rectangle cameraViewport = SceneManager.CurrentScene.MainCamera.Viewport;
            Vector2 messageBoxTargetPos = cameraViewport.Center.ToVector2();

            if (m_target != null)
            {
                messageBoxTargetPos = m_target.Position + m_targetOffset;
            }

            MessageBox = Messages.Create(_messageStyle, "", messageBoxTargetPos, new Vector2(300, 60), 15, MessageAlignment.BottomCenter, FontEnum.Default, false);
            MessageBox.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.PassiveMessagebox);
            MessageBox.RenderSetting.Type = RenderSettingType.Camera;
            MessageBox.SetTypeSpeed(MessageSpeed.Fast);
        }

        /// <summary>
        /// Sizes the box from the screen. On 1280×720 it is 864 × (252 − 58) = 864×194, placed at x
        /// 640 and y 270, and that size is also fixed as its minimum. It also creates the hidden
        /// ellipsis indicator past the lower-right corner of the box, with a looping four-frame
        /// "active" animation and a single-frame "idle" animation.
        /// </summary>
        protected virtual void CreateFullscreenMessageBox(MessageStyle _messageStyle, ref float _scale)
        {
            Vector2 messageSize = new Vector2(Screen.Width * 0.675f, Screen.Height * 0.35f - 58);
            MessageBox = Messages.Create(_messageStyle, "", new Vector2(Screen.Width * 0.5f, Screen.Height * 0.375f), messageSize, 20, MessageAlignment.BottomCenter, FontEnum.Default_Bold, false);
            MessageBox.SetMinimumSize(messageSize);

            MessageBox.SetTypeSpeed(MessageSpeed.Fast);
            MessageBox.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.FullscreenMessagebox); ;
            MessageBox.RenderSetting.Type = RenderSettingType.Persistent;
            _scale = 2f;

            m_waitAnimation = PoolManager.Create<GameObject>(new Vector2(MessageBox.TargetMessageRect.Right + 160, MessageBox.TargetMessageRect.Bottom + 8));
            m_waitAnimation.Visible = false;
            m_waitAnimation.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.FullscreenMessagebox);
            m_waitAnimation.RenderSetting.Type = RenderSettingType.Persistent;
            AnimatedSprite spr = new AnimatedSprite(Assets.GetTexture2D(TextureEnum.Dialogue_Ellipses), 52, 12);
            spr.AddAnimation("active", new int[] { 0, 1, 2, 3, }, 3f, true);
            spr.AddAnimation("idle", new int[] { 0 });
            m_waitAnimation.AddComponent(spr);
        }

        /// <summary>
        /// Creates one ChoiceBox per choice, each anchored to the one before it so they form a
        /// column. Regular choices stack upward from the message box (multiplier −1), using small
        /// boxes and gaps. Fullscreen choices stack downward (multiplier +1), starting with no
        /// anchor. Every box takes the message box's render setting and layer. The list keeps
        /// choice order, which matches the indices HandleTextChoice uses.
        /// </summary>
        protected virtual List<ChoiceBox> SpawnChoiceBoxes(TextSequenceType _sequenceType, ref ChoiceList _choiceList)
        {
            Vector2 size = _sequenceType == TextSequenceType.Regular ? new Vector2(200, 40) : new Vector2(400, 80);
            MessageAlignment alignment = _sequenceType == TextSequenceType.Regular ? MessageAlignment.CenterLeft : MessageAlignment.Center;
            FontEnum font = _sequenceType == TextSequenceType.Regular ? FontEnum.Default : FontEnum.Default_Bold;
            MessageBox prevMessage = _sequenceType == TextSequenceType.Regular ? this.MessageBox : null;
            RenderSettingType renderType = this.MessageBox.RenderSetting.Type;
            int renderLayer = this.MessageBox.RenderLayer;
            int multiplier = _sequenceType == TextSequenceType.Regular ? -1 : 1;
            int choiceYDelta = _sequenceType == TextSequenceType.Regular ? 5 : 15;
            int messageGap = _sequenceType == TextSequenceType.Regular ? 2 : 8;

            List<ChoiceBox> choiceMessages = new List<ChoiceBox>(_choiceList.Choices.Count);
            // Midpoint between the box's bottom and the bottom of the screen. With the box bottom
            // at 400 on a 720-high screen, this gives 720 − 160 = 560.
            float startingYChoice = Screen.Height - ((Screen.Height - this.MessageBox.TargetMessageRect.Bottom) * 0.5f);
            float totalChoiceHeight = 0;

            for (int i = 0; i < _choiceList.Choices.Count; i++)
            {
                ChoiceBox message = Messages.CreateChoice(_choiceList.Choices[i].ChoiceText, _choiceList.Choices[i], this, new Vector2(Screen.Width * 0.5f, startingYChoice), size, choiceYDelta, alignment, font, false);
                message.AnchorObject = prevMessage;

                Vector2 yOffset = Vector2.Zero;
                if (prevMessage != null)
                {
                    if (_sequenceType == TextSequenceType.Regular)
                    {
                        if (i == 0)
                        {
                            // The first Regular choice is offset from the message box by half its
                            // own height. A 40-high box gives −20, and the gap brings it to −22.
                            yOffset = new Vector2(0f, (message.TargetMessageRect.Height * 0.5f) * multiplier);
                        }
                        else
                        {
                            // Later Regular boxes sit half of each neighbour's height apart,
                            // centre to centre. Two 40-high boxes give −40, or −42 with the gap.
                            yOffset = new Vector2(0f, (prevMessage.TargetMessageRect.Height + message.TargetMessageRect.Height) * 0.5f * multiplier);
                        }
                    }
                    else if (_sequenceType == TextSequenceType.Fullscreen)
                    {
                        // Fullscreen boxes are offset by the full height of the box before them.
                        yOffset = new Vector2(0, prevMessage.TargetMessageRect.Height * multiplier);
                    }
                }

                yOffset.Y += messageGap * multiplier;
                message.AnchorOffset = yOffset;
                message.RenderLayer = renderLayer;
                message.RenderSetting.Type = renderType;
                prevMessage = message;
                choiceMessages.Add(message);
                // Summed only to centre the fullscreen column below.
                totalChoiceHeight += message.TargetMessageRect.Height + messageGap;
            }

            // Moves only the first box, by half the column height minus half its own height; the
            // others are chained to it by their anchors. Three 80-high boxes with a gap of 8 total
            // 264, so the first box moves up by 132 − 40 = 92.
            if (_sequenceType == TextSequenceType.Fullscreen)
            {
                Vector2 basePosition = choiceMessages[0].Position;
                basePosition.Y -= ((totalChoiceHeight * 0.5f) - (choiceMessages[0].TargetMessageRect.Height * 0.5f)) * multiplier;

                choiceMessages[0].Position = basePosition;
            }

            return choiceMessages;
        }

        /// <summary>
        /// Works before or after the box exists. A live box is updated at once, with its tail
        /// re-added at scale 1, and the target is always stored for SpawnMessageBox.
        /// </summary>
        public void SetTarget(GameObject _target, Vector2 _offset)
        {
            if (MessageBox != null)
            {
                MessageBox.AnchorObject = _target;
                MessageBox.AnchorOffset = _offset;

                if (HasMessageBoxTail)
                {
                    MessageBox.AddMessageBoxTail(_target, 1f);
                }
            }
            m_target = _target;
            m_targetOffset = _offset;
        }
        #endregion

        /// <summary>
        /// Called from the base constructor through InitTextSequence, so an override runs before
        /// the derived constructor's body.
        /// </summary>
        protected abstract void DetermineMessageStyle();

        #region Player Input
        /// <summary>
        /// Records the flag and, if the level has a player, switches the player to the
        /// cutscene-controlled state or back to Idle. Giving control back always goes to Idle,
        /// whatever state the player was in before.
        /// </summary>
        public void SetPlayerInput(bool _hasInput)
        {
            m_playerHasInput = _hasInput;
            var player = LevelScene.GetPlayer();
            if (player != null)
            {
                if (!_hasInput)
                {
                    player.GoToState(src.player.PlayerStateName.CutsceneControlled);
                }
                else
                {
                    player.GoToState(src.player.PlayerStateName.Idle);
                }
            }
        }

        /// <summary>
        /// Only acts if input was taken, so a Passive sequence never forces the player into Idle.
        /// </summary>
        protected void ResetPlayerInput()
        {
            if (!m_playerHasInput)
            {
                SetPlayerInput(true);
            }
        }
        #endregion

        #region Priority
        /// <summary>
        /// Stores the type and applies its effect on the counter. That effect depends on the value
        /// of m_complete when the call is made.
        /// </summary>
        public void HandlePriorityType(TextSequencePriorityType _type)
        {
            m_priorityType = _type;

            switch (m_priorityType)
            {
                case TextSequencePriorityType.Active:
                    HandleActivePriority();
                    break;
                case TextSequencePriorityType.Passive:
                    HandlePassivePriority();
                    break;
            }
        }

        /// <summary>
        /// Both registers and releases: before completion it adds one, and after completion it
        /// removes one without going below zero.
        /// </summary>
        private void HandleActivePriority()
        {
            if (m_complete)
            {
                CurrentActiveSequences = Math.Max(0, CurrentActiveSequences - 1);
            }
            else
            {
                CurrentActiveSequences++;
            }
        }

        /// <summary>
        /// Passive sequences take no share of the counter.
        /// </summary>
        private void HandlePassivePriority()
        {
        }
        #endregion

        /// <summary>
        /// Clears every highlight, then sets m_currentChoice, which ends the wait in
        /// HandleTextChoice at its next check.
        /// </summary>
        public void SelectChoice(Choice _choice)
        {
            for (int i = 0; i < m_choiceBoxes.Count; i++)
            {
                m_choiceBoxes[i].SetHighlighted(false);
            }
            m_currentChoice = _choice;
        }

        /// <summary>
        /// Halts every coroutine on this sequence, including Timeline and the scene watcher. It
        /// then drops the event subscriptions and runs EndTextSequence to close the box and choices
        /// and fade out.
        /// </summary>
        public void StopTextSequence()
        {
            StopAllCoroutines();
            if (m_eventListener != null)
            {
                m_eventListener.UnsubscribeFromAll();
            }
            StartCoroutine("EndTextSequence", EndTextSequence());

            //Reduce amount of concurrent sequences
            if (m_priorityType == TextSequencePriorityType.Active)
            {
                // Released here because Timeline's cleanup, which would normally release it, no
                // longer runs. The floor keeps the counter at zero or above.
                CurrentActiveSequences = Math.Max(0, CurrentActiveSequences - 1);
            }
        }

        /// <summary>
        /// A left mouse click counts as the requested input.
        /// </summary>
        protected bool CheckForGameInputOrMouseClick(GameInput.SpecialInput _input)
        {
            return GameInput.GetInput(_input) || Input.Mouse.LeftClicked;
        }

        /// <summary>
        /// Active fullscreen boxes always play the open sound at 0.4 × Volume. Other boxes play it
        /// at 0.25 × Volume, and only when the box position lies inside the camera viewport, so
        /// boxes off screen stay silent.
        /// </summary>
        protected void PlayMessageboxStartSound(bool _close = false)
        {
            if (OpenSound.HasValue)
            {
                if (m_priorityType == TextSequencePriorityType.Active && m_sequenceType == TextSequenceType.Fullscreen)
                {
                    Audio.PlaySound(OpenSound.Value, 0.4f * Volume);
                }
                else
                {
                    Point pos = this.MessageBox.Position.ToPoint();
                    if (SceneManager.CurrentScene.MainCamera.Viewport.Contains(pos))
                    {
                        Audio.PlaySound(OpenSound.Value, 0.25f * Volume);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same gating as the start sound, but plays CloseSound when _close is true and
        /// TextAdvanceSound otherwise, both at 0.4 × Volume.
        /// </summary>
        protected void PlayMessageboxChangeSound(bool _close = false)
        {
            if (m_priorityType == TextSequencePriorityType.Active && m_sequenceType == TextSequenceType.Fullscreen)
            {
                if (!_close)
                {
                    if(TextAdvanceSound.HasValue)
                        Audio.PlaySound(TextAdvanceSound.Value, 0.4f * Volume);
                }
                else
                {
                    if (CloseSound.HasValue)
                        Audio.PlaySound(CloseSound.Value, 0.4f * Volume);
                }
            }
            else
            {
                Point pos = this.MessageBox.Position.ToPoint();
                if (SceneManager.CurrentScene.MainCamera.Viewport.Contains(pos))
                {
                    if (!_close)
                    {
                        if (TextAdvanceSound.HasValue)
                            Audio.PlaySound(TextAdvanceSound.Value, 0.4f * Volume);
                    }
                    else
                    {
                        if (CloseSound.HasValue)
                            Audio.PlaySound(CloseSound.Value, 0.4f * Volume);
                    }
                }
            }
        }

        /// <summary>
        /// Waits for any of the given inputs, a left click, or a new mouse press, and shows the
        /// ellipsis once the box has finished typing. down turns a held button into one event.
        /// Released sets -1, the first frame down sets 0, which counts as input, and the next call
        /// moves it to 1. Holding the button therefore advances only once until it is released.
        /// </summary>
        private IEnumerator WaitForGameInputOrMouseClick(params GameInput.SpecialInput[] _input)
        {
            bool started = false;
            while (true)
            {
                if (down == 0)
                {
                    down = 1;
                }

                if (Input.Mouse.LeftDown && down == -1)
                {
                    down = 0;
                }

                if (!Input.Mouse.LeftDown)
                {
                    down = -1;
                }

                if (MessageBox.Complete && !started)
                {
                    StartWaitAnimation();
                    started = true;
                }

                if (GameInput.GetInput(_input) || Input.Mouse.LeftClicked || down == 0)
                {
                    break;
                }
                yield return null;
            }
            // Hides the ellipsis again before the box advances.
            StopWaitAnimation();
        }

        /// <summary>
        /// Flips both portraits' talking flags, then points the tail at the side now talking and
        /// moves the ellipsis to that side. It reads both portraits, the tail and the indicator
        /// without checking for null.
        /// </summary>
        public void SwapActiveSpeaker()
        {
            m_rightPortrait.IsTalking = !m_rightPortrait.IsTalking;
            m_leftPortrait.IsTalking = !m_leftPortrait.IsTalking;
            if (m_rightPortrait.IsTalking)
            {
                MessageBox.MessageBoxTail.Target = m_rightPortrait;
                m_waitAnimation.Position = new Vector2(582, 176);
            }
            else
            {
                MessageBox.MessageBoxTail.Target = m_leftPortrait;
                m_waitAnimation.Position = new Vector2(154, 176);
            }
        }

        /// <summary>
        /// Makes the named side the speaker and the other side silent, checking each portrait for
        /// null. The tail and ellipsis go to the right portrait if it is talking, otherwise to the
        /// left one if it exists. Asking for Right with no right portrait makes the left portrait
        /// silent, yet it still receives the tail.
        /// </summary>
        public void ChangeActiveSpeaker(PortraitSide _side)
        {
            bool left = _side == PortraitSide.Left;
            if (m_rightPortrait != null)
            {
                m_rightPortrait.IsTalking = !left;
            }
            if (m_leftPortrait != null)
            {
                m_leftPortrait.IsTalking = left;
            }

            if (m_rightPortrait != null && m_rightPortrait.IsTalking)
            {
                MessageBox.MessageBoxTail.Target = m_rightPortrait;
                m_waitAnimation.Position = new Vector2(582, 176);
            }
            else if(m_leftPortrait != null)
            {
                MessageBox.MessageBoxTail.Target = m_leftPortrait;
                m_waitAnimation.Position = new Vector2(154, 176);
            }
        }

        /// <summary>
        /// The null check covers Regular sequences, which never create the indicator.
        /// </summary>
        private void StartWaitAnimation()
        {
            if (m_waitAnimation != null)
            {
                m_waitAnimation.Visible = true;
                m_waitAnimation.GetComponent<AnimatedSprite>().PlayAnimation("active");
            }
        }

        private void StopWaitAnimation()
        {
            if (m_waitAnimation != null)
            {
                m_waitAnimation.Visible = false;
                m_waitAnimation.GetComponent<AnimatedSprite>().PlayAnimation("idle");
            }
        }

        /// <summary>
        /// Callback for the subscriptions made in InitCharacterPortraits; every event it receives
        /// is cast to GameEvent.
        /// </summary>
        private void HandleEvent(Event _event)
        {
            HandleGameEvent((GameEvent)_event);
        }

        protected virtual void HandleGameEvent(GameEvent _event)
        {
            switch (_event.Type)
            { 
                case EventType.ConversationPortraitEvent:
                    HandlePortraitEvent((ConversationPortraitEvent)_event);
                    break;
                case EventType.ChangeActiveSpeakerEvent:
                    HandleChangeActiveSpeakerEvent((ChangeActiveSpeakerEvent)_event);
                    break;
            }
        }

        /// <summary>
        /// Only Shake is handled. Its coroutine name includes the side, so a left shake and a right
        /// shake are started under different names.
        /// </summary>
        protected virtual void HandlePortraitEvent(ConversationPortraitEvent _event)
        {
            TextSequencePortrait target = _event.Side == PortraitSide.Left ? m_leftPortrait : m_rightPortrait;
            PortraitEffect effect = _event.Effect;

            switch (effect)
            {
                case PortraitEffect.Shake:
                    StartCoroutine("Shake" + _event.Side.ToString(), _event.Shake(target, new Vector2(5,5), 0.5f));
                    break;
            }
        }

        /// <summary>
        /// An event with no side swaps the speakers; an event with a side makes that side the
        /// speaker.
        /// </summary>
        protected virtual void HandleChangeActiveSpeakerEvent(ChangeActiveSpeakerEvent _event)
        {
            if (!_event.Side.HasValue)
            {
                SwapActiveSpeaker();
            }
            else
            {
                ChangeActiveSpeaker(_event.Side.Value);
            }
        }
    }
}
