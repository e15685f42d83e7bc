/*
 * Holds a level's parallax layers, sky name and optional offset.
 */
using Microsoft.Xna.Framework;
using DadQuest.src.objects;

namespace DadQuest.src.levelgeneration
{
	public class ParallaxInfo
	{
		public ParallaxLayerInfo[] ParallaxLayers;
		public string Sky;
		public Vector2? Offset;
	}
}
