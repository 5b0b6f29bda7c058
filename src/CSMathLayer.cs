/*
 * Builds the bracket view from CSMatchCore's three rounds and tells the player what happens next.
 * If the player has advanced, the return button is hidden. After a delay, the other groups are
 * simulated and the match scene for the current sceneID is loaded. If the player is out, the
 * return button is shown. At END, a win pays the prize, and a loss in the final pays back the
 * entry fee.
 */
using UnityEngine;

public class CSMathLayer : MonoBehaviour {
    public CSMathPanel[] _panels1;
    public CSMathPanel[] _panels2;
    public CSMathPanel _panels3;

    public GameObject _returnButton;

    public GameObject _dialogPrefab;

    void OnEnable() {
        // The message dialog is created fresh on every enable and attached under this layer.
        var dg = Object.Instantiate( _dialogPrefab ).GetComponent<TextDialogPanel>();

        dg.transform.parent = transform;

        var groups1 = CSMatchCore.share.QuarterfinalGroups;

        for ( int i = 0; i < groups1.Count; i++ ) {
            // One panel per group, so _panels1 needs four entries and _panels2 needs two.
            _panels1[ i ].SetMatchPlayer( groups1[ i ], "1/4" );
        }

        var groups2 = CSMatchCore.share.SemifinalGroups;

        for ( int i = 0; i < groups2.Count; i++ ) {
            _panels2[ i ].SetMatchPlayer( groups2[ i ], "1/2" );
        }

        var groups3 = CSMatchCore.share.FinalGroups;

        for ( int i = 0; i < groups3.Count; i++ ) {
            // Only one final panel exists, so each final group overwrites it. There is a single
            // final group.
            _panels3.SetMatchPlayer( groups3[ i ], "Final" );
        }

        if ( CSMatchCore.share ) {
            if ( CSMatchCore.share.Promoted ) {
                _returnButton.SetActive( false );

                if ( CSMatchCore.share.Status == CSStatus.QUARTERFINAL ) {
                    Debug.Log( "1/4 赛开始！" );

                    dg.SetText( "Semi-Final I will begin!" );
                }
                else {
                    Debug.Log( "恭喜进入下一轮！" );

                    dg.SetText( "Congratulations! You will move to next round!" );
                }

                StartCoroutine( MatchOver() );
            }
            else {
                _returnButton.SetActive( true );

                if ( CSMatchCore.share.Status == CSStatus.END ) {
                    if ( CSMatchCore.share.ChallengeSuccess ) {
                        Debug.Log( "夺取总冠军" );

                        dg.SetText( "Congratulations! You won the tourament!" );

                        // Prize and entry-fee tables are indexed by sceneID - 1, matching the fee
                        // charged in CSMatchStart.
                        GlobalData.share.AddUserMoney( MoneyType.Coin, GlobalData.share.GetTouramentPrize( GameManager.share.sceneID - 1 ) );
                    }
                    else {
                        Debug.Log( "获取亚军" );

                        dg.SetText( "Congratulations! You won the runner up!" );

                        GlobalData.share.AddUserMoney( MoneyType.Coin, GlobalData.share.GetTouramentEntryFee( GameManager.share.sceneID - 1 ) );
                    }
                }
                else {
                    Debug.Log( "很遗憾！晋级失败！" );

                    dg.SetText( "You lose! Try again win the reward!" );
                }
            }
        }
    }

    System.Collections.IEnumerator MatchOver() {
        yield return new WaitForSeconds( 3 * Time.timeScale );

        CSMatchGroup g = CSMatchCore.share.MyselfGroup();

        if ( g != null ) {
            // The other groups must be settled before the player's match starts. The scene loaded
            // is "S" followed by the scene id.
            CSMatchCore.share.DoAI();

            GameManager.share.playMode = ControllerMode.Tourament;

            GameSceneManager.share.Loading( "S" + GameManager.share.sceneID );
        }
    }

    public void ReturnBtonCallback() {
        GlobalData.share.RemoveCSMatchCore();
    }

    public void SetIndex( int index ) {

    }
}
