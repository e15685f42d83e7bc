/*
 * Runs the full-screen sequence shown when the child levels up. The game pauses, a white wash
 * fades in, the child's picture appears between two corner pieces, and then the rewards for the
 * new level play in turn. A ChildLevelUp event restarts a timer whose end calls TryLevelUp; if the
 * menu cannot open yet, a later ChildLevelUpEnabled event opens it instead. Opening starts
 * ChildLevelUpSequence, which levels the child and then yields the transform, skill-tree and
 * behavior steps that the level's reward bits pick. Confirming an ability, or finishing the
 * behavior step, calls StartClose, and reaching Closed brings back the HUD and the game's child
 * and fires ChildLevelUpComplete.
 */
using System;
using Dad;
using Dad.components;
using System.Collections.Generic;
using DadQuest.src.player.child;
using DadQuest.src.events;
using Dad.tween;
using Microsoft.Xna.Framework;
using DadQuest.Data;

namespace DadQuest.src.hud
{
    public class ChildLevelUpMenu : HudMenu
    {
        private enum LevelUpMenuState
        {
            Opening,
            ChildEvolving,
            AbilityMenuOpening,
            AbilityMenuSelecting,
            AbilityConfirmed
        }
        private Timer m_closeTimer;
        private BoxObject m_fadeBox;
        private ImageObject m_child;
        private PlayerChild m_playerChild;
        /// <summary>
        /// True from the start of the evolution until the child image has slid back into place;
        /// ChildTransform waits on it before it returns.
        /// </summary>
        private bool m_transforming;
        private float m_closeTime;
        /// <summary>
        /// Set when a level-up came due while the menu could not open. ChildLevelUpEnabled opens
        /// the menu only while this is set, and Opening clears it.
        /// </summary>
        private bool m_readyToLevel;
        private Timer m_startOpenTimer;

        /// <summary>
        /// Created by OpenSkillTree and added to the scene on its own rather than as a menu
        /// element, so it has to be removed separately.
        /// </summary>
        private ChildAbilityDiagram m_abilityDiagram;
        /// <summary>
        /// Built by OpenSkillTree after the diagram has played; its NodeConfirmed event leads to
        /// AbilityConfirmed.
        /// </summary>
        private ChildAbilityTree m_abilityTree;

        private ImageObject m_title;
        private ImageObject m_upperLeft;
        private ImageObject m_bottomRight;

        /// <summary>
        /// Covers the screen: a white wash, the child's picture in the middle, the title, and the
        /// two corner pieces, all riding with the menu, which rises from below while it opens. The
        /// level-up opens a second after the child levels up (TryLevelUp), or once it may.
        /// </summary>
        public ChildLevelUpMenu() : base("childLevelUpMenu")
        {
            m_closeTime = 0.5f;

            // Starts fully transparent; Update eases its alpha up while the menu opens and down
            // while it closes.
            m_fadeBox = new BoxObject(Screen.Dimensions.ToPoint(), new Color(Color.White, 0));
            m_menuElements.Add(m_fadeBox, Vector2.Zero);

            // Drawn centred at four times size, and hidden until the open animation shows it in
            // place of the game's child.
            m_child = new ImageObject(Vector2.Zero, ChildStats.Child.GetTexture());
            m_child.GetComponent<Sprite>().CenterOrigin();
            m_child.TransformScale = 4;
            m_child.Visible = false;
            m_menuElements.Add(m_child, Dimensions / 2);

            m_title = new ImageObject(Vector2.Zero, Assets.GetTexture2D(TextureEnum.AbilityScreen_Title));
            m_menuElements.Add(m_title, new Vector2((Dimensions.X - m_title.Size.X) / 2, 24));
            m_upperLeft = new ImageObject(Vector2.Zero, Assets.GetTexture2D(TextureEnum.AbilityScreen_UpperLeft));
            m_menuElements.Add(m_upperLeft, Vector2.Zero);
            m_bottomRight = new ImageObject(Vector2.Zero, Assets.GetTexture2D(TextureEnum.AbilityScreen_BottomRight));
            m_menuElements.Add(m_bottomRight, Dimensions - m_bottomRight.Size.ToVector2());

            // HandleEvent restarts this timer on each ChildLevelUp, so the open waits a second
            // after the latest level-up event.
            m_startOpenTimer = new Timer(1f, false, TryLevelUp);
            AddComponent(m_startOpenTimer);

            // ChildLevelUpEnabled matters only in HandleEvent, where it opens a level-up that
            // TryLevelUp had to hold back.
            SubscribeToEvent(EventType.ChildLevelUp);
            SubscribeToEvent(EventType.ChildLevelUpEnabled);

            // Waits a screen height below the view and rises to the top-left corner when opened.
            Position = new Vector2(0, Screen.Height);
            SetOpenPosition(Vector2.Zero);
        }

