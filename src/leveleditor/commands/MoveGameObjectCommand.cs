// MoveGameObjectCommand: an editor object dragged from one place to another, undoable.
using Dad;
using DadQuest.src.events;
using Microsoft.Xna.Framework;

namespace DadQuest.src.leveleditor.commands
{
    /// <summary>
    /// Puts an object at its new position, or on Undo back at its old one, and tells listeners
    /// (such as the object instance window's X and Y fields) that it moved.
    /// </summary>
    public class MoveGameObjectCommand : Command
    {
        private GameObject m_gameObject;
        private Vector2 m_oldPosition;
        private Vector2 m_newPosition;

        public MoveGameObjectCommand(GameObject _gameObject, Vector2 _oldPosition, Vector2 _newPosition)
        {
            m_gameObject = _gameObject;
            m_oldPosition = _oldPosition;
            m_newPosition = _newPosition;
        }

        public override void Execute()
        {
            MoveTo(m_newPosition);
        }

        public override void Undo()
        {
            MoveTo(m_oldPosition);
        }

        private void MoveTo(Vector2 _position)
        {
            Vector2 from = m_gameObject.Position;
            m_gameObject.Position = _position;
            EventManager.FireEvent(new GameObjectMovedEvent(EventType.GameObjectMoved, m_gameObject, from, _position));
        }
    }
}
