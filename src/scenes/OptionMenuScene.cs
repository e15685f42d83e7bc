/*
 * Shows a header and a MenuStack of four options that toggle fullscreen, music volume and
 * sound-effect volume, or return to the main menu. Back or Pause also returns. Each label is
 * chosen from the current setting when the scene is built, and its toggle rewrites it.
 */
using Dad;
using Microsoft.Xna.Framework;

namespace DadQuest.src.scenes
{
	public class OptionMenuScene : DQScene
	{
		DadQuest.src.menu.MenuStack m_menuStack;

		public enum MenuName
		{
			Default,
			Audio,
			Controls,
			Graphics,
		}

		public OptionMenuScene() {
			GameObject headerObject = new GameObject();
			headerObject.AddComponent<Dad.components.TextBox>(new Dad.components.TextBox(Assets.GetSpriteFont(FontEnum.Default), "世界上最糟糕的选项菜单", Color.Black) { Size = new Vector2(Screen.Width, 64), Scale = Vector2.One * 2, Alignment = Dad.components.Alignment.Center });
			AddGameObject(headerObject, new Vector2(0, Screen.Height * 0.1f));

			m_menuStack = new menu.MenuStack();
			// Options are added in this order, and the toggles rely on it when they fetch their
			// entries with GetMenuOption(0), (1) and (2).
			m_menuStack.AddMenuOption(new menu.MenuOption(Screen.FullScreen ? "大兄弟屏幕 开" : "大兄弟屏幕 关", ToggleFullScreen));
			m_menuStack.AddMenuOption(new menu.MenuOption(Dad.Audio.MusicVolume == 0 ? "音乐 关" : "音乐 开", ToggleMusic));
			m_menuStack.AddMenuOption(new menu.MenuOption(Dad.Audio.SoundVolume == 0 ? "垂直同步 关" : "垂直同步 开", ToggleSFX));
			m_menuStack.AddMenuOption(new menu.MenuOption("返回至安全位置", ReturnToMainMenu));

			AddGameObject(m_menuStack, new Vector2(Screen.Width / 2, Screen.Height / 3));
		}

		private void ToggleSFX() {
			menu.MenuOption sfxOption = m_menuStack.GetMenuOption(2);

			// Any nonzero volume counts as on, so turning sound back on always sets 0.6, not the
			// level it had before.
			if (Dad.Audio.SoundVolume == 0) {
				Dad.Audio.SoundVolume = 0.6f;
				sfxOption.TextBox.Text = "垂直同步 开";
			}
			else {
				Dad.Audio.SoundVolume = 0;
				sfxOption.TextBox.Text = "垂直同步 关";
			}
		}

		private void ToggleMusic() {
			menu.MenuOption musicOption = m_menuStack.GetMenuOption(1);

			if (Dad.Audio.MusicVolume == 0) {
				Dad.Audio.MusicVolume = 0.5f;
				musicOption.TextBox.Text = "音乐 开";
			}
			else {
				Dad.Audio.MusicVolume = 0;
				musicOption.TextBox.Text = "音乐 关";
			}
		}

		private void ToggleFullScreen() {
			menu.MenuOption fullScreenOption = m_menuStack.GetMenuOption(0);

			((DadGame)DadEngine.Instance).ToggleFullscreen();
			// The label follows Screen.FullScreen as read after the toggle.
			if (!Screen.FullScreen) {
				fullScreenOption.TextBox.Text = "大兄弟屏幕 关";
			}
			else {
				fullScreenOption.TextBox.Text = "大兄弟屏幕 开";
			}
		}

		public override void Init() {
			base.Init();

			m_menuStack.Enabled = true;
		}
		public override void Update() {
			base.Update();

			if (GameInput.GetInput(GameInput.SpecialInput.BackPressed) || GameInput.GetInput(GameInput.SpecialInput.PausePressed)) {
				ReturnToMainMenu();
			}
		}

		private void ReturnToMainMenu() {
			// Goes to the main menu's game selection with a one-second fade to white.
			SceneManager.GotoSceneTransition(new MainMenuScene(MainMenuScene.MenuState.GameSelection), TransitionEffect.FadeToWhite, 1, true);

		}
	}
}
