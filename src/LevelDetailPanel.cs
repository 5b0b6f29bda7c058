/*
 * A one-shot popup for a single stage. Init fills its title, description and artwork from a
 * LevelProfile. Play spends one energy, flies an energy icon into place, then starts the stage,
 * either restarting the running game or setting up GameManager and loading the stage's scene. With
 * no energy, the shop opens instead. Hiding the panel destroys it, so each opening needs a fresh
 * instance.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class LevelDetailPanel : MonoBehaviour
{
	public Image titleImage;                    // 标题
	public Sprite[] titleSprite;

	public Image sceneImage;                    // 场地背景
    public Sprite[] sceneSprite;

	public Text stageText;                      // 标题文本
    public Text introText;                      // 介绍文本

    public Button playButton;
    public Button closeButton;
    public Transform energyTag;
    public Transform energyBg;

    GameObject _shop;
    LevelProfile _profile;

    System.Action _closeListener;

    void Awake()
    {
        // Looks up the Shop child of the Canvas-tagged object once; Play opens it when energy runs
        // out.
        _shop = GameObject.FindGameObjectWithTag("Canvas").transform.Find("Shop").gameObject;
    }

    // 装载
    void OnEnable()
    {
        this.transform.SetAsLastSibling();
    }

	void OnDisable()
	{
		// Any deactivation destroys the panel, including CloseDialog and the in-game StartGame
		// path.
		Destroy(gameObject);
	}

	void Start()
	{
		this.transform.localPosition = new Vector3(1, 1, -20);
		this.transform.localScale = Vector3.one;

		RectTransform rt = this.gameObject.GetComponent<RectTransform>();
		rt.sizeDelta = new Vector2(4, 4);
	}

	public void Init(LevelProfile profile)
	{
        _profile = profile;

        stageText.text = "Stage " + _profile.id;
		introText.text = _profile.Describe ();
		// Type value 1 maps to sprite 0. The clamp keeps the index in 0–4, so both sprite arrays
		// need at least five entries.
		int index = (int)profile.singleType - 1;
        index = Mathf.Clamp(index, 0, 4);
		titleImage.sprite = titleSprite [index];
		sceneImage.sprite = sceneSprite [index];

		titleImage.SetNativeSize ();                                    
	}

    public void AddCloseListener(System.Action listener)
    {
        _closeListener = listener;
    }

    public void CloseDialog()
	{
        GameSoundController.share.PlayButton();
		// Destroy takes effect at the end of the frame, so the close listener below still runs
		// after deactivation.
		gameObject.SetActive(false);
        if(_closeListener != null)
        {
            _closeListener();
        }
    }

    public void Play()
    {
        GameSoundController.share.PlayStart();

        // With 0 energy the shop opens at page 4, and no energy is spent and no game starts.
        if(EnergyAssistant.share.EnergyCount == 0)
        {
            _shop.SetActive(true);
            ShopPanel.share.OpenPanel(4);
        }
        else
        {
            EnergyAssistant.share.AddEnergy(-1);
            // Both buttons are disabled so a second click cannot spend energy again while the icon
            // flies.
            playButton.interactable = false;
            closeButton.interactable = false;

            energyTag.gameObject.SetActive(true);
            // On unscaled time, so it also ends when the stage panel opens over a paused game.
            energyTag.DOMove(energyBg.position, 1).SetEase(Ease.InBack).SetUpdate(true).SetAutoKill(true).OnComplete(() =>
            {
                StartGame();
            });
        }
    }

    public void StartGame()
    {
        if (GameController.share != null)
        {
            gameObject.SetActive(false);
            GameController.share.StartGame();
        }
        else
        {
            GameManager.share.playMode = ControllerMode.Single;
            GameManager.share.singleModeType = _profile.singleType;
            // The scene name comes straight from the type's numeric value: value 3 loads "S3".
            GameManager.share.sceneID = (int)_profile.singleType;
            GameManager.share.singleTargetType = SingleTargetType.Level;
            GameManager.share.currentLevel = _profile;
            GameManager.share.currentTask = null;

            GameSceneManager.share.Loading("S" + GameManager.share.sceneID);
        }
    }
}
