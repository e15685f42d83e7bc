namespace DadQuest.src
{
	public class RenderLayerData
	{
		//Name of the Layer debugging and level creation purposes
		public RenderLayerEnum Name;
		// the number of the layer. Lower numbers are logically forward in the game and higher numbers are backwards.
		public int RenderLayer;
	}
}
