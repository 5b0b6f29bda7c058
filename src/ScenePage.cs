/*
 * Shows one selectable scene card with a front and a back side. InitPage fills in the fee, prize,
 * online count and description, then picks the title, front and back sprites by index. A click on
 * the back side flips the card to its front. A click on the front calls the listener set by
 * AddClickListener, or, if there is none, opens the classic match page found in Start. TurnToBack
 * and TurnToFront turn the card edge-on, swap the active side while it cannot be seen, and finish
 * the turn.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ScenePage : MonoBehaviour, IPointerClickHandler
{
	private PanelManager menuMgr;
	private Animator matchPage;
	
	public GameObject _frontSide;
	public GameObject _backSide;

	public Image _titleImage;
	public Image _frontImage;
	public Image _moneyImage1;

	public Image _moneyImage2;
	public Text _moneyCountText;
	public Text _payText;
	public Text _onlineText;
	public Text _descText;
	public Image _backImage;


	/// <summary>
	/// Each sprite array is indexed by the card index, so it needs an entry for every card created.
	/// </summary>
	public Sprite[] _titleSprites;
	public Sprite[] _frontSprites;
	public Sprite[] _backSprites;


	private int _index;

	/// <summary>
	/// Holds a single listener, and a later AddClickListener call replaces the earlier one.
	/// </summary>
	System.Action<int> _clickListener;

	void IPointerClickHandler.OnPointerClick (PointerEventData eventData)
	{
		if (_backSide.activeSelf) 
		{
			TurnToFront ();
		} 
		else 
		{
			OnClick (gameObject);
		}
	}

	private void OnClick(GameObject obj)
	{
		// A page given a listener leaves the choice to it.
		if (_clickListener != null)
		{
			_clickListener(_index);
			return;
		}

		if(menuMgr == null || matchPage==null)
		{
			return;
		}

		//选择竞技比赛
		menuMgr.OpenPanel(matchPage);
		matchPage.GetComponent<ClassicMatchPanel>().SetIndex(_index);
	}

	// Use this for initialization
	void Start () 
	{
		GameObject canvas = GameObject.Find ("Canvas");
		menuMgr = canvas.transform.Find("MenuManager").gameObject.GetComponent<PanelManager>();
		matchPage = canvas.transform.Find("Classic_Match").gameObject.GetComponent<Animator>();
	}

	/// <summary>
	/// Fills the entry fee, the prize, the online count and the description, then the pictures.
	/// </summary>
	public void InitPage(int index, int fee, int prize, int online, string desc)
	{
		_payText.text = fee.ToString("N0");
		_moneyCountText.text = prize.ToString("N0");
		_onlineText.text = online.ToString();
		_descText.text = desc;

		InitPage(index);
	}

	public void AddClickListener(System.Action<int> listener)
	{
		_clickListener = listener;
	}

	public void InitPage(int index)
	{
		_index = index;

		_titleImage.sprite = _titleSprites [index];
		_titleImage.SetNativeSize ();

		_frontImage.sprite = _frontSprites [index];
		_backImage.sprite = _backSprites [index];
	}

	public void TurnToBack()
	{
		if (_backSide.activeSelf)
			return;
		
		// At -90 degrees the card is edge-on, so the side swap in the callback is not seen. The
		// second tween then finishes the turn at -180.
		transform.DOLocalRotate(new Vector3(0f, -90f, 0f), 0.2f).OnComplete(
			() => {
				_frontSide.SetActive(false);
				_backSide.SetActive(true);
				transform.DOLocalRotate(new Vector3(0f, -180f, 0f), 0.2f);
			});
	}
	public void TurnToFront()
	{
		if (_frontSide.activeSelf)
			return;

		transform.DOLocalRotate(new Vector3(0f, -90f, 0f), 0.2f).OnComplete(
			() => {
				_frontSide.SetActive(true);
				_backSide.SetActive(false);
				transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.2f);
			});
	}
}
