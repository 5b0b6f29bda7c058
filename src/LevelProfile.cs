/*
 * Serializable description of one level: limits, win target, mode and bonus weights, plus
 * completion flags kept in PlayerPrefs under keys built from id. Describe builds the full
 * rich-text objective sentence, Desc builds a short label without the number, and GetClone
 * produces a working copy marked by levelId -1.
 */
using UnityEngine;

[System.Serializable]
public class LevelProfile{
	public int levelId;									//level id 
	public static LevelProfile main;
	/// <summary>
	/// Per-level key for the Finished and GetBonus flags; Level assigns it from sibling order at
	/// load.
	/// </summary>
	public int id;
	public int limitTime;
    public int limitBall;
	public LevelTargetType targetType;
    /// <summary>
    /// The number the objective is measured against; Describe reads it as a ceiling for FailedShots
    /// and as an exact score for ScoreExactly.
    /// </summary>
    public int target;
    public int bonusCount;

	public SingleType singleType = SingleType.NONE;
    /// <summary>
    /// Five default weights of 20 each, summing to 100.
    /// </summary>
    public int[] bonusProb = new int[5]{ 20, 20, 20, 20, 20 };
    public LevelBonusType bonusType = LevelBonusType.None;

	public LevelProfile GetClone(){
		// MemberwiseClone is shallow: the clone shares the same bonusProb array, so changing its
		// entries changes the source too.
		LevelProfile ins = (LevelProfile)MemberwiseClone();
		// -1 tells a clone apart from the profile it was copied from; id is kept, so both read and
		// write the same saved flags.
		ins.levelId = -1;
		return ins;
	}
	public bool Finished {
		set {
            // Saved as bool.ToString text, "True" or "False", which bool.Parse reads back
            // case-insensitively.
            PlayerPrefs.SetString("Level_"+id, value.ToString());
        }
		get {
            string val = PlayerPrefs.GetString("Level_"+id,"false");
            return bool.Parse(val); 
        } 
	}
    /// <summary>
    /// Same storage scheme as Finished under a separate key, so the bonus can be earned
    /// independently of completion.
    /// </summary>
    public bool GetBonus {
		set {
            PlayerPrefs.SetString("Level_GetBonus_"+id, value.ToString());
        }
		get {
            string val = PlayerPrefs.GetString("Level_GetBonus_"+id,"false");
            return bool.Parse(val); 
        } 
	}
	public string Describe(){
		string s = string.Empty;
        // The target is wrapped in a colour tag for rich-text UI, with a space on each side,
        // because the phrases below end and begin without one.
        string t = string.Concat(" <color=#c3ff55>", target.ToString() , "</color> ");
        // Example: ScoreAtLeast with target 30 in ARCADE gives "Reach score above
        // <color=#c3ff55>30</color> points in arcade mode".
        switch (targetType) {
            case LevelTargetType.ScoreAtLeast:
                s += "Reach score above" + t + "points";
                break;
            case LevelTargetType.ScoreExactly:
                s += "Reach exact score of" + t + "points";
                break;
            case LevelTargetType.Bonus:
                s += "Score with any bonus effects" + t + "times";
                break;
            case LevelTargetType.Bonus_2P:
                s += "Score a goal with 2 points bonus" + t + "times";
                break;
            case LevelTargetType.Bonus_4P:
                s += "Score a goal with 4 points bonus" + t + "times";
                break;
            case LevelTargetType.Bonus_6P:
                s += "Score a goal with 6 points bonus" + t + "times";
                break;
            case LevelTargetType.Bonus_Ball:
                s += "Score a goal with extra ball bonus" + t + "times";
                break;
            case LevelTargetType.Bonus_Time:
                s += "Score a goal with extra time bonus" + t + "times";
                break;
            case LevelTargetType.GoalsAtLeast:
                s += "Score goals at least" + t + "times";
                break;
            case LevelTargetType.ClearGoalsAtLeast:
                s += "Perfect shot at least" + t +"times";
                break;
            case LevelTargetType.HoopGoals:
                s += "Hit backboard & goals" + t + "times";
                break;
            case LevelTargetType.MaxCombos:
                s += "Score goals" + t + "combos";
                break;
            case LevelTargetType.ClearCombos:
                s += "Perfect shot" + t + "combos";
                break;
            case LevelTargetType.FailedShots:
                s += "Failed shoot not more than" + t + "times";
                break;
        }
        // A NONE mode adds no suffix, leaving the objective sentence as built.
        switch (singleType) {
            case SingleType.CHALLENGE:
                s += " in challenge mode";
                break;
            case SingleType.ARCADE:
                s += " in arcade mode";
                break;
            case SingleType.TIME_ATTACK:
                s += " in time attack mode";
                break;
            case SingleType.NOT_MISS:
                s += " in not miss mode";
                break;
            case SingleType.FREE_THROW:
                s += " in free throw mode";
                break;
            case SingleType.THREE_POINT:
                s += " in 3 point mode";
                break;
        }
        return s;
	}

	public string Desc(){
		string b = string.Empty;
        // A label without the target number; target types with no case here, such as FailedShots,
        // return an empty string.
        switch (targetType) {
            case LevelTargetType.ScoreAtLeast:
                b += "Score at least";
                break;
            case LevelTargetType.ScoreExactly:
                b += "Exactly score";
                break;
            case LevelTargetType.Bonus:
                b += "Collect any bonus";
                break;
            case LevelTargetType.Bonus_2P:
                b += "Collect +2P bonus";
                break;
            case LevelTargetType.Bonus_4P:
                b += "Collect +4P bonus";
                break;
            case LevelTargetType.Bonus_6P:
                b += "Collect +6P bonus";
                break;
            case LevelTargetType.Bonus_Ball:
                b += "Collect ball bonus";
                break;
            case LevelTargetType.Bonus_Time:
                b += "Collect time bonus";
                break;
            case LevelTargetType.GoalsAtLeast:
                b += "Score goals at least";
                break;
            case LevelTargetType.ClearGoalsAtLeast:
                b += "Perfect shot at least";
                break;
            case LevelTargetType.HoopGoals:
                b += "Hit backboard & goals";
                break;
            case LevelTargetType.MaxCombos:
                b += "Score goals combos";
                break;
            case LevelTargetType.ClearCombos:
                b += "Perfect shot combos";
                break;
        }
        return b;
	}
}
