/// <summary>
/// Lists the trials tower's rooms: one bottom, ten challenge, two rest and one top room; Tower_Num,
/// valued 14, equals their count.
/// </summary>
public enum TowerEnum
{
    TrialsTower_Bottom_0,
    TrialsTower_Challenge_0,
    TrialsTower_Challenge_1,
    TrialsTower_Challenge_2,
    TrialsTower_Challenge_3,
    TrialsTower_Challenge_4,
    TrialsTower_Challenge_5,
    TrialsTower_Challenge_6,
    TrialsTower_Challenge_7,
    TrialsTower_Challenge_8,
    TrialsTower_Challenge_9,
    TrialsTower_Rest_0,
    TrialsTower_Rest_1,
    TrialsTower_Top_0,
    Tower_Num
}
