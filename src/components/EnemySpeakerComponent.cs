/*
 * Speaker component for enemies that builds an enemy-specific anchored text sequence in place of
 * the base kind and hands it to the sequence runner.
 */
using Microsoft.Xna.Framework;

using Dad;
using Dad.components;
using DadQuest.src.enemies;
using DadQuest.src.ui;

namespace DadQuest.src.components
{
    public class EnemySpeakerComponent : SpeakerComponent
    {
        public EnemySpeakerComponent(ConversationInfo _info) : base(_info) { }

        public override AnchoredTextSequence StartAnchoredConversation(Vector2 _offset, bool _hasMessageBoxTail = true, bool _fullscreenFade = true)
        {
            // A new sequence starts only when not speaking and allowed to begin; otherwise the
            // stored Conversation is returned, and the cast gives null if it is another type.
            if (!IsSpeaking && CanBegin)
            {
                //Create and start conversation
                Conversation = new EnemyAnchoredTextSequence(ConversationInfo, GameObject, _offset, _fullscreenFade);
                Dad.Sequence.Start(Conversation);
            }

            return (Conversation as EnemyAnchoredTextSequence);
        }
    }
}
