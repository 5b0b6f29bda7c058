using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one pairing in the bracket: both names, and, once the set counts differ, the winner's head
/// in full colour and medal shown while the loser's head turns gray. Equal scores, such as an
/// unplayed 0–0, leave the state set by OnDisable.
/// </summary>
public class CSMathPanel : MonoBehaviour {
    public Text[] _names;
    public Image[] _heads;
    public Image[] _medals;
    public Color _grayColor;

    public void SetMatchPlayer( CSMatchGroup g, string title ) {
        // Both slots must be filled. An empty player2 would make this throw.
        _names[ 0 ].text = g.player1.name;
        _names[ 1 ].text = g.player2.name;

        if ( g.score1 != g.score2 ) {
            if ( g.score1 > g.score2 ) {
                _heads[0].color = Color.white;
                _heads[1].color = _grayColor;

                _medals[0].gameObject.SetActive( true );
                _medals[1].gameObject.SetActive( false );
            }
            else {
                _heads[0].color = _grayColor;
                _heads[1].color = Color.white;

                _medals[0].gameObject.SetActive( false );
                _medals[1].gameObject.SetActive( true );
            }
        }
    }

    /// <summary>
    /// Resets both slots so a reused panel starts blank, white and without medals.
    /// </summary>
    void OnDisable() {
        for ( int i = 0; i < 2; i++ ) {
            _names[i].text = "???";
            _heads[i].color = Color.white;
            _medals[i].gameObject.SetActive( false );
        }
    }
}
