/*
 * Builds a decoration object whose only component is the underworld light triangle sprite. Its
 * origin is centred, so the object's position marks the image centre.
 */
using Dad;
using Dad.components;
using DadQuest.src.components;
using DadQuest.src.enemies;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.objects.nodes;
using DadQuest.src.player;
using Microsoft.Xna.Framework;

namespace DadQuest.src.objects
{
	public class UnderworldSymbolTri : DQGameObject
	{
		public UnderworldSymbolTri()
			: base(null, null)
		{
			Sprite sprite = new Sprite(Assets.GetTexture2D(TextureEnum.Background_Underworld_LightTri));
			sprite.CenterOrigin();

			AddComponent(sprite);
		}
	}
}