        /// <summary>The menu covers the whole screen.</summary>
        private Vector2 Dimensions
        {
            get { return Screen.Dimensions; }
        }

        #region Child Evolution

        /// <summary>
        /// Plays the evolution. It cycles the child's sprites, stores the new transform level,
        /// slides the picture up and back down while the title and corners move, and ends only once
        /// every part has finished.
        /// </summary>
        public System.Collections.IEnumerator ChildTransform(int _transformLevel)
        {
            m_transforming = true;
            Sound sound = Audio.PlaySound(SfxEnum.MISC_NextStage, 0.4f);
            // Frames 1 to 4 at 0.15 s each, so the flicker lasts 0.6 s while the next-stage sound
            // plays.
            for (int i = 1; i < 5; i++)
            {
                m_playerChild.SetSprite(i);
                yield return new WaitForSeconds(0.15f);
            }
            Audio.StopSound(sound);
            Audio.PlaySound(SfxEnum.MISC_Evolved, 0.4f);

            ChildStats.Child.TransformLevel = _transformLevel;

            Vector2 imageStart = m_child.Position;
            // Raises the picture by half of each sprite's height, times the four-fold display
            // scale. With two 32-pixel-tall sprites that is (16 + 16) × 4 = 128 pixels up.
            Vector2 imageEnd = m_child.Position + new Vector2(0, (-m_playerChild.SrcRect.Height / 2f - m_child.SourceRect.Height / 2) * 4f);
            Vector2 textStart = m_title.Position;
            // The title rises by the full child sprite height at the same scale, for example 32 ×
            // 4 = 128 pixels.
            Vector2 textEnd = new Vector2(m_title.Position.X, m_title.Position.Y - m_playerChild.SrcRect.Height * 4f);

            float moveTime = 0.4f;
            TweenInstance<Vector2> imageOut = new TweenInstance<Vector2>(imageStart, imageEnd, moveTime);
            TweenInstance<Vector2> textOut = new TweenInstance<Vector2>(textStart, textEnd, moveTime);
            TweenInstance<Vector2> imageIn = new TweenInstance<Vector2>(imageEnd, imageStart, moveTime);
            TweenInstance<Vector2> textIn = new TweenInstance<Vector2>(textEnd, textStart, moveTime);
            // Color.White.A is 255, so this takes the wash from clear to opaque in 0.1 s.
            TweenInstance<float> fadeIn = new TweenInstance<float>(0, Color.White.A, 0.1f);

            // At the top of the slide, the menu's picture gives way to the game's child, drawn
            // with the second transform image at the menu's scale, and the return slide starts
            // from there.
            imageOut.OnEnd += delegate
            {
                m_playerChild.SetSprite(PlayerChild.ChildImage.Transform2);
                m_playerChild.TransformScale = m_child.TransformScale;
                m_child.Visible = false;
                m_playerChild.Visible = true;
                Tween.StartVector2(imageIn, m_child.Position);
            };
            // Clearing the flag here is what lets the wait loop at the end finish.
            imageIn.OnEnd += delegate
            {
                m_transforming = false;
                Audio.PlaySound(SfxEnum.MISC_WhatDoesItDo, 0.4f);
            };

            m_child.Visible = true;
            Tween.StartVector2(imageOut, m_child.Position);

            // The wash restarts from clear before fadeIn reads its alpha as the starting value.
            m_fadeBox.Color.A = 0;
            TweenInstance<Vector2> titleIn = new TweenInstance<Vector2>(Position + new Vector2(Dimensions.X / 2 - TextSequence.CurrentTargetTextBox.Size.X / 2, -TextSequence.CurrentTargetTextBox.Size.Y + 40),
                textStart, 0.2f, null, Lerp.Vector2);
            TweenInstance<Vector2> upperLeftIn = new TweenInstance<Vector2>(Position, -m_upperLeft.Size.ToVector2() / 2f);
            TweenInstance<Vector2> bottomRightIn = new TweenInstance<Vector2>(Position + Dimensions, Dimensions / 2f);
            // When the title's first move ends, the title and both corner pieces are sent toward
            // positions taken from the current text box and the title.
            titleIn.OnEnd += delegate
            {
                Tween.StartVector2(titleIn, Position + new Vector2(Dimensions.X / 2 - TextSequence.CurrentTargetTextBox.Size.X / 2, TextSequence.CurrentTargetTextBox.Position.Y),
                TextSequence.CurrentTargetTextBox.Position + new Vector2(-m_title.Size.X / 2, -40f), moveTime, null, Lerp.Vector2);
                Tween.StartVector2(upperLeftIn, Position, m_title.Position + new Vector2(-m_title.Size.X / 2, -40f));
                Tween.StartVector2(bottomRightIn, Position + Dimensions, m_title.Position + new Vector2(m_title.Size.X / 2f, 40f));
            };

            // Once the wash is opaque, the title text heads back to its start, and the title and
            // corners start moving again.
            fadeIn.OnEnd += delegate
            {
                Tween.StartVector2(textIn, textStart);
                Tween.StartVector2(titleIn, new Vector2(TextSequence.CurrentTargetTextBox.Position.X, Position.Y - m_title.Size.ToVector2().Y));
                Tween.StartVector2(upperLeftIn, Position + new Vector2(-m_upperLeft.Size.X, -m_upperLeft.Size.Y));
                Tween.StartVector2(bottomRightIn, Position + new Vector2(Dimensions.X, Dimensions.Y));
            };
            Tween.StartFloat(fadeIn, m_fadeBox.Color.A);
            Tween.StartVector2(textOut, textStart);

            // One flag per tween, each cleared from that tween's OnEnd, so a single loop can wait
            // on all of them together.
            bool titleTweening = true;
            bool upperLeftTweening = true;
            bool bottomRightTweening = true;
            titleIn.OnEnd += delegate { titleTweening = false; };
            upperLeftIn.OnEnd += delegate { upperLeftTweening = false; };
            bottomRightIn.OnEnd += delegate { bottomRightTweening = false; };

            // Keeps the sequence from going on to the ability step until the evolution and the
            // title and corner tweens have each reported an end.
            while (m_transforming || titleTweening || upperLeftTweening || bottomRightTweening)
                yield return null;
            yield break;
        }

