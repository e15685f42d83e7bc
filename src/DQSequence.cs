/*
 * An abstract subclass of Sequence that adds no members of its own.
 */
using Dad;

namespace DadQuest.src
{
    public abstract class DQSequence : Sequence
    {

    }
}
