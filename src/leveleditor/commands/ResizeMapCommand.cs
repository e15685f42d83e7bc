/*
 * An undoable map resize. Execute resizes the map to the new column and row counts, Undo restores
 * the previous counts given at construction, and each call logs the new size to the console.
 */
using System;

namespace DadQuest.src.leveleditor.commands
{
    public class ResizeMapCommand : Dad.Command
    {
        private LEMap m_map;

        private int m_numColumns;
        private int m_numRows;

        private int m_prevColumns;
        private int m_prevRows;

        /// <summary>
        /// The caller must pass the previous size before the map changes, because Undo uses these
        /// stored values rather than reading them from the map.
        /// </summary>
        public ResizeMapCommand(LEMap _map, int _numColumns, int _numRows, int _prevColumns, int _prevRows)
        {
            m_map = _map;

            m_numColumns = _numColumns;
            m_numRows = _numRows;
            m_prevColumns = _prevColumns;
            m_prevRows = _prevRows;
        }

        public override void Execute()
        {
            m_map.Resize(m_numColumns, m_numRows);
            Console.WriteLine("EXECUTE: map resized to " + m_numColumns + " , " + m_numRows);
        }

        public override void Undo()
        {
            m_map.Resize(m_prevColumns, m_prevRows);
            Console.WriteLine("UNDEO: map resized to " + m_prevColumns + " , " + m_prevRows);
        }
    }
}