        #endregion

        #region Ability Tree
        
        /// <summary>
        /// Records the confirmed node's ability on the child and stops listening, so a second
        /// confirm cannot add it again. It then starts the tree's closing and the menu's closing
        /// side by side.
        /// </summary>
        private void AbilityConfirmed(ChildAbilityTreeNode _node)
        {
            Audio.PlaySound(SfxEnum.UI_ConfirmBig, 0.4f);
            ChildStats.Child.AddAbility(_node.Ability.ID);
            Debug.Log("Added ability " + _node.Ability.ID);
            m_abilityTree.NodeConfirmed -= AbilityConfirmed;
            StartCoroutine("closeTree", CloseSkillTree());
            StartClose();
        }

        /// <summary>
        /// The diagram was added to the scene on its own, so it is taken out when the menu is
        /// removed.
        /// </summary>
        public override void Removed()
        {
            base.Removed();
            Scene.RemoveGameObject(m_abilityDiagram);
        }

        protected override void HandleEvent(GameEvent _gameEvent)
        {
            base.HandleEvent(_gameEvent);
            switch (_gameEvent.Type)
            {
                // Each level-up restarts the one-second delay before TryLevelUp runs.
                case EventType.ChildLevelUp:
                    m_startOpenTimer.ResetTime();
                    break;

                case EventType.ChildLevelUpEnabled:
                    // Opens only if an earlier TryLevelUp was held back; otherwise the event does
                    // nothing.
                    if (m_readyToLevel)
                    {
                        GoToState(MenuState.Opening);
                        Debug.Log("child level menu open");
                    }
                    break;

                default: break;
            }
        }

