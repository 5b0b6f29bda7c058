/*
 * Singleton holding the profile of the level currently in play.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour{
	public static LevelManager share;
	public LevelProfile currentLevel;

	private void Awake(){
		share = this;
	}
}
