/// <summary>
/// Lists the fourteen trials tower definition JSON paths in this order: one bottom floor, ten
/// challenge floors numbered 0 to 9, two rest floors and one top floor. The paths are relative, use
/// escaped backslashes and keep the .JSON extension. The array is public, static and writable, so
/// callers index it directly by position.
/// </summary>
public static class TowerClass
{ 
     public static string[] pathArray = {
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Bottom_0.JSON",
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Challenge_0.JSON",
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Challenge_1.JSON",
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Challenge_2.JSON",
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Challenge_3.JSON",
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Challenge_4.JSON",
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Challenge_5.JSON",
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Challenge_6.JSON",
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Challenge_7.JSON",
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Challenge_8.JSON",
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Challenge_9.JSON",
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Rest_0.JSON",
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Rest_1.JSON",
		"Assets\\json\\levels\\towerDefinitions\\trialsTower\\TrialsTower_Top_0.JSON",
	};
}
