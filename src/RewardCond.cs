/// <summary>
/// What a single-player round has earned towards its coin reward: one coin per point, per clear
/// goal and per hoop goal.
/// </summary>
public class RewardCond
{
	public int score;
	public int clearGoals;
	public int hoopGoals;

	public void ResetCond()
	{
		score = 0;
		clearGoals = 0;
		hoopGoals = 0;
	}

	public int GetReward()
	{
		return score + clearGoals + hoopGoals;
	}
}
