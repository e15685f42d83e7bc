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
	/// <summary>
	/// New game screen where the player types a seed on a virtual keyboard.
	/// </summary>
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

		public void EnableInput() {
			MenuState menuState = (MenuState)m_menuControl.CurrentState;
			switch (menuState) {
				case MenuState.SeedEntry:
					// Only the seed entry state gives the field focus and points the keyboard at
					// it.
					m_seedField.EntryField.InFocus = true;
					m_keyboard.InputEnabled = true;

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

			// Opens straight on seed entry, skipping Start.
			GoToState(MenuState.SeedEntry);
		}

		public void GoToState(MenuState _menuState) {
			m_menuControl.GoToState((int)_menuState);

			// Focus is dropped on every state change; EnableInput must be called to restore it.
			m_seedField.EntryField.InFocus = false;

			m_transitionTimer.ResetTime();
		}

		public void SeedConfirmed(string _seed) {
			GoToState(MenuState.SeedConfirmed);
			Audio.PlaySound(SfxEnum.UI_ConfirmBig, 0.35f);

			// Cleared before stopping music so nothing refers to the stopped track.
			Audio.MainMusic = null;
			Dad.Audio.StopAllMusic();
			Audio.MainMusic = Dad.Audio.PlayMusic(SfxEnum.MUSIC_TutorialRadio.ToString(), 0.4f, 0, -1, 0, 0, false);
			// Seed is stored in flags before level generation starts from it.
			Flags.SetString(FlagType.Seed, _seed);
			LevelGeneration.InitGame(_seed);
		}
	}
}
