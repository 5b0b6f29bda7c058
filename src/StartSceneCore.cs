/*
 * Runs the start screen: on start it plays the out-of-game music, shows the banner and reports a
 * new-player event. Its public callbacks serve the more-games and play buttons. Play loads the
 * guide scene while the New_Guide pref is 1, its default when unset, and opens the main menu
 * otherwise.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// 开始界面按钮回调动作
public class StartSceneCore : MonoBehaviour {

	public PanelManager panelManager;
	// Use this for initialization
	void Start () {

        GameBMGController.share.PlayOutGame();

        GameSDKManager.share.ShowBanner(true);
        if (PlayerPrefs.GetInt("New_Guide", 1) == 1)
        {
            GameSDKManager.share.UmengOnEventValue("newplayer", "enter", "1", 1);
        }
    }

    public void MoreGameBtnCallback()
    {
        GameSoundController.share.PlayButton();
        GameSDKManager.share.ShowMore();
    }

    //play
    public void PlayBtnCallback()
    {
        GameSoundController.share.PlayStart();
        //new guid mode.
        if (PlayerPrefs.GetInt("New_Guide", 1) == 1)
        {
            GameManager.share.playMode = ControllerMode.NewGuide;

            GameSceneManager.share.Loading("S2");
            GameSDKManager.share.UmengOnEventValue("newplayer", "play", "1", 1);
        }
        else
        {
            GameSceneManager.share.GotoMainMenuScene(MenuType.Main);
        }
    }

    // Update is called once per frame
    void Update () {
        // Video availability is checked every frame, and Escape exits through both SDK managers.
        GameSDKManager.share.CheckHasVideo();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameSDKManager.share.ExitGame();
            Adunion4Unity.Instance.ExitGame();
        }
    }

    IEnumerator Wait () {
        yield return new WaitForSeconds (2f);
        GameSceneManager.share.GotoLevelScene (-1, -1);
    }

	public void OnEnable()
	{
        // GameObject.Find only finds active objects, so these three must be active when this
        // component is enabled, or the calls fail on null.
        GameObject.Find("Button_More").SetActive(false);

		Adunion4Unity.Instance.PrintChild(GameObject.Find("Background").transform);

		GameObject.Find("Image").SetActive(false);

        Adunion4Unity.Instance.ShowVideoIcon("title_icon");
	}

	public void OnDisable()
	{
        Debug.Log("+++ ------------------- StartSceneCore.Dis");
		Adunion4Unity.Instance.HiddenVideoIcon ();
	}
}
