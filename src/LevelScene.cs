/*
 * Level-select screen: shows a banner ad while enabled, opens the reward panel on request and
 * grants video rewards.
 */
using UnityEngine;

public class LevelScene : MonoBehaviour{
	
    public static bool videoDialog = false;         //请求打开广告

	public PanelManager panelMgr;
	public Animator rewardCenter;

	private void Start(){
		//如果旧的关卡ID为-1 与新关卡ID也为-1
		if(GameManager.share.fromLevel == -1 && GameManager.share.toLevel == -1){
            //返回关卡界面
            if(GameSDKManager.share.HasVideo() && !RewardCore.share.isGetAllTodayReward()) {
                // When returning with no level transition, this check only logs.
                Debug.Log("+++ Do not show video panel");
            }
		}
	}

    private void Update() {
        // The static flag lets any code request the reward panel; Update clears it before opening,
        // so each request opens the panel once on the next frame.
        if(videoDialog) {
            videoDialog = false;
            panelMgr.OpenSubPanel(rewardCenter);
        }
    }

	private void OnEnable() {
        Debug.Log("+++ LevelScene.Enable");
		//显示关卡广告
		Adunion4Unity.Instance.ShowBanner("8");
	}

	//退出关卡界面，关闭广告
	private void OnDisable(){
        Debug.Log("+++ ------------- LevelScene.OnDisable");
		Adunion4Unity.Instance.CloseBanner();
	}

	//点击”领取“的回调
	public void VideoCallback_First(){
		int sun = PlayerPrefs.GetInt("sun",1);
		int fire = PlayerPrefs.GetInt("fire",3);
		// With the defaults sun 1 and fire 3, the first reward gives the sun ball. The next three
		// count fire down 3→2→1→0, and the last of them grants the fire ball. Every later reward
		// pays 500 coins and 5 cash.
		if(sun>0){
			//显示sun按钮
			PlayerPrefs.SetInt("sun",0);
			Adunion4Unity.Instance.Toast("Congratulation! Get the sun ball !");
			Adunion4Unity.Instance.ShowFirstIcon();
		}else if(fire > 1){
			Adunion4Unity.Instance.Toast("Left: " + (fire-1) + "  to get the fire ball !");
			PlayerPrefs.SetInt("fire",fire-1);
			Adunion4Unity.Instance.ShowFirstIcon();
		}else if(fire > 0){
			//显示fire按钮
			PlayerPrefs.SetInt("fire",fire-1);
			Adunion4Unity.Instance.Toast("Congratulation! Get the fire ball !");
			Adunion4Unity.Instance.ShowFirstIcon();
		}else{
			//加钱
			GlobalData.share.AddUserMoney(MoneyType.Coin,500);
			GlobalData.share.AddUserMoney(MoneyType.Cash,5);
			Adunion4Unity.Instance.Toast("Congratulation! Get 500 coins and 5 cash !");
		}
	}
}
