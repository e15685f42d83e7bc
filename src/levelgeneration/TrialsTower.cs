/*
 * Builds the static reward table from a JSON asset shaped as a list of lists of strings. Each
 * inner list becomes one row of TrialsTowerReward objects, and RewardSelectMenu reads a row by
 * floor number. Each string is a reward type name, and for toys it also carries a toy name after a
 * '|'. Init must run before Rewards is read, because until then the list is null. Any entry that
 * fails to parse throws and stops the load.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DadQuest.src.levelgeneration
{
    public static class TrialsTower
    {
        /// <summary>
        /// Stays null until LoadRewards runs; the outer index is the floor and the inner list holds
        /// that floor's rewards in order.
        /// </summary>
        private static List<List<TrialsTowerReward>> m_rewards;

        public static List<List<TrialsTowerReward>> Rewards
        {
            get
            {
                return m_rewards;
            }
        }

        internal static void Init()
        {
            LoadRewards();
        }

        private static void LoadRewards()
        {
            // A new list is made on each load, so calling Init twice rebuilds the table instead of
            // appending to it.
            m_rewards = new List<List<TrialsTowerReward>>();
            List<List<string>> unparsedRewards = JsonConvert.DeserializeObject<List<List<string>>>(Assets.GetJSON(JsonEnum.TrialsTowerRewards));
            for (int i = 0; i < unparsedRewards.Count; i++)
            {
                m_rewards.Add(new List<TrialsTowerReward>(unparsedRewards[i].Count));

                for (int j = 0; j < unparsedRewards[i].Count; j++)
                {
                    // For example "HeartPiece" splits into one part and becomes a plain reward,
                    // while "Toy|<name>" splits into two parts. Only a Toy entry reads the second
                    // part, so it must have one, and any parts beyond those read are ignored.
                    string[] _reward = unparsedRewards[i][j].Split('|');
                    
                    TowerRewardType _type;

                    // Enum.TryParse without an ignore-case flag matches names exactly and also
                    // accepts numeric strings.
                    if (Enum.TryParse(_reward[0], out _type))
                    {
                        TrialsTowerReward trialsTowerReward;

                        if(_type == TowerRewardType.Toy)
                        {
                            ToyEnum _toyType;

                            if(Enum.TryParse(_reward[1], out _toyType))
                            {
                                trialsTowerReward = new TrialsTowerRewardToy(_toyType);
                            }
                            else
                            {
                                throw new Exception("Failed to parse trials tower toy reward " + _reward[1]);
                            }
                        }
                        else
                        {
                            trialsTowerReward = new TrialsTowerReward(_type);
                        }

                        m_rewards[i].Add(trialsTowerReward);
                    }
                    else
                    {
                        throw new Exception("Failed to parse trials tower reward");
                    }
                    

                }
            }
        }
    }
}
