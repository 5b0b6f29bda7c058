/// <summary>
/// The game's enums. Where an int value is read (SingleType records 0..5, GoalType colours and
/// effects, TaskBonusType sprites) the order here is the saved or indexed order.
/// </summary>
public enum ControllerMode
{
	None,
	NewGuide,
	Classic,
	Tourament,
	Single
}

public enum SingleType
{
	NONE = -1,
	CHALLENGE = 0,
	ARCADE = 1,
	TIME_ATTACK = 2,
	NOT_MISS = 3,
	FREE_THROW = 4,
	THREE_POINT = 5,
	TARGET = 6
}

public enum SingleTargetType
{
	None,
	Level
}

public enum MenuType
{
	Main,
	Video,
	CSMath,
	Missions,
	ClassicSelect
}

public enum MoneyType
{
	Coin,
	Cash
}

public enum GameModel
{
	TIME,
	BALL
}

public enum GoalType
{
	CLEAR = 0,
	NORMAL = 1,
	HOOP = 2
}

public enum HoopBonusType
{
	NONE,
	SCORE,
	BALL,
	TIME
}

public enum LevelTargetType
{
	ScoreAtLeast,
	ScoreExactly,
	Bonus,
	Bonus_2P,
	Bonus_4P,
	Bonus_6P,
	Bonus_Ball,
	Bonus_Time,
	GoalsAtLeast,
	ClearGoalsAtLeast,
	HoopGoals,
	MaxCombos,
	ClearCombos,
	FailedShots
}

public enum TaskTargetType
{
	ScoreAtLeast,
	ScoreExactly,
	Bonus,
	Bonus_2P,
	Bonus_4P,
	Bonus_6P,
	Bonus_Ball,
	Bonus_Time,
	GoalsAtLeast,
	ClearGoalsAtLeast,
	HoopGoals,
	MaxCombos,
	ClearCombos,
	FailedShots
}

public enum TaskBonusType
{
	None = 0,
	Coin = 1,
	Cash = 2
}

public enum LevelBonusType
{
	None,
	Coin,
	Cash
}

public enum ShootorType
{
	PLAYER,
	COMPETITOR
}

public enum PositionDirection
{
	CENTER,
	LEFT,
	RIGHT
}

public enum CSStatus
{
	NONE,
	QUARTERFINAL,
	SEMIFINAL,
	FINAL,
	END
}
