/*
 * Builds the classic-mode scene carousel. Awake finds the menu manager, the Classic_Match page and
 * the shop panels under the Canvas-tagged object. Start creates five ScenePage cards from the
 * classic fee, prize and game-time tables and passes them to the PageView, starting at the first
 * page. A card click reaches SelectScene, which opens the gold shop when the player's coins are
 * below the entry fee. Otherwise it opens the match page and hands it the card index. While this
 * component is enabled, turning the carousel flips all other cards to their front side.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 经典场景选择页面管理器
/// </summary>
public class ClassicScenePageManager : MonoBehaviour 
{
	public PageView pageView;
	public GameObject defPage;
	public GameObject dialogPrefab;
	private PanelManager _menuMgr;
	private Animator _matchPage;

	private PanelManager _shopPanelMgr;
	private Animator _shopMenu;
	private Animator _goldPanel;
	/// <summary>
	/// Subscription is tied to enable and disable, so a disabled manager receives no page events
	/// and is never subscribed twice.
	/// </summary>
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

	void Awake()
	{
		_menuMgr = GameObject.FindGameObjectWithTag("Canvas").transform.Find("MenuManager").gameObject.GetComponent<PanelManager>();
		_matchPage = GameObject.FindGameObjectWithTag("Canvas").transform.Find("Classic_Match").gameObject.GetComponent<Animator>();
		
		_shopMenu = GameObject.FindGameObjectWithTag("Canvas").transform.Find("Shop").GetComponent<Animator>();
		_shopPanelMgr = _shopMenu.transform.Find("ShopPanelManager").GetComponent<PanelManager>();
		_goldPanel = _shopMenu.transform.Find("Panel_Gold").GetComponent<Animator>();
	}

	// Use this for initialization
	void Start () 
	{
		//生成Page
		List<GameObject> list = new List<GameObject>();
		for (int i=0; i<5; ++i)
		{
			GameObject page = Instantiate(defPage);
			list.Add(page);

			int fee  = GlobalData.share.GetClassicEntryFee(i);
			int prize = GlobalData.share.GetClassicPrize(i);
			int online = UnityEngine.Random.Range(100, 2000);
			string desc = GetDesc(i);
			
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

	private void SelectScene(int index)
	{
		if (_menuMgr == null || _matchPage==null)
		{
			return;
		}

		//当玩家的钱不够时
		if (GlobalData.share.GetUserMoney(MoneyType.Coin) < GlobalData.share.GetClassicEntryFee(index))
		{
			Debug.Log("金币不足，无法入场");
			_menuMgr.OpenSubPanel(_shopMenu);
			_shopPanelMgr.OpenPanel(_goldPanel);
			return;
		} 

		_menuMgr.OpenPanel(_matchPage);
		// The panel receives the zero-based card index and adds 1 itself to get the scene id.
		_matchPage.GetComponent<ClassicMatchPanel>().SetIndex(index);
	}

	private string GetDesc(int index)
	{
		int time  = GlobalData.share.GetClassicGameTime(index);
		return string.Concat("Player who scores the most points in ", time.ToString(), " seconds wins.");
	}

}
