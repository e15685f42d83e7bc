/*
 * Gathers the interactions offered during a frame and runs at most one of them on Update. The list
 * is sorted with InteractionSort, the action of its last element is invoked, and the whole list is
 * then cleared, so offers never carry into later frames.
 */
using System.Collections.Generic;
using Dad;
using Dad.input;

namespace DadQuest.src.player
{

	public class PlayerInteractQueue : Component
	{
        private List<Interaction> m_interactions;

        public PlayerInteractQueue(): base()
        {
            m_interactions = new List<Interaction>();
        }

        public void AddInteraction(Interaction _interaction)
        {
            m_interactions.Add(_interaction);
		}

        public override void Update()
        {
            base.Update();
            Interact();
        }

        private void Interact()
        {
            if(m_interactions.Count > 0)
            {
                m_interactions.Sort(new InteractionSort());
                // After sorting, the last element is the one that runs; the others are dropped
                // with the list.
                m_interactions[m_interactions.Count - 1].Action?.Invoke();
                // Like the invoke above, this line guards against a null action.
                Debug.Log("player interaction " + m_interactions[m_interactions.Count - 1].Action?.Method.Name);
                m_interactions.Clear();
            }
        }
    }
}
