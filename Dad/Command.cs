/*
 * Keeps an undo history. CommandStack runs each command and records it in a bounded list of done
 * commands. As Undo and Redo are called, commands move between that list and a redo stack.
 * Subclasses supply the actual Execute and Undo work.
 */
using System.Collections.Generic;

namespace Dad
{
    /// <summary>An edit that can be done and undone.</summary>
    public class Command
    {
        public virtual void Execute()
        {
        }

        public virtual void Undo()
        {
        }
    }

    /// <summary>Done commands, undone and redone in order; holds at most its capacity.</summary>
    public class CommandStack
    {
        private readonly int m_capacity;
        private readonly LinkedList<Command> m_done = new LinkedList<Command>();
        private readonly Stack<Command> m_undone = new Stack<Command>();

        public CommandStack(int _capacity)
        {
            m_capacity = _capacity;
        }

        public void Execute(Command _command)
        {
            _command.Execute();
            m_done.AddLast(_command);
            // With capacity 2, executing A, B and C drops A, so only C and B can be undone. A
            // capacity of zero keeps nothing.
            if (m_done.Count > m_capacity)
                m_done.RemoveFirst();
            // A new command discards the redo history.
            m_undone.Clear();
        }

        public void Undo()
        {
            if (m_done.Count == 0)
                return;
            Command command = m_done.Last.Value;
            m_done.RemoveLast();
            command.Undo();
            m_undone.Push(command);
        }

        public void Redo()
        {
            if (m_undone.Count == 0)
                return;
            Command command = m_undone.Pop();
            command.Execute();
            // Redo does not trim to capacity. It only puts back commands that Undo removed, so the
            // count never exceeds the capacity.
            m_done.AddLast(command);
        }
    }
}
