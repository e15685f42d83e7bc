// Something the player can do with an object in reach, offered to PlayerInteractQueue each frame.
using Dad;

namespace DadQuest.src
{
    /// <summary>
    /// Kinds of interaction, in rising priority.
    /// </summary>
    public enum InteractionType
    {
        Normal
    }
}

namespace DadQuest.src.player
{
    /// <summary>
    /// An action of an object that the player can trigger. When several are offered in one frame,
    /// the queue runs the one with the highest Priority.
    /// </summary>
    public class Interaction
    {
        public GameObject InteractObject { get; private set; }
        public InteractAction Action { get; private set; }
        public int Priority { get; private set; }

        public Interaction(GameObject _interactObject, InteractAction _action, int _priority = 0)
        {
            InteractObject = _interactObject;
            Action = _action;
            Priority = _priority;
        }

        public Interaction(GameObject _interactObject, InteractAction _action, InteractionType _type)
            : this(_interactObject, _action, (int)_type)
        {
        }
    }
}
