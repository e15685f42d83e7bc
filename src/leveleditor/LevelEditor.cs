/*
 * Loads the editor settings from a JSON string, then reads every prefab JSON file under a fixed
 * content folder into a list and into a lookup by name. Chest and pedestal prefabs are given a
 * list of states to pick from, built from the heirloom and toy enums. Init also prepares a cursor
 * sprite for each cursor type. Every other member reads the static fields that Init sets, so Init
 * must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Dad.components;
using Microsoft.Xna.Framework.Input;
using Dad;

namespace DadQuest.src.leveleditor
{
	public class LevelEditor
	{
		public enum CursorType
		{
			Default,
			Pencil,
			FillBucket
		}

		private static LevelEditorData m_editorData;
		private static Dictionary<string, ObjectPrefabData> m_prefabs;

		private static Dictionary<CursorType, Sprite> m_cursorSprites;
		/// <summary>
		/// Needs Init to have filled the sprite table, and every CursorType value has an entry
		/// there.
		/// </summary>
		public static void SetCursor(CursorType _type)
		{
			DadGame.SetCursorSprite(m_cursorSprites[_type]);
		}

		public static void Init(string _json)
		{
			m_editorData = JsonConvert.DeserializeObject<LevelEditorData>(_json);
			
			//Load all the object prefabs
			string[] prefabJSONFiles = Dad.Files.GetFileHierarchy("Content\\Assets\\json\\leveleditor\\prefabs", "*.*");
			// Replaces any prefab list from the settings JSON, so only the files on disk supply
			// prefabs.
			m_editorData.Prefabs = new List<ObjectPrefabData>(prefabJSONFiles.Length);
			for (int i = 0; i < prefabJSONFiles.Length; i++)
			{
				// Files are read in the order GetFileHierarchy returns them, and that order
				// becomes the order of GetAllPrefabs.
				using (StreamReader sr = new StreamReader(prefabJSONFiles[i]))
				{
					ObjectPrefabData prefab = JsonConvert.DeserializeObject<ObjectPrefabData>(sr.ReadToEnd());
					m_editorData.Prefabs.Add(prefab);
				}
			}

			m_prefabs = new Dictionary<string, ObjectPrefabData>();
			
			//load all the states for each heirloom into the heirloom chest
			for (int i = 0; i < m_editorData.Prefabs.Count; i++)
			{
				ObjectPrefabData prefab = m_editorData.Prefabs[i];
				
				// The match is exact for Chest but a substring match for Pedestal. A prefab with a
				// null Name would throw here.
				if (prefab.Name == "Chest" || prefab.Name.Contains("Pedestal"))
				{
					// Any states from the prefab file are discarded. The new list is Random, then
					// the heirloom names, then the toy names.
					prefab.States = new List<string>();
					prefab.States.Add("Random");
					string[] values = Enum.GetNames(typeof(HeirloomEnum));
					// The last name of each enum, in value order, is left out, so a count entry
					// such as Toy_Num (the count used by ToyManager.Init) is not offered as a
					// state.
					for (int j = 0; j < values.Length - 1; j++)
					{
						prefab.States.Add(values[j]);
					}

					values = Enum.GetNames(typeof(ToyEnum));
					for (int j = 0; j < values.Length - 1; j++)
					{
						prefab.States.Add(values[j]);
					}
				}
				// When two files share a name, the later one wins in the lookup, but both stay in
				// the prefab list.
				m_prefabs[prefab.Name] = prefab;
			}

			m_cursorSprites = new Dictionary<CursorType, Sprite>();
			Sprite defaultCursorSprite = new Sprite(Assets.GetTexture2D(TextureEnum.CustomCursor));
			Sprite fillBucketSprite = new Sprite(Assets.GetTexture2D(TextureEnum.CustomCursor_Bucket));
			// The origin at (0, Height) puts the sprite's bottom-left corner at the cursor
			// position. The default cursor keeps its default origin.
			fillBucketSprite.Origin = new Vector2(0, fillBucketSprite.Height);
			Sprite pencilSprite = new Sprite(Assets.GetTexture2D(TextureEnum.CustomCursor_Pencil));
			pencilSprite.Origin = new Vector2(0, pencilSprite.Height);

			m_cursorSprites[CursorType.Default] = defaultCursorSprite;
			m_cursorSprites[CursorType.FillBucket] = fillBucketSprite;
			m_cursorSprites[CursorType.Pencil] = pencilSprite;
		}

		public static ObjectPrefabData GetPrefabData(string _prefabName)
		{
			// Returns null for an unknown name instead of throwing.
			if (m_prefabs.ContainsKey(_prefabName))
			{
				return m_prefabs[_prefabName];
			}
			return null;
		}

		public static List<ObjectPrefabData> GetAllPrefabs()
		{
			// Returns the editor's own list, not a copy, so a caller's changes alter the editor
			// data.
			return m_editorData.Prefabs;
		}

		public static List<string> GetTilesetTextures()
		{
			return m_editorData.TilesetTextures;
		}

		public static List<string> GetDecoratorTextures()
		{
			return m_editorData.DecoratorTextures;
		}
	}
}