        /// <summary>
        /// Opens at once when CheckCanOpen allows it; otherwise it marks the level-up as pending
        /// for the next ChildLevelUpEnabled event.
        /// </summary>
        public void TryLevelUp()
        {
            if (CheckCanOpen())
            {
                GoToState(MenuState.Opening);
                Debug.Log("child level menu open");
            }
            else
            {
                m_readyToLevel = true;
            }
        }

        /// <summary>
        /// Requires the scene's "playerChild" instance to exist and be in its true form, and a text
        /// sequence to be able to begin.
        /// </summary>
        private bool CheckCanOpen()
        {
            PlayerChild playerChild = (PlayerChild)Scene.GetInstance("playerChild");
            return playerChild != null && playerChild.TrueForm && TextSequence.CanBeginActiveTextSequence;
        }

        /// <summary>
        /// Shows the new ability tier. The corner pieces swing in and back, the diagram gains a
        /// segment for abilityLevel and slides into view, and the ability tree is built at the
        /// diagram's last point. The tree becomes active only when its own tween completes, and the
        /// menu closes once a node is confirmed.
        /// </summary>
        public System.Collections.IEnumerator OpenSkillTree(int abilityLevel)
        {
            int level = abilityLevel;

            // Halfway points along the top and bottom edges, half a piece beyond the screen; the
            // corners swing out to these points and then return.
            Vector2 smallDiagonalLeft = new Vector2(Dimensions.X / 2f, -m_upperLeft.Size.Y / 2) - Vector2.Zero;
            Vector2 smallDiagonalRight = new Vector2(Dimensions.X / 2f, Dimensions.Y + m_bottomRight.Size.Y / 2) - Vector2.Zero;

            TweenInstance<Vector2> upperLeftDiagonalTween = new TweenInstance<Vector2>(smallDiagonalLeft,
                Vector2.Zero, 0.2f);
            upperLeftDiagonalTween.OnEnd += delegate
            {
                Tween.StartVector2(upperLeftDiagonalTween, Vector2.Zero);
                // The tree is made after the diagonals' first end, so that end finds none yet.
                m_abilityTree?.Visible = true;
            };
            Tween.StartVector2(upperLeftDiagonalTween, smallDiagonalLeft);

            TweenInstance<Vector2> bottomRightDiagonalTween = new TweenInstance<Vector2>(smallDiagonalRight,
                Dimensions, 0.2f);
            bottomRightDiagonalTween.OnEnd += delegate
            {
                Tween.StartVector2(bottomRightDiagonalTween, Dimensions);
            };
            Tween.StartVector2(bottomRightDiagonalTween, smallDiagonalRight);

            bool lDiagonalTweenOpen = true;
            bool rDiagonalTweenOpen = true;
            upperLeftDiagonalTween.OnEnd += delegate { lDiagonalTweenOpen = false; };
            bottomRightDiagonalTween.OnEnd += delegate { rDiagonalTweenOpen = false; };
            // The diagram is not built until both corners are back in place.
            while (lDiagonalTweenOpen || rDiagonalTweenOpen)
                yield return null;

            m_abilityDiagram = new ChildAbilityDiagram();
            m_abilityDiagram.Position = Position;
            m_abilityDiagram.Visible = false;
            // The diagram draws one layer above the menu and the tree two layers above it, so the
            // tree stays on top; both are drawn and updated like the menu (on the screen, and
            // while the game is paused).
            m_abilityDiagram.RenderSetting.Type = RenderSetting.Type;
            Scene.AddGameObject(m_abilityDiagram, RenderLayer + 1);
            m_abilityDiagram.AddNewSegment(level);
            // The diagram starts 24 pixels above the menu's position and moves to a point centred
            // across the screen, lifted by its own height and the same 24 pixels.
            Vector2 diagramOffsetFromHud = new Vector2(0, -24);
            m_abilityDiagram.MovePosition(Position + diagramOffsetFromHud,
                new Vector2(Position.X + (Dimensions.X - m_abilityDiagram.Size.X) / 2f, -m_abilityDiagram.Size.Y) + diagramOffsetFromHud);

            // Waits twice the engine's tween time before showing the diagram, and then waits until
            // the diagram's own tweens have all finished.
            yield return new WaitForSeconds(Tween.Instance.TweenTime * 2);
            m_abilityDiagram.Visible = true;

            while (m_abilityDiagram.m_tweenInstances.Count > 0)
                yield return null;
            m_abilityDiagram.Visible = false;

            // Replaces m_title with a new image object centred 48 pixels above the menu; the later
            // close steps move and remove this object.
            m_title = new ImageObject(new Vector2(Position.X + Dimensions.X / 2 - m_title.Size.X / 2, Position.Y - 48));
            GameObject move = new GameObject();
            m_abilityTree = new ChildAbilityTree(level);
            m_abilityTree.Init();
            m_abilityTree.NodeConfirmed += AbilityConfirmed;

            // The temporary object keeps the tree's starting position. After the tree is placed on
            // the diagram's last point, its contents are shifted locally by the same distance.
            move.Position = m_abilityTree.Position;
            m_abilityTree.Position = m_abilityDiagram.Display.AbsolutePositions[m_abilityDiagram.Display.AbsolutePositions.Length - 1];
            m_abilityTree.RenderSetting.Type = RenderSetting.Type;
            Scene.AddGameObject(m_abilityTree, RenderLayer + 2);
            m_abilityTree.LocalOnly_Move(m_abilityTree.Position - move.Position);

            // The tree is made active only when this event reports that its tween has completed.
            m_abilityTree.TweenComplete += AbilityTreeTweenComplete;
            m_abilityTree.SelectNode(m_abilityTree.GetRootNode());

            yield return new WaitForSeconds(Tween.Instance.TweenTime * 2);

            // After the hand-over, the diagram is removed and the game's child shows in place of
            // the menu's picture. The title and the wash are then added to the scene above the
            // menu.
            Scene.RemoveGameObject(m_abilityDiagram);
            m_child.Visible = false;
            m_playerChild.Visible = true;
            m_fadeBox.Color.A = 0;
            Scene.AddGameObject(m_title, RenderLayer + 2);
            Scene.AddGameObject(m_fadeBox, RenderLayer + 1);
        }

