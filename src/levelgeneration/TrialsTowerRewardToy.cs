/*
 * A trials tower reward of type Toy that names the toy being granted.
 */
namespace DadQuest.src.levelgeneration
{
    public class TrialsTowerRewardToy : TrialsTowerReward
    {
        public ToyEnum Toy;

        public TrialsTowerRewardToy(ToyEnum _toy) : base(TowerRewardType.Toy)
        {
            Toy = _toy;
        }
    }
}
