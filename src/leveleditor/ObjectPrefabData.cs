/*
 * Holds a prefab's name, class name, sprite data, state names and property strings.
 */
using System.Collections.Generic;

namespace DadQuest.src.leveleditor
{
	public class ObjectPrefabData
	{
		public string Name;
		public string ClassName;
		public ObjectSpriteData Sprite;
		public List<string> States;
		public List<string> Properties;
	}
}