        private void AbilityTreeTweenComplete(object sender, EventArgs e)
        {
            m_abilityTree.Active = true;
        }
        
        /// <summary>
        /// Moves the menu to Closing, which Update uses to fade the wash out, and starts the close
        /// animation under the name "close".
        /// </summary>
        public void StartClose()
        {
            GoToState(MenuState.Closing);
            StartCoroutine("close", CloseChild());
        }

        /// <summary>
        /// Slides the title up and swings the corners out and back, waiting on all three tweens. It
        /// then shows the menu's child picture again and removes the title, tree and diagram from
        /// the scene.
        /// </summary>
        private System.Collections.IEnumerator CloseSkillTree()
        {
            TweenInstance<float> titleOut = new TweenInstance<float>(m_title.Position.Y, Position.Y - 48, 0.2f);
            TweenInstance<Vector2> upperLeftDiagonalOut = new TweenInstance<Vector2>(Vector2.Zero, new Vector2(Dimensions.X / 2, -m_upperLeft.Size.Y / 2) - Position, 0.2f);
            upperLeftDiagonalOut.OnEnd += delegate
            {
                Tween.StartVector2(upperLeftDiagonalOut, Vector2.Zero);
            };


            TweenInstance<Vector2> bottomRightDiagonalOut = new TweenInstance<Vector2>(Dimensions, new Vector2(Dimensions.X / 2, Dimensions.Y + m_bottomRight.Size.Y / 2) - Position, 0.2f);
            bottomRightDiagonalOut.OnEnd += delegate
            {
                Tween.StartVector2(bottomRightDiagonalOut, Dimensions);
            };

            Tween.StartFloat(titleOut, m_title.Position.Y);
            Tween.StartVector2(upperLeftDiagonalOut, Vector2.Zero);
            Tween.StartVector2(bottomRightDiagonalOut, Dimensions);

            bool titleTweenOut = true;
            bool upperLeftTweenOut = true;
            bool bottomRightTweenOut = true;
            titleOut.OnEnd += delegate { titleTweenOut = false; };
            upperLeftDiagonalOut.OnEnd += delegate { upperLeftTweenOut = false; };
            bottomRightDiagonalOut.OnEnd += delegate { bottomRightTweenOut = false; };

            while (titleTweenOut || upperLeftTweenOut || bottomRightTweenOut)
                yield return null;

            m_child.Visible = true;

            Scene.RemoveGameObject(m_title);
            Scene.RemoveGameObject(m_abilityTree);
            Scene.RemoveGameObject(m_abilityDiagram);
            m_abilityTree.NodeConfirmed -= AbilityConfirmed;
        }

