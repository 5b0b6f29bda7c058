/*
 * Shop overlay with a main menu and coin, cash, ball and energy sub-panels, shown through a shared
 * PanelManager. The static share is set in Awake. _mainIn records whether the shop was entered
 * through its main menu, and Return uses it to choose between going back to that menu and closing.
 * RechargeEvent plays a shower of coin or cash icons falling across the screen.
 */
using Adunion;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : MonoBehaviour {
    public static ShopPanel share;

    public PanelManager _menuManager;
    public Animator _mainMenu;
    public Animator _cashPanel;
    public Animator _coinPanel;
    public Animator _ballPanel;
    public Animator _energyPanel;

    public GameObject _coinPrefab;
    public GameObject _cashPrefab;

    /// <summary>
    /// Set only by OpenPanel(0) and cleared on disable, so each new opening starts out false.
    /// </summary>
    bool _mainIn;

    void Awake() {
        share = this;
    }

    void OnEnable() {
        // Moves the shop last among its siblings, so it draws over them.
        transform.SetAsLastSibling();
    }

    void OnDisable() {
        _mainIn = false;
    }

    /// <summary>
    /// Indices 0 to 4 select the main, coin, cash, ball and energy panels. Other values do nothing.
    /// Only 0 to 2 call HiddenVideoIcon.
    /// </summary>
    public void OpenPanel( int index ) {
        switch ( index ) {
            case 0:
                _mainIn = true;
                _menuManager.OpenPanel( _mainMenu );
                Debug.Log("+++ ---------------- _mainMenu");

                Adunion4Unity.Instance.HiddenVideoIcon();
                break;
            case 1:
                _menuManager.OpenPanel( _coinPanel );
                Debug.Log("+++ ------------------ _coinPanel");

                Adunion4Unity.Instance.HiddenVideoIcon();
                break;
            case 2:
                _menuManager.OpenPanel( _cashPanel );
                Adunion4Unity.Instance.HiddenVideoIcon();

                Debug.Log("+++ ------------------- _cashPanel");

                break;
            case 3:
                _menuManager.OpenPanel( _ballPanel );

                break;
            case 4:

                _menuManager.OpenPanel( _energyPanel );

                break;
        }
    }

    public void Return() {
        GameSoundController.share.PlayButton();

        // When entered through the main menu, Return closes the shop from the main menu and
        // returns to the main menu from a sub-panel. When a sub-panel was opened directly, Return
        // closes the shop.
        if ( _mainIn ) {
            if ( _mainMenu.gameObject.activeSelf ) {
                gameObject.SetActive( false );
            }
            else {
                _menuManager.OpenPanel( _mainMenu );
            }
        }
        else {
            gameObject.SetActive( false );
        }
    }

    public void RechargeEvent( MoneyType type ) {
        GameSoundController.share.PlayGetCoins();

        // Only Cash uses the cash icon. Every other money type uses the coin icon.
        if ( type == MoneyType.Cash ) {
            StartCoroutine( RecharSuccess( _cashPrefab ) );
        }
        else {
            StartCoroutine( RecharSuccess( _coinPrefab ) );
        }
    }

    System.Collections.IEnumerator RecharSuccess( GameObject prefab ) {
        // Spawns one icon per frame, so 50 icons take 50 frames.
        const int iconCount = 50;
        // Screen.width / 2 is integer division before the float conversion, so a width of 1081
        // gives 540.
        float halfWidth = Screen.width / 2;
        float halfHeight = Screen.height / 2;

        for ( int i = 0; i < iconCount; i++ ) {

            GameObject imgAward = Instantiate( prefab );
            imgAward.transform.SetParent( transform, false );

            float posX = Random.Range( -halfWidth, halfWidth );

            // Starts at a random local x across the screen width, at the top edge relative to this
            // panel.
            imgAward.transform.localPosition = new Vector3( posX, halfHeight, 0 );

            float time = Random.Range( 0.3f, 0.8f );

            // Moves the icon linearly to world Y = -10 over 0.3 to 0.8 seconds, then destroys it.
            Tween tween = imgAward.GetComponent<Image>().rectTransform.DOMoveY( -10, time, false ).SetEase( Ease.Linear );

            tween.OnComplete( () => {
                Destroy( imgAward );
            } );

            yield return null;
        }
    }
}
