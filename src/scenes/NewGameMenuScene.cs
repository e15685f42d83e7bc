/*
 * Runs the new-game entry screen, with a text field and a virtual keyboard that a MenuStateMachine
 * slides into place for each MenuState. Init enters SeedEntry, and each GoToState resets a timer
 * whose callback, TransitionEnded, gives input to the field and keyboard in SeedEntry. After
 * SeedConfirmed, that callback starts either the arcade tutorial level or the story's intro
 * sequence. Confirming the field's text calls SeedConfirmed or SurnameConfirmed, which store the
 * entry as a flag and move to SeedConfirmed.
 */
using Dad;
using Dad.tween;
using DadQuest.src.components;
using DadQuest.src.levelgeneration;
using DadQuest.src.menu;
using Microsoft.Xna.Framework;
using System;
using DadQuest.Data;

namespace DadQuest.src.scenes
{
	public class NewGameMenuScene : DQScene
	{
		public enum MenuState
		{
			Start,
			SeedEntry,
			SeedConfirmed,
		}

		LabeledTextField m_seedField;
		VirtualKeyboard m_keyboard;


		Dad.components.Timer m_transitionTimer;
		MenuStateMachine m_menuControl;

		/// <summary>
		/// Arcade asks for the seed of the generated world; otherwise (the story's new game) it asks
		/// for the family's surname. The field and the keyboard slide up from below while entry
		/// opens and drop away once it is confirmed.
		/// </summary>
		public NewGameMenuScene(bool _arcade) {
			m_arcade = _arcade;

			m_menuControl = new MenuStateMachine((int)MenuState.Start);
			GameObject stateMachine = new GameObject();
			stateMachine.AddComponent(m_menuControl);
			// Input waits until the slide into the state has ended.
			m_transitionTimer = new Dad.components.Timer(0.5f, false, TransitionEnded);
			stateMachine.AddComponent(m_transitionTimer);
			AddGameObject(stateMachine);

			string title = TextManager.GetSystemString(_arcade ? SystemTextEnum.System_EnterYourSeed : SystemTextEnum.System_EnterYourSurname);
			Vector2 fieldSize = new Vector2(320, 32);
			m_seedField = new LabeledTextField(Assets.GetSpriteFont(FontEnum.Default_Bold), title, "", fieldSize);
			m_seedField.Label.Alignment = Dad.components.Alignment.Center;
			m_seedField.EntryField.MaxLength = 16;
			// One branch is cast to the delegate type because a conditional of two bare method
			// groups has no type of its own; the other branch then converts to it.
			m_seedField.EntryField.EntryConfirmed = _arcade ? new TextField.TextChangedHandler(SeedConfirmed) : SurnameConfirmed;
			AddGameObject(m_seedField);

			m_keyboard = new VirtualKeyboard();
			AddGameObject(m_keyboard);

			// The field is centred horizontally at 12% of the screen height, so on a 1280 by 720
			// screen the 320-wide field starts at x 480, y 86.4.
			Vector2 fieldPosition = new Vector2((Screen.Width - fieldSize.X) / 2, Screen.Height * 0.12f);
			Vector2 keyboardPosition = new Vector2((Screen.Width - m_keyboard.Size.X) / 2, fieldPosition.Y + m_seedField.TotalSize.Y + 24);
			// Offsetting by a full screen height starts each element below the visible area.
			Vector2 below = new Vector2(0, Screen.Height);
			AddElement(m_seedField, fieldPosition, below);
			AddElement(m_keyboard, keyboardPosition, below);
		}

		private bool m_arcade;

		private void AddElement(GameObject _element, Vector2 _position, Vector2 _away) {
			_element.Position = _position + _away;
			// Entering SeedEntry slides the element up to its place in 0.4 seconds with an
			// overshoot, and SeedConfirmed sends it back below.
			m_menuControl.AddElement(_element, (int)MenuState.SeedEntry, _position, 0.4f, TweenFunction.EaseOutBack);
			m_menuControl.AddElement(_element, (int)MenuState.SeedConfirmed, _position + _away, 0.4f);
		}

		/// <summary>
		/// Once a state's slide has ended: entry takes input, and a confirmed entry starts the game.
		/// </summary>
		private void TransitionEnded() {
			EnableInput();
			if ((MenuState)m_menuControl.CurrentState != MenuState.SeedConfirmed) {
				return;
			}
			if (m_arcade) {
				// Arcade skips the story's intro and starts where the tutorial does.
				LevelManager.GotoLevelRegionTransitionWithTag(RegionEnum.Tutorial, "TutorialStart", TransitionEffect.FadeToWhite, 1f, false);
			}
			else {
				Sequence.Start(new cutscenes.NewGame_IntroSequence(JsonEnum.NewGameIntroTiming_1));
			}
		}

		public void SurnameConfirmed(string _surname) {
			GoToState(MenuState.SeedConfirmed);
			Audio.PlaySound(SfxEnum.UI_ConfirmBig, 0.35f);
			Flags.SetString(FlagType.LastName, _surname);
		}

		public void EnableInput() {
			MenuState menuState = (MenuState)m_menuControl.CurrentState;
			switch (menuState) {
				case MenuState.SeedEntry:
					m_seedField.EntryField.InFocus = true;
					m_keyboard.InputEnabled = true;

					// From here on the keyboard types into the seed field.
					m_keyboard.TextField = m_seedField.EntryField;
					break;
				default:

					m_seedField.EntryField.InFocus = false;
					m_keyboard.InputEnabled = false;
					break;
			}
		}

		public override void Init() {
			base.Init();
			DadGame.CursorVisible = true;
			Screen.BackColor = Color.White;

			GoToState(MenuState.SeedEntry);
		}

		public void GoToState(MenuState _menuState) {
			m_menuControl.GoToState((int)_menuState);

			// Focus is dropped during every transition, and EnableInput gives it back when the
			// timer fires in SeedEntry.
			m_seedField.EntryField.InFocus = false;

			m_transitionTimer.ResetTime();
		}

		public void SeedConfirmed(string _seed) {
			GoToState(MenuState.SeedConfirmed);
			Audio.PlaySound(SfxEnum.UI_ConfirmBig, 0.35f);

			Audio.MainMusic = null;
			Dad.Audio.StopAllMusic();
			Audio.MainMusic = Dad.Audio.PlayMusic(SfxEnum.MUSIC_TutorialRadio.ToString(), 0.4f, 0, -1, 0, 0, false);
			// The seed is stored before level generation is set up from it.
			Flags.SetString(FlagType.Seed, _seed);
			LevelGeneration.InitGame(_seed);
		}
	}
}