        /// <summary>
        /// Swings the corners out and runs a half-second fade tween, waits for all three to end,
        /// then removes the child picture and the title from the scene.
        /// </summary>
        private System.Collections.IEnumerator CloseChild()
        {
            TweenInstance<Vector2> upperLeftDiagonalOut = new TweenInstance<Vector2>(Vector2.Zero, new Vector2(Dimensions.X / 2, -m_upperLeft.Size.Y / 2) - Position, 0.2f);
            TweenInstance<Vector2> bottomRightDiagonalOut = new TweenInstance<Vector2>(Dimensions, new Vector2(Dimensions.X / 2, Dimensions.Y + m_bottomRight.Size.Y / 2) - Position, 0.2f);
            TweenInstance<float> fadeOut = new TweenInstance<float>(Color.White.A * 2, 0, 0.5f);
            Tween.StartVector2(upperLeftDiagonalOut, Vector2.Zero);
            Tween.StartVector2(bottomRightDiagonalOut, Dimensions);
            Tween.StartFloat(fadeOut, Color.White.A);
            bool fadeTweenOut = true;
            bool upperLeftTweenOut = true;
            bool bottomRightTweenOut = true;
            fadeOut.OnEnd += delegate { fadeTweenOut = false; };
            upperLeftDiagonalOut.OnEnd += delegate { upperLeftTweenOut = false; };
            bottomRightDiagonalOut.OnEnd += delegate { bottomRightTweenOut = false; };
            while (fadeTweenOut || upperLeftTweenOut || bottomRightTweenOut)
                yield return null;

            Scene.RemoveGameObject(m_child);
            Scene.RemoveGameObject(m_title);
            yield break;
        }

        /// <summary>
        /// Keeps the game's child for the animations and starts the level-up sequence under the
        /// name "levelupTransform".
        /// </summary>
        public void InitChild(PlayerChild _child)
        {
            m_playerChild = _child;
            StartCoroutine("levelupTransform", ChildLevelUpSequence());
        }

        /// <summary>
        /// Levels the child, plays the open animation, then reads the new level's reward as bit
        /// flags and runs each matching step in this order. For example, a reward with both the
        /// Transform and Ability bits set evolves the child first and then opens the tree.
        /// </summary>
        private System.Collections.IEnumerator ChildLevelUpSequence()
        {
            ChildStats.Child.LevelUp();
            yield return ChildOpenAnimation(m_playerChild);

            int levelReward = ChildStats.GetLevelReward(ChildStats.Child.Level);
            if ((levelReward & (int) ChildLevelUpRewards.Transform) == (int) ChildLevelUpRewards.Transform)
            {
                // ChildTransform receives the raised level.
                ChildStats.Child.TransformLevel++;
                yield return ChildTransform(ChildStats.Child.TransformLevel);
            }
            
            if ((levelReward & (int) ChildLevelUpRewards.Ability) == (int) ChildLevelUpRewards.Ability)
            {
                // The raised AbilityLevel picks the diagram segment and the tree that are shown.
                ChildStats.Child.AbilityLevelUp();
                yield return OpenSkillTree(ChildStats.Child.AbilityLevel);
            }

            if ((levelReward & (int) ChildLevelUpRewards.Behavior) == (int) ChildLevelUpRewards.Behavior)
            {
                ChildStats.Child.ReturnBehavior++;
                yield return OpenBehavior(ChildStats.Child.ReturnBehavior);
            }
        }

        /// <summary>
        /// Walk plays its animation and Jump yields a single frame; for any value, the menu then
        /// starts closing.
        /// </summary>
        private System.Collections.IEnumerator OpenBehavior(ChildReturnBehavior returnBehavior)
        {
            Debug.Log("New Behavior! " + returnBehavior);
            if (returnBehavior == ChildReturnBehavior.Walk)
            {
                yield return ChildWalkAnimation();
            }
            else if (returnBehavior == ChildReturnBehavior.Jump)
            {
                yield return ChildJumpAnimation();
            }
            StartClose();
        }

