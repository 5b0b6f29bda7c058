/*
 * Shows the end-of-match result screen from the three score sets held by the
 * ChampionshipsController. It marks the winner with a tag, frame and particle effect, and puts a
 * cup on each set the player or the competitor won. It counts set wins and shows those counts as
 * sprites. It then writes the counts into the player's current CSMatchGroup and, after a short
 * delay, moves the bracket forward and returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pair of text fields for one set's score row.
/// </summary>
[System.Serializable]
public class ScoreBar {
    public Text playerScoreText;
    public Text competitorScoreText;
}

/// <summary>
/// Widgets for one side of the result screen, either the player's or the competitor's.
/// </summary>
[System.Serializable]
public class CSOverInfo {
    public Image _winTag;
    public Image _winRect;
    public ParticleSystem _particle;
    public Image _headImage;
    /// <summary>
    /// One cup image per set, indexed like the controller's score sets.
    /// </summary>
    public Image[] _cupImage;
}

public class CSGameOverLayer : MonoBehaviour {
    public ChampionshipsController _controller;
    public Sprite _victorSprite;
    public Sprite _defeatSprite;
    public Sprite _cupSprite;
    public Sprite _headSprite;
    /// <summary>
    /// Indexed by a set-win count from 0 to 3, so it needs at least four sprites.
    /// </summary>
    public Sprite[] _scoreSprites;

    public Image _resultTag;
    public Image _playerWin;
    public Image _competitorWin;
    public CSOverInfo _player;
    public CSOverInfo _competitor;
    public ScoreBar[] _scoreBars;

    void OnEnable() {
        Debug.Log( "+++ CSGameOverLayer" );

        if ( _controller.IsPlayerWin ) {
            _resultTag.sprite = _victorSprite;
            _player._winTag.gameObject.SetActive( true );
            _player._winRect.gameObject.SetActive( true );
            _player._particle.Play();
        }
        else {
            _resultTag.sprite = _defeatSprite;
            _competitor._winTag.gameObject.SetActive( true );
            _competitor._winRect.gameObject.SetActive( true );
            _competitor._particle.Play();
        }

        // Runs after the sprite swap so the tag's size matches the victory or defeat art.
        _resultTag.SetNativeSize();

        int playerWinNum = 0;
        int competitorWinNum = 0;

        // Exactly three sets are read, so the controller's score sets, the score bars and both cup
        // arrays need at least three entries. A tied set gets no cup, no colour change and no win.
        for ( int i = 0; i < 3; i++ ) {
            int playerScore = _controller._scoreSets[i]._playerScore;
            int competitorScore = _controller._scoreSets[i]._competitorScore;

            _scoreBars[i].playerScoreText.text = playerScore.ToString();
            _scoreBars[i].competitorScoreText.text = competitorScore.ToString();

            if ( playerScore > competitorScore ) {
                _player._cupImage[i].sprite = _cupSprite;
                // The loser's score text turns white. For example, a 2–1 set turns the
                // competitor's text white and gives the player a cup.
                _scoreBars[i].competitorScoreText.color = Color.white;

                playerWinNum++;
            }
            else if ( playerScore < competitorScore ) {
                _competitor._cupImage[i].sprite = _cupSprite;
                _scoreBars[i].playerScoreText.color = Color.white;

                competitorWinNum++;
            }
        }

        _playerWin.sprite = _scoreSprites[ playerWinNum ];
        _competitorWin.sprite = _scoreSprites[ competitorWinNum ];

        _playerWin.SetNativeSize();
        _competitorWin.SetNativeSize();

        // The group's slots are fixed by the bracket, so the win counts are written by slot. The
        // player's count goes to score1 only when the player is player1. CSMatchCore later uses
        // these scores to pick the winner.
        CSMatchGroup group = CSMatchCore.share.MyselfGroup();

        if ( group.player1 == CSMatchCore.share.Player ) {
            group.score1 = playerWinNum;
            group.score2 = competitorWinNum;
        }
        else {
            group.score1 = competitorWinNum;
            group.score2 = playerWinNum;
        }

        StartCoroutine( ReturnMenu() );
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so multiplying by Time.timeScale makes the wait about
    /// three real seconds at any non-zero scale. DoGroup must run before the menu loads so the
    /// bracket screen shows the next round.
    /// </summary>
    System.Collections.IEnumerator ReturnMenu() {
        yield return new WaitForSeconds( 3 * Time.timeScale );

        CSMatchCore.share.DoGroup();

        GameSceneManager.share.GotoMainMenuScene( MenuType.CSMath );
    }
}
