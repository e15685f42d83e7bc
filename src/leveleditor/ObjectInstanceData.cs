using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor
{
	public class ObjectInstanceData
	{
		public string ID;
		public string PrefabName;
		public string ClassName;
		public float X;
		public float Y;
		// Empty, not null, for an object placed from its prefab: the objects read them as text.
		public string State = "";
		public string Tag = "";
		public List<string> Connections;

		/// <summary>
		/// Resolves only types inside the DadQuest.src namespace; a null or unknown ClassName gives
		/// a null Type.
		/// </summary>
		public Type ClassType { get { return Type.GetType("DadQuest.src." + ClassName); } }

		/// <summary>
		/// Without a prefab, PrefabName and ClassName stay null and Connections is never created
		/// here.
		/// </summary>
		public ObjectInstanceData(ObjectPrefabData _prefabData=null)
		{
			if(_prefabData != null) {
				PrefabName = _prefabData.Name;
				ClassName = _prefabData.ClassName;
			}
		}


	}
}
