namespace DadQuest.src.leveleditor
{
    public class TileLayerData : LayerData
    {
        public string ImageSource;
        public string TileData;

        // Which Layer we are supposed to evaluate collisions with
        public string CollisionLayer;
        // Whether or not we ran this through AutoTiling
        public bool AutoTile;

        public TileLayerData(string _name, int _renderLayer, string _imageSource, string _tileData, string _collisionLayer, bool _autoTile)
            : base(_name, LEMapLayerType.Tileset.ToString(), _renderLayer)
        {
            ImageSource = _imageSource;
            TileData = _tileData;
            CollisionLayer = _collisionLayer;
            AutoTile = _autoTile;
        }
    }
}
