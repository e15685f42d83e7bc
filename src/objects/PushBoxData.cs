// PushBoxData: the saved state of a push box: how far it was pushed and how it was moving.
using Microsoft.Xna.Framework;
using DadQuest.src.levelgeneration;

namespace DadQuest.src.objects
{
    public class PushBoxData : PersistentData
    {
        /// <summary>True until the box has been placed once; then Offset and Velocity count.</summary>
        public bool FirstInit = true;
        /// <summary>Placed position minus current position.</summary>
        public Vector2 Offset;
        public Vector2 Velocity;
    }
}
