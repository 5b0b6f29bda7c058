/*
 * Scene switcher reached through the static share, which the most recent Awake sets. Loading
 * records a target in NextScene and opens LoadingScene. The menu and level helpers set fields on
 * GameManager and MainMenuManager, then open MenuScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSceneManager : MonoBehaviour
{
	/// <summary>
	///Scene Manager 負責場景的切換
	/// </summary>
	public static GameSceneManager share;

	private SMGameEnvironment _smEnvironment;

	/// <summary>
	///即將前往的Scene名稱
	/// </summary>
	private string _nextScene;
	public string NextScene {
		set {
			_nextScene = value;
		}
		get {
			return _nextScene;
		}
	}

	private static int scaleWidth;
	private static int scaleHeight;

	void Awake ()
	{
		share = this;
	}

	void Start ()
	{
	}

	public void Loading (string sceneName)
	{
		// The target scene is only stored here, not loaded.
		NextScene = sceneName;

		SceneManager.LoadScene ("LoadingScene");
	}

	public void GotoScene (string sceneName)
	{
		SceneManager.LoadScene (sceneName);
	}

	public void GotoMainMenuScene (MenuType type = MenuType.Main)
	{
		// Only the video menu triggers the delayed ad call before the switch.
		if (type == MenuType.Video) {
			AdVedioCallBack.Instance.DoDelay("10");
		}
		MainMenuManager.share.currentMenu = type;
		GotoLevelScene ();
	}

	public void GotoLevelScene (int from = -1, int to = -1)
	{
		// -1 for both values is the default used by the main-menu route.
		GameManager.share.fromLevel = from;
		GameManager.share.toLevel = to;
		SceneManager.LoadScene ("MenuScene");
	}

	public void GotoStartScene ()
	{
		SceneManager.LoadScene ("StartScene");
	}

	public void GotoClassicModel ()
	{
	}

	public void GotoSingleModel ()
	{
	}

	public void GotoChampionshipsModel ()
	{
	}

	public static void setDesignContentScale ()
	{
	}

	void OnApplicationPause (bool paused)
	{
		if (paused) {
		
		} else {
			setDesignContentScale ();
		}
	}
}