        private System.Collections.IEnumerator ChildJumpAnimation()
        {
            yield return null;
        }

        /// <summary>
        /// Shows the walk message above the title and slides both upward. It then swaps out the
        /// game's child, slides the menu's picture in from below, and ends with the game's child
        /// shown again.
        /// </summary>
        private System.Collections.IEnumerator ChildWalkAnimation()
        {
            TextObject text = new TextObject("Child learned to walk!\nCan use Wall Walk ability through walls.");
            
            // Places the text its own height above the title, plus the gap between the title and
            // the current text box.
            text.Position = 
                m_title.Position + 
                new Vector2(0, -text.Size.Y - (TextSequence.CurrentTargetTextBox.Position.Y - m_title.Position.Y));
            Scene.AddGameObject(text, RenderLayer + 1);

            TweenInstance<Vector2> titleOut = new TweenInstance<Vector2>(m_title.Position, m_title.Position + new Vector2(0, -text.Size.Y*2));
            TweenInstance<Vector2> textOut = new TweenInstance<Vector2>(text.Position, text.Position + new Vector2(0, -text.Size.Y));
            TweenInstance<Vector2> titleUp = new TweenInstance<Vector2>(m_title.Position + new Vector2(0, text.Size.Y), m_title.Position);
            Tween.StartVector2(titleOut, m_title.Position);
            Tween.StartVector2(textOut, text.Position);

            bool titleOutTweening = true;
            titleOut.OnEnd += delegate { titleOutTweening = false; };

            // Only the title's end is awaited; the message text is removed at that point.
            while (titleOutTweening)
                yield return null;

            Scene.RemoveGameObject(text);
            // Puts the title back down by the text height.
            m_title.Position = m_title.Position + new Vector2(0, text.Size.Y);

            TweenInstance<Vector2> playerOutprogress = new TweenInstance<Vector2>(m_playerChild.Position,
                m_playerChild.Position + new Vector2(0, -m_playerChild.SrcRect.Height * m_playerChild.TransformScale - m_child.SourceRect.Height / 2));
            TweenInstance<Vector2> playerInprogress = new TweenInstance<Vector2>(m_playerChild.Position + new Vector2(0, m_playerChild.SrcRect.Height * m_playerChild.TransformScale + m_child.SourceRect.Height / 2),
                m_playerChild.Position);

            // At the top of the slide, the game's child is hidden and the menu's picture takes its
            // current texture as a full frame, then starts sliding in from below.
            playerOutprogress.OnEnd += delegate
            {
                m_playerChild.SetImage(PlayerChild.ChildImage.Idle);
                m_playerChild.Visible = false;

                m_child.SourceTexture = m_playerChild.SprTexture;
                m_child.SourceRect = new Rectangle(0, 0, m_child.SourceTexture.Width, m_child.SourceTexture.Height);
                m_child.Position = m_playerChild.Position + new Vector2(0, m_playerChild.SrcRect.Height * m_playerChild.TransformScale);
                m_child.Visible = true;
                Tween.StartVector2(playerInprogress, m_child.Position);
            };
            // Once the game's child shows again with the second transform image, the menu's
            // picture is taken out of the scene.
            playerInprogress.OnEnd += delegate
            {
                m_playerChild.SetImage(PlayerChild.ChildImage.Transform2);
                m_playerChild.Visible = true;
                Scene.RemoveGameObject(m_child);
            };
            Tween.StartVector2(playerOutprogress, m_playerChild.Position);
            bool playerOutprogressing = true;
            // Only the return slide's end clears this flag.
            playerInprogress.OnEnd += delegate { playerOutprogressing = false; };
            while (playerOutprogressing)
                yield return null;
        }

