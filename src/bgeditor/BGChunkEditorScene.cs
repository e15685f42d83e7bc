/*
 * Runs the background-chunk editor. Init shows a companion editor form, hands the scene and the
 * form to BGEditor, adds a camera driven by LECameraInput and starts with an empty chunk. The form
 * and other callers reach that chunk through GetChunkData and GetChunk. LoadFile swaps in a chunk
 * read from JSON. Escape leaves for the main menu, and End closes the form along with the scene.
 */
using Dad;
using Dad.components;
using Dad.input;
using DadQuest.src.leveleditor;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;
using System.IO;

namespace DadQuest.src.bgeditor
{
	public class BGChunkEditorScene : Scene
	{
		BGEditorForm m_editorForm;

		BGChunkObject m_chunkObject;
		public override void Init() {
			base.Init();

			// The game's own cursor is drawn in place of the system mouse pointer.
			DadGame.CursorVisible = true;
			DadEngine.Instance.IsMouseVisible = false;

			m_editorForm = new BGEditorForm(this);
			m_editorForm.Show();

			BGEditor.Init(this, m_editorForm);


			GameObject cameraObject = new GameObject();
			cameraObject.AddComponent<LECameraInput>(new LECameraInput(MainCamera, Screen.Dimensions / 2));
			AddGameObject(cameraObject);

			BGChunkData chunkData = new BGChunkData();

			m_chunkObject = new BGChunkObject(chunkData);
			AddGameObject(m_chunkObject);
		}

		public BGChunkData GetChunkData() {
			return m_chunkObject.Data;
		}

		public BGChunkObject GetChunk() {
			return m_chunkObject;
		}

		public void LoadFile(string filePath) {
			BGChunkData data = DadGame.LoadFromJSON<BGChunkData>(filePath);
			string fileName = Path.GetFileName(filePath);
			// On a failed load the current chunk stays in place, untouched.
			if (data == null) {
				Debug.Log("Failed to load bg chunk " + fileName);
				return;
			}

			// The old chunk is cleared and leaves the scene before it is replaced.
			Clear();
			RemoveGameObject(m_chunkObject);

			m_chunkObject = new BGChunkObject(data);
			AddGameObject(m_chunkObject);
			// The form's title bar shows which file is open.
			m_editorForm.Text = fileName + " - DQ BG Editor";
			Debug.Log("Loaded bg chunk " + fileName + " successfully! ");
		}

		public void Clear() {
			m_chunkObject.Clear();
		}

		public override void Update() {
			base.Update();
			if (Input.Keyboard.Pressed(Keys.Escape)) {
				SceneManager.GotoSceneTransition(new scenes.MainMenuScene(scenes.MainMenuScene.MenuState.GameSelection), TransitionEffect.FadeToWhite, 0.1f, true);
			}
		}

		public override void End() {
			base.End();

			m_editorForm.CanClose = true;
			m_editorForm.Close();
		}
	}
}
