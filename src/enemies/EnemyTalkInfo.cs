/*
 * Holds a talk chance and possible dialogues; ShouldTalk returns the result of DadMath.Roll on
 * TalkChance.
 */
using Microsoft.Xna.Framework;

using Dad;
using Dad.components;
using DadQuest.src.events;
using DadQuest.src.components;

namespace DadQuest.src.enemies
{
    public class EnemyTalkInfo
    {
        public bool ShouldTalk()
        {
            return DadMath.Roll(TalkChance);
        }

        public float TalkChance;
        public ConversationInfo[] PossibleDialogue;
    }
}
