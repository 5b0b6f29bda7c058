/*
 * Builds the task list from Task.all on enable. Its callbacks start a task, claim a reward or pay
 * coins to skip. Claiming and skipping both mark the bonus as taken and rebuild the list, so that
 * row drops out.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class TaskPanel : MonoBehaviour {

    public GameObject _textDialog;
    public GameObject _confirmDialog;
    public GameObject _taskItemPrefab;

    public ScrollRect _scroll;

    private TaskProfile _task;

    private List<GameObject> _itemList = new List<GameObject>();

    private PanelManager _menuMgr;
    private PanelManager _shopPanelMgr;
    private Animator _shopMenu;
    private Animator _goldPanel;

    private int _itemMax = 6; //每次显示item个数

    void Awake()
    {
        // The menu, shop and gold panels are found by the Canvas tag and child names; the
        // insufficient-coin path opens them.
        GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
        _menuMgr = canvas.transform.Find("MenuManager").gameObject.GetComponent<PanelManager>();
        _shopMenu = canvas.transform.Find("Shop").GetComponent<Animator>();
        _shopPanelMgr = _shopMenu.transform.Find("ShopPanelManager").GetComponent<PanelManager>();
        _goldPanel = _shopMenu.transform.Find("Panel_Gold").GetComponent<Animator>();
    }

    void OnEnable()
    {
        RefreshList();
    }

    public void RefreshList()
    {
        foreach (GameObject g in _itemList)
        {
            DestroyImmediate(g);
        }
        _itemList.Clear();

        _scroll.verticalNormalizedPosition = 1F;

        if (Task.all.Count > 0)
        {
            int pagerNo = 1;
            bool searching = true;

            // Ids are scanned in pages of _itemMax. The first page holding any unclaimed task
            // shows all of its unclaimed tasks, and later pages are skipped. With 14 tasks and 6
            // per page, the pages are 1–6, 7–12 and 13–14 (maxId 19 clamped to 15). If 1–6 are all
            // claimed, the second page shows; if every task is claimed, minId 19 exceeds 14 and
            // the list stays empty.
            while (searching)
            {
                int minId = 1 + _itemMax * (pagerNo - 1);

                if (minId > Task.all.Count)
                {
                    break;
                }

                minId = Mathf.Clamp(minId, 1, Task.all.Count);

                int maxId = minId + _itemMax;

               maxId  = Mathf.Clamp(maxId, 1, Task.all.Count+1);

                for (int i = minId; i < maxId; i++)
                {
                    // Expects keys 1 to Count with no gaps; a missing key throws.
                    if (!Task.all[i].GetBonus)
                    {
                        searching = false;
                        GameObject item = Instantiate(_taskItemPrefab);
                        item.transform.SetParent(_scroll.content);
                        item.transform.localScale = Vector3.one;
                        item.transform.localPosition = Vector3.zero;
                        _itemList.Add(item);

                        TaskItem t = item.GetComponent<TaskItem>();
                        t.InitItem(Task.all[i]);
                        t.GoListener = GoTask;
                        t.GetListener = GetReward;
                        t.SkipListener = SkipTask;
                    }
                }
                pagerNo++;
            }
        }
    }

    public void GoTask(TaskProfile task)
    {
        _task = task;

        GameManager.share.currentTask = _task;
        GameManager.share.currentLevel = null;

        GameManager.share.singleModeType = _task.singleType;

        int modeValue = (int)_task.singleType;

        GameManager.share.playMode = ControllerMode.Single;

        // The scene number is the mode's integer value clamped to 1–5, so 0 loads S1 and 8 loads
        // S5.
        GameManager.share.sceneID = Mathf.Clamp(modeValue, 1, 5);

        GameSceneManager.share.Loading("S" + GameManager.share.sceneID);

        
    }

    public void GetReward(TaskProfile task)
    {
        _task = task;

        // The claim is recorded first. A bonus type other than Cash or Coin pays nothing.
        task.GetBonus = true;

        if (task.bonusType == TaskBonusType.Cash)
        {
            GlobalData.share.AddUserMoney(MoneyType.Cash, task.bonusCount);
        }
        else if(task.bonusType == TaskBonusType.Coin)
        {
            GlobalData.share.AddUserMoney(MoneyType.Coin, task.bonusCount);

        }

        RefreshList();
    }

    public void SkipTask(TaskProfile task)
    {
        // Kept because the confirm callback receives only the dialog and must know which task to
        // skip.
        _task = task;

        ConfirmDialog d = Instantiate(_confirmDialog).GetComponent<ConfirmDialog>();

        d.transform.parent = transform;

        d.SetContent("Are you sure to pay  <color=#c3ff55>" + task.skipCost + "</color>  coins to skip this mission?");

        d.AddConfirmListener(SkipDialogConfirmCallback);

        d.AddCancelListener(SkipDialogCancelCallback);
    }

    public void SkipDialogConfirmCallback(GameObject dialog)
    {

        int coin = GlobalData.share.GetUserMoney(MoneyType.Coin);

        // When coins are short, the shop's gold panel opens, nothing is deducted and the dialog
        // stays open.
        if (coin < _task.skipCost)
        {
            _menuMgr.OpenSubPanel(_shopMenu);
            _shopPanelMgr.OpenPanel(_goldPanel);
            return;
        }

        GlobalData.share.AddUserMoney(MoneyType.Coin, -_task.skipCost);

        // A skipped task is marked claimed without paying its bonus, which removes it from the
        // list.
        _task.GetBonus = true;

        RefreshList();
        dialog.SetActive(false);
    }

    public void SkipDialogCancelCallback(GameObject dialog)
    {
       
    }
}
