/// <summary>
/// Holds one side's state in a match: its shooter, its name, score and energy UI, and counters for
/// shots, goals and bonuses. Setters for score, multiplier, energy and bonus state update the
/// linked UI straight away, and the bonus setter also switches the shooter's fire mode. These
/// setters need their UI references and, for EnergyBonus, the shooter to be assigned before use.
/// Reset returns every value to its starting state and clears the shooter's balls.
/// </summary>
[System.Serializable]
public class GamePlayer {
	public ShootBase shootor;

	public UnityEngine.UI.Text nameText;
	public UnityEngine.UI.Text scoreText;
	public EnergyBar energyBar;

	private int _posIndex;

	//成绩信息
	private int _score;
	public int Score {
        set {
			_score = value;
			scoreText.text = _score.ToString();
        }

        get {
			return _score;
        }
    }

	//成绩倍数
	private int _scoreFactor = 1;
	public int ScoreFactor {
        set {
			_scoreFactor = value;
			energyBar.SetText("X" + _scoreFactor.ToString());
        }

        get {
			return _scoreFactor;
        }
    }

	//能量信息
	private float _energy;
	public float Energy {
		get {
			return _energy;
		}
        set {
			// Clamped to 0-100, so callers can add or subtract freely and exact checks against 0
			// and 100 work; the bar receives a 0-1 fraction.
			_energy = UnityEngine.Mathf.Clamp(value, 0, 100);
			energyBar.SetProgress(_energy / 100);
        }
    }

	//能量倍数状态
	private bool _energyBonus;
	public bool EnergyBonus {
		get {
			return _energyBonus;
		}
		set {
			_energyBonus = value;
			shootor.BallFire = _energyBonus;
			energyBar.SetStatus(_energyBonus);
		}
	}

	//当前服务位置
	public int PosIndex {
		get {
			return _posIndex;
		}
		set {
			_posIndex = value;
		}
	}

	//投篮个数
	private int _shots;
	public int Shots {
		set {
			_shots = value;
		}
		get {
			return _shots;
		}
	}

	//进球个数
	private int _goals;
	public int Goals {
		set {
			_goals = value;
		}
		get {
			return _goals;
		}
	}

	//完美进球个数
	private int _clearGoals;
	public int ClearGoals {
		set {
			_clearGoals = value;
		}
		get {
			return _clearGoals;
		}
	}

	//彩虹奖励进球个数
	private int _hoopGoals;
	public int HoopGoals {
		set {
			_hoopGoals = value;
		}
		get {
			return _hoopGoals;
		}
	}

	//最大连续进球数
	private int _maxCombs;
	public int MaxCombs {
		set {
			_maxCombs = value;
		}
		get {
			return _maxCombs;
		}
	}

	//最大连续完美进球数
	private int _clearCombs;
	public int ClearCombs {
		set {
			_clearCombs = value;
		}
		get {
			return _clearCombs;
		}
	}

	//彩虹圈奖励次数
	public int[] hoopBonus;

	//得到奖励次数
	public int HoopBonusCount {
		get {
			int i = 0;
			// Sums the bonus counts stored in each slot; an empty array gives 0.
			foreach (int b in hoopBonus) {
				i += b;
			} 
			return i;
		}
    }


	//初始化球
	public void InitBall() {
		shootor.Init();
	}

	//重置球位置
	public void ResetBallPos() {
		shootor.ResetPos();
	}

	public void ResetBallPos(ShootPoint pos, PositionDirection dir) {
		shootor.ResetPos(pos, dir);
	}

	public void ResetBallPos(ShootPoint pos) {
		// A player shooter faces RIGHT and any other type faces LEFT.
		if (shootor.SType == ShootorType.PLAYER) {
			shootor.ResetPos (pos, PositionDirection.RIGHT);
		} else {
			shootor.ResetPos (pos, PositionDirection.LEFT);
		}
	}


	public void Reset() {
		Score = 0;
		ScoreFactor = 1;
		Energy = 0;
		EnergyBonus = false;
		Shots = 0;
		Goals = 0;
		ClearGoals = 0;
		HoopGoals = 0;
		MaxCombs = 0;
		ClearCombs = 0;

        // Entries are zeroed in place, so the array keeps its length.
        for (int i = 0; i < hoopBonus.Length; i++) {
			hoopBonus[i] = 0;
        }
		ClearBalls();
	}

	public void ClearBalls() {
		shootor.ClearBalls();
    }

}
