/*
 * Drives the matchmaking screen. On enable it registers the tournament core through GlobalData and
 * starts the search sounds. After about three real seconds it waits until the core reports a
 * successful match, then opens the match panel and charges the entry fee.
 */
using System.Collections;
using UnityEngine;

public class CSMatchStart : MonoBehaviour {
    public PanelManager _panelManager;
    public Animator _matchPanel;

    void OnEnable() {
        GlobalData.share.AddCSMatchCore();

        StartCoroutine( Timer() );

        GameSoundController.share.PlayFinding( 0 );

        GameBMGController.share.PlaySearching();
    }

    IEnumerator Timer() {
        yield return new WaitForSeconds( 3 * Time.timeScale );
        StartCoroutine( WaitMatch() );
    }

    IEnumerator WaitMatch() {
        // Polled every frame. If MatchSuccess never turns true, the panel never opens.
        yield return new WaitUntil( () => CSMatchCore.share.MatchSuccess );

        _panelManager.OpenPanel( _matchPanel );

        GameBMGController.share.PlayOutGame();

        // The fee is charged by adding its negative. The fee table is indexed by sceneID - 1.
        GlobalData.share.AddUserMoney( MoneyType.Coin, -GlobalData.share.GetTouramentEntryFee( GameManager.share.sceneID - 1 ) );
    }

    public void Return() {
        GlobalData.share.RemoveCSMatchCore();
    }
}
