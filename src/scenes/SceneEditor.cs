/*
 * Editor scene for scene files. It sets up an input manager with its command stack, a label that
 * follows the cursor, and a searchable window listing scene JSON files. Clicking an entry loads
 * that file as SESceneData and shows it as a LevelSceneCard, replacing any card loaded this way
 * before. Escape returns to the main menu, and 0 toggles debug drawing.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.leveleditor;
using DadQuest.src.leveleditor.objects;
using DadQuest.src.leveleditor.windows;
using DadQuest.src.sceneEditor;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;
using System;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace DadQuest.src.scenes
{
    public class SceneEditor : Scene
    {
        /// <summary>
        /// Text label near the cursor; Update moves it and rewrites its text every frame.
        /// </summary>
        private GameObject mouseDisplay;

        private LevelSceneCard m_sceneCard;



        public SceneEditor()
        {
        }

        public override void Init()
        {
            base.Init();

            Screen.BackColor = Color.SlateGray;

            var inputManager = new GameObject();

            // LEInputManager handles undo, redo and focus for the UI elements registered with it.
            inputManager.AddComponent(new LEInputManager(new CommandStack(100)));

            AddGameObject(inputManager);

            mouseDisplay = new GameObject();

            mouseDisplay.RenderLayer = -100;

            mouseDisplay.RenderSetting.Type = RenderSettingType.UI;

            var mouseText = new TextBox(Assets.GetSpriteFont(FontEnum.Default), "..", Color.Gray);

            mouseText.Alignment = Alignment.BottomRight;

            mouseDisplay.AddComponent(mouseText);

            AddGameObject(mouseDisplay);

            var levelListWindow = new SearchableScrollWindow(256, 256);
            levelListWindow.RenderLayer = -100;
            levelListWindow.RenderSetting.Type = RenderSettingType.UI;
            // The list window starts with focus before any click has run DetermineFocus.
            levelListWindow.Window.InFocus = true;

            levelListWindow.Window.Resizable = levelListWindow.Window.Moveable = true; ;

            AddGameObject(levelListWindow, new Vector2(16, 16));

            // Entries are listed relative to this folder; LoadLevel(string) prepends the same
            // folder to rebuild the full path.
            levelListWindow.LoadDirectory("Content\\Assets\\json\\levels\\scenes\\", "*.json");
            levelListWindow.EntryClicked += LevelListWindow_EntryClicked;
        }

        private void LevelListWindow_EntryClicked(string _entryName)
        {
            LoadLevel(_entryName);
        }

        public override void Update()
        {
            base.Update();

            mouseDisplay.Position = Input.Mouse.Position + new Vector2(12, 8);
            // Shows the cursor's world position through the main camera; the label sits 12 pixels
            // right of and 8 below the cursor.
            mouseDisplay.GetComponent<TextBox>().Text = Input.Mouse.GetWorldPosition(MainCamera, Vector2.One).ToString();

            if (Input.Keyboard.Pressed(Keys.Escape))
            {
                // Before leaving, the game window is set back to 800x450 with a border, then fades
                // to white over 0.25 into the main menu's game selection.
                Screen.ResizeWindow(800, 450);
                Screen.BorderLess = false;
                SceneManager.GotoSceneTransition(new MainMenuScene(MainMenuScene.MenuState.GameSelection), TransitionEffect.FadeToWhite, 0.25f, true);
            }

            if (Input.Keyboard.Pressed(Keys.D0))
            {
                Debug.DebugDraw = !Debug.DebugDraw;
            }
        }

        public void LoadLevel(string _levelName)
        {
            Debug.Log("Loading level: " + _levelName);
            var json = DadGame.LoadFromJSON<SESceneData>("Content\\Assets\\json\\levels\\scenes\\" + _levelName);
            LoadLevel(json);
        }

        private void LoadLevel(SESceneData _sceneData)
        {
            // Clearing first means at most one card loaded this way is shown; m_sceneCard then
            // points at the new card.
            ClearLevel();

            m_sceneCard = new LevelSceneCard(_sceneData);
            AddGameObject(m_sceneCard, new Vector2(0, 0));
        }

        public void ClearLevel()
        {
            // Only a card still in a scene is removed; one already gone is left alone.
            if (m_sceneCard != null && m_sceneCard.Scene != null)
            {
                RemoveGameObject(m_sceneCard);
            }
        }

        public void LoadLevel(PreloadedLevelEnum _levelEnum)
        {
            string json = Assets.GetLevelJson(_levelEnum);

            var data = JsonConvert.DeserializeObject<SELevelData>(json);

            // Only the first chunk entry of the preloaded level is shown, at (64, 64). This
            // overload neither clears the current card nor stores the new one in m_sceneCard, so
            // ClearLevel does not remove it.
            LevelSceneCard card = new LevelSceneCard(data.LevelChunks[0]);

            AddGameObject(card, new Vector2(64, 64));
        }
    }
}