        /// <summary>
        /// Brings in the scene: the wash fades from clear to opaque in half a second, the corners
        /// swing to halfway points and back, and the game's child is hidden in favour of the menu's
        /// picture.
        /// </summary>
        private System.Collections.IEnumerator ChildOpenAnimation(PlayerChild _child)
        {
            TweenInstance<Vector2> upperLeftDiagonalIn = new TweenInstance<Vector2>(-m_upperLeft.Size.ToVector2() / 2f,
                new Vector2(Dimensions.X / 2, -m_upperLeft.Size.Y / 2) - Vector2.Zero);

            TweenInstance<Vector2> bottomRightDiagonalIn = new TweenInstance<Vector2>(Dimensions - Vector2.Zero, 
                new Vector2(Dimensions.X / 2, Dimensions.Y + m_bottomRight.Size.Y / 2) - Vector2.Zero);

            TweenInstance<float> fadeIn = new TweenInstance<float>(0, Color.White.A, 0.5f);
            
            upperLeftDiagonalIn.OnEnd += delegate
            {
                Tween.StartVector2(upperLeftDiagonalIn, Vector2.Zero);
                m_child.Visible = true;
            };
            bottomRightDiagonalIn.OnEnd += delegate
            {
                Tween.StartVector2(bottomRightDiagonalIn, Dimensions);
            };
            fadeIn.OnEnd += delegate
            {
                Tween.StartVector2(upperLeftDiagonalIn, Vector2.Zero);
                Tween.StartVector2(bottomRightDiagonalIn, Dimensions);
                m_child.Visible = true;
            };

            Tween.StartVector2(bottomRightDiagonalIn, Position + Dimensions);
            Tween.StartVector2(upperLeftDiagonalIn, Position);
            Tween.StartFloat(fadeIn, m_fadeBox.Color.A);
            bool upperLeftTweening = true;
            bool bottomRightTweening = true;

            upperLeftDiagonalIn.OnEnd += delegate { upperLeftTweening = false; };
            bottomRightDiagonalIn.OnEnd += delegate { bottomRightTweening = false; };

            // With && the wait stops as soon as either corner's tween reports an end.
            while (upperLeftTweening && bottomRightTweening)
                yield return null;

            _child.Visible = false;
            m_child.Visible = true;
        }

        #endregion

        /// <summary>
        /// While opening, each frame moves the wash's alpha toward full by 12 × DeltaTime of the
        /// remaining gap. At 60 fps that is 0.2, so from 0 the first frame gives 256 × 0.2 = 51.2,
        /// stored as 51. Closing eases toward 0 the same way.
        /// </summary>
        public override void Update()
        {
            base.Update();
            switch (GetMenuState())
            {
                case MenuState.Opening:
                    m_fadeBox.Color.A = (byte)MathHelper.Lerp(m_fadeBox.Color.A, 256f, 12 * Time.DeltaTime);
                    break;

                case MenuState.Closing:
                    m_fadeBox.Color.A = (byte)MathHelper.Lerp(m_fadeBox.Color.A, 0, 12 * Time.DeltaTime);
                    break;

                default: break;
            }
        }

        /// <summary>
        /// Runs the base transition first, then applies this menu's own side effects.
        /// </summary>
        public override void GoToState(MenuState _state)
        {
            base.GoToState(_state);
            PlayerChild child = (PlayerChild)Scene.GetInstance("playerChild");
            switch (_state)
            {
                // Pauses the game, hides the HUD and the game's child, clears the wash, adds the
                // elements, drops the pending flag and starts the sequence.
                case MenuState.Opening:
                    Pause.Set(true);
                    Active = true;
                    Scene.GetInstance("Hud").Visible = false;
                    child.Visible = false;
                    m_fadeBox.Color = new Color(Color.White, 0);
                    AddMenuElementsToScene();
                    m_readyToLevel = false;
                    InitChild(child);
                    break;

                // Unpauses the game and shows the HUD and the game's child again with its current
                // image.
                case MenuState.Closed:
                    Pause.Set(false);
                    Scene.GetInstance("Hud").Visible = true;
                    m_child.Visible = false;
                    child.Visible = true;
                    child.UpdateImage();
                    // Back to its own size: the transform showed it at the menu's size (four times).
                    child.TransformScale = 1f;
                    m_fadeBox.Color = new Color(Color.White, 0);
                    // Tells listeners that the level-up has finished.
                    EventManager.FireEvent(new GameEvent(EventType.ChildLevelUpComplete));
                    break;

                default: break;
            }
        }
    }
}
