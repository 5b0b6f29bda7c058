/*
 * Builds the tournament scene-selection carousel. Awake looks up the menu manager, the CS_Match
 * page and the shop panels under the object tagged Canvas. Start instantiates five ScenePage
 * cards, fills them from the tournament fee and prize tables and hands them to the PageView. A
 * click on a card comes back to SelectScene, which opens the gold shop when coins are short and
 * otherwise records the scene and opens the match page. While this component is enabled, a page
 * change flips every other card back to its front.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 快速单局场景选择页面管理器
/// </summary>
public class CSScenePageManager : MonoBehaviour 
{
	public PageView pageView;
	public GameObject defPage;
	public GameObject dialogPrefab;

	private PanelManager _menuMgr;
	private Animator _matchPage;

	private PanelManager _shopPanelMgr;
	private Animator _shopMenu;
	private Animator _goldPanel;

	void Awake()
	{
		// Each lookup goes by a fixed child name, and a missing child throws here. A missing
		// component only leaves the field null, which SelectScene checks for the menu manager and
		// the match page.
		_menuMgr = GameObject.FindGameObjectWithTag("Canvas").transform.Find("MenuManager").gameObject.GetComponent<PanelManager>();
		_matchPage = GameObject.FindGameObjectWithTag("Canvas").transform.Find("CS_Match").gameObject.GetComponent<Animator>();
		_shopMenu = GameObject.FindGameObjectWithTag("Canvas").transform.Find("Shop").GetComponent<Animator>();
		_shopPanelMgr = _shopMenu.transform.Find("ShopPanelManager").GetComponent<PanelManager>();
		_goldPanel = _shopMenu.transform.Find("Panel_Gold").GetComponent<Animator>();
	}
	void OnEnable()
	{
		if (pageView)
		{
			pageView.OnPageChanged += OnPageChanged;
		}
	}

	void OnDisable()
	{
		if (pageView)
		{
			pageView.OnPageChanged -= OnPageChanged;
		}
	}
	
	// ------------------------------------------------------------------------
	// 页面模块
	// ------------------------------------------------------------------------

	void Start()
	{
		//生成Page
		List<GameObject> list = new List<GameObject>();
		for (int i=0; i<5; ++i)
		{
			GameObject page = Instantiate(defPage);
			list.Add(page);

			int fee  = GlobalData.share.GetTouramentEntryFee(i);
			int prize = GlobalData.share.GetTouramentPrize(i);
			// The online count is a random display value from 100 to 1999, because the integer
			// form of Random.Range excludes its upper bound.
			int online = UnityEngine.Random.Range(100, 2000);
			string desc = string.Empty;
			
			ScenePage sp = page.GetComponent<ScenePage>();
			sp.InitPage(i, fee, prize, online, desc);
			sp.AddClickListener(SelectScene);	
		}
		//初始化Page
		pageView.InitPageWithList(list);
		//跳转到第一个
		pageView.SetPage(0, false);
	}

	void OnPageChanged(int index)
	{
		List<GameObject> list = pageView.GetPageList();
		for (int i=0; i<list.Count; ++i)
		{
			if (i != index)
			{
				ScenePage sp = list[i].GetComponent<ScenePage>();
				sp.TurnToFront();
			}	
		}
	}

	// ------------------------------------------------------------------------
	// 点击进入
	// ------------------------------------------------------------------------

	private void SelectScene(int index)
	{
		if (_menuMgr == null || _matchPage==null)
		{
			return;
		}

		//当玩家的钱不够时
		if (GlobalData.share.GetUserMoney(MoneyType.Coin) < GlobalData.share.GetTouramentEntryFee(index))
		{
			_menuMgr.OpenSubPanel(_shopMenu);
			_shopPanelMgr.OpenPanel(_goldPanel);
			return;
		} 

		// Scene ids start at 1, so the card at index 0 selects scene 1.
		GameManager.share.sceneID = index + 1;
		_menuMgr.OpenPanel(_matchPage);
	}

	private string GetDesc(int index)
	{
		int time  = GlobalData.share.GetTouramentGameTime(index);
		string desc = string.Concat("Player who racks up more DC in ", time.ToString(), " seconds wins."); 
		return desc;
	}

}
