/*
 * A serializable task definition: mode, target, bonus and skip cost. Its finished and claimed
 * flags are stored in PlayerPrefs rather than in the object. Describe builds the rich-text line
 * shown in the task list. Because the flags are keyed by id, every profile or clone sharing an id
 * shares them.
 */
using UnityEngine;
using System;

[Serializable]
public class TaskProfile
{
    public static TaskProfile main;//当前任务信息

    public int taskID;//用来提交任务使用，一局游戏会有很多任务，这个资料代表其中一个。提交了之后恢复为-1

    public int id;

    public SingleType singleType = SingleType.NONE;

    public TaskTargetType targetType;

    public int target;

    public TaskBonusType bonusType = TaskBonusType.None;

    public int bonusCount;

    public int skipCost;

    public TaskProfile GetClone()
    {
        // Shallow copy whose taskID is -1 whatever the source held.
        TaskProfile p = (TaskProfile)MemberwiseClone();
        p.taskID = -1;
        return p;
    }

    //完成状态
    public bool Finished
    {
        set
        {
            // Stored as bool.ToString, so "True" or "False". bool.Parse ignores case, so it reads
            // back correctly, and an unset key falls back to false.
            PlayerPrefs.SetString("Mission_" + id, value.ToString());
        }

        get{

             string str = PlayerPrefs.GetString("Mission_" + id, "false");
             return bool.Parse(str);
        }
    }

    //领取状态
    public bool GetBonus
    {
        set
        {
            // Same string scheme as Finished under a separate key, so claiming and finishing are
            // tracked independently.
            PlayerPrefs.SetString("Mission_GetBonus_" + id, value.ToString());
        }

        get
        {

            string str = PlayerPrefs.GetString("Mission_GetBonus_" + id, "false");
            return bool.Parse(str);
        }
    }

    //描述
    public string Describe()
    {
        string str = string.Empty;

        // Wraps the target in a color tag with spaces. For example, ScoreAtLeast with target 30 in
        // ARCADE gives "Score at least <color=#c3ff55>30</color> points in arcade mode".
        string tag = " <color=#c3ff55>" + target + "</color> ";

        switch (targetType)
        {
            case TaskTargetType.ScoreAtLeast: str += "Score at least" + tag + "points"; break;
            case TaskTargetType.ScoreExactly: str += "Exactly score" + tag + "points"; break;

            case TaskTargetType.Bonus: str += "Get any bonus" + tag + "times"; break;
            case TaskTargetType.Bonus_2P: str += "Collect +2P bonus" + tag + "times";  break;
            case TaskTargetType.Bonus_4P: str += "Collect +4P bonus" + tag + "times";  break;
            case TaskTargetType.Bonus_6P: str += "Collect +6P bonus" + tag + "times"; break;
            case TaskTargetType.Bonus_Ball: str += "Collect ball bonus" + tag + "times";  break;
            case TaskTargetType.Bonus_Time: str += "Collect time bonus" + tag + "times"; break;

            case TaskTargetType.GoalsAtLeast: str += "Goals at least" + tag + "times";  break;
            case TaskTargetType.ClearGoalsAtLeast: str += "Clear goals at least" + tag + "times";  break;
            case TaskTargetType.HoopGoals: str += "Hit hoop & goals" + tag + "times";  break;
            case TaskTargetType.MaxCombos: str += "Goals more than" + tag + "combos";  break;
            case TaskTargetType.ClearCombos: str += "Clear goals more than" + tag + "combos"; break;
            case TaskTargetType.FailedShots: str += "Failed shoot not more than" + tag + "times";  break;
        }

        // Unlisted target types add no text and NONE adds no mode suffix, so an unmatched profile
        // returns an empty string.
        switch (singleType)
        {
            case SingleType.CHALLENGE: str += " in challenge mode"; break;
            case SingleType.ARCADE: str += " in arcade mode"; break;
            case SingleType.TIME_ATTACK: str += " in time attack mode"; break;
            case SingleType.NOT_MISS: str += " in not miss mode"; break;
            case SingleType.FREE_THROW: str += " in free throw mode"; break;
            case SingleType.THREE_POINT: str += " in 3 point mode"; break;
        }

        return str;
    }

}
