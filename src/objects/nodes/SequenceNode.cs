/*
 * A FireEventNode that starts a cutscene named by its Tag when it is initialised in the
 * "sceneinit" state, compared case-insensitively. The tag is read as a class name in the
 * DadQuest.src.cutscenes namespace and built with its parameterless constructor. A name that does
 * not resolve leaves type null, and nothing starts.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.cutscenes;
using DadQuest.src.enemies;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.player;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects.nodes
{
	public class SequenceNode : FireEventNode
	{
		public SequenceNode() : base()
		{
		}

		public override void InitState(string _stateName, string _tags = null, DQGameObject[] _connections = null)
		{
			base.InitState(_stateName, _tags, _connections);

			if (_stateName.ToLower() == "sceneinit")
			{
				SceneInitSequence();
			}
		}
		
		void SceneInitSequence()
		{
			// For example, Tag "Chapter1_ToyBagTeach" resolves to that cutscene class. The cast on
			// the next line throws if the type is not a Dad.Sequence.
			var type = System.Type.GetType("DadQuest.src.cutscenes." + Tag);
			if (type != null)
				Dad.Sequence.Start((Dad.Sequence)System.Activator.CreateInstance(type));
		}
	}
}
