/*
 * Holds only a reward's type; toy rewards are built as TrialsTowerRewardToy, which TrialsTower
 * stores in this type's place.
 */
namespace DadQuest.src.levelgeneration
{
    public class TrialsTowerReward
    {

        public TowerRewardType Type;

        public TrialsTowerReward(TowerRewardType _type)
        {
            Type = _type;
        }
    }

}
