/// <summary>
/// Holds the player's and competitor's scores for one set.
/// </summary>
[System.Serializable]
public class ScoreSet {
	public int _playerScore;
	public int _competitorScore;

	public ScoreSet(int s1, int s2) {
		_playerScore = s1;
		_competitorScore = s2;
	}

}
