/*
 * Lists the stored best score for each of the first six single-mode types, and starts a free
 * single-mode game of a chosen type.
 */
using UnityEngine;
using UnityEngine.UI;

public class SinglePlayerPage : MonoBehaviour {

    public Text[] records;

    private void OnEnable()
    {
        // Types 0 to 5 are read, so records needs at least six entries.
        for (int i = 0; i < 6; i++)
        {
            int s = GlobalData.share.GetSingleRecord((SingleType)i);
            records[i].text = s.ToString();
        }
    }

    public void GotoScene(int type)
    {
        // 用于单机模式选关
        GameManager.share.currentTask = null;
        // Clearing task and stage distinguishes this free game from stage play, which sets
        // currentLevel.
        GameManager.share.currentLevel = null;

        GameManager.share.playMode = ControllerMode.Single;
        GameManager.share.singleModeType = (SingleType)type;
        // Type 2 loads "S3", and every type above 4 shares scene 5.
        GameManager.share.sceneID = Mathf.Clamp(type, 0, 4) + 1;
        GameSceneManager.share.Loading("S" + GameManager.share.sceneID);
    }

}
