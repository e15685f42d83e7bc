/*
 * Static hub for the background editor that holds the scene, the form and a command stack. Init
 * must be called first, because ExecuteCommand and NewChunk use the fields it sets.
 */
using Newtonsoft.Json;
using DadQuest.src.bgeditor.commands;

namespace DadQuest.src.bgeditor
{
    public static class BGEditor
    {
        private static BGChunkEditorScene m_scene;
        private static BGEditorForm m_form;

        private static Dad.CommandStack m_commandStack;

        public static BGChunkEditorScene Scene { get { return m_scene; } }
        public static BGEditorForm Form { get { return m_form; } }

        internal static void Init(BGChunkEditorScene _scene, BGEditorForm _form)
        {
            m_scene = _scene;
            m_form = _form;
            // Each call to Init starts a fresh stack, so any earlier commands are dropped.
            m_commandStack = new Dad.CommandStack(100);
        }

        /// <summary>
        /// Goes through the shared command stack, which Init sets.
        /// </summary>
        public static void ExecuteCommand(Dad.Command _command)
        {
            m_commandStack.Execute(_command);
        }

        public static void NewChunk()
        {
            // Only the scene is cleared; the command stack stays as it is.
            m_scene.Clear();
        }
    }
}
