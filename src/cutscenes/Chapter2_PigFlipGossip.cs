/*
 * Runs the pig gossip: the pigs found in the level speak lines in turn until the party flag is set
 * or the level changes. Line i comes from parsing the enum name "NPC_PigFlipParty_Gossip_"
 * followed by i, and it is anchored above pig i, so the pig count and the numbered lines have to
 * match.
 */
using Dad;
using DadQuest.src.components;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using System.Collections;
using System.Collections.Generic;

namespace DadQuest.src.cutscenes
{
    /// <summary>
    /// Gossip pigs speak in turn, looping until the party flag is set or their level is left.
    /// </summary>
    public class Chapter2_PigFlipGossip : Sequence
    {
        protected override IEnumerator Timeline()
        {
            if (!Flags.GetBool(FlagType.PigFlipPartyComplete))
            {
                var gossipScene = LevelManager.CurrentLevelScene;
                var gossipPigs = gossipScene.FindGameObjectsOfType(typeof(GossipPigNPC));
                int i = 0;

                // Both exit conditions are checked only between lines, after a line completes and
                // its pause ends.
                while(!Flags.GetBool(FlagType.PigFlipPartyComplete) && LevelManager.CurrentLevelScene == gossipScene)
                {
                    var enumName = "NPC_PigFlipParty_Gossip_" + i;
                    // Enum.Parse throws if no member has this name.
                    var sequence = new AnchoredTextSequence((ConversationTextEnum)System.Enum.Parse(typeof(ConversationTextEnum), enumName), TextSequenceType.Regular, TextSequencePriorityType.Passive, gossipPigs[i], new Vector2(0.0f, -25.0f));

                    Sequence.Start(sequence);
                    while (!sequence.Complete)
                        yield return null;

                    // Pauses 0.1 to 0.8 seconds, then advances the index with RolloverMax against
                    // the last pig's index.
                    yield return Coroutine.Wait(DadMath.RandomRange(0.1f, 0.8f));
                    i = DadMath.RolloverMax(i + 1, gossipPigs.Count - 1);
                }
            }
        }
    }
}
