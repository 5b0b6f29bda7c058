/*
 * Runs a single-elimination tournament of eight players: the local player and seven generated
 * opponents. A status value steps from NONE through the quarterfinal, semifinal and final to END.
 * Each call to DoGroup builds the next round from the winners of the one before, or settles the
 * final. Groups other than the player's are decided at random by DoAI. The player's own group gets
 * its scores from outside, through MyselfGroup. The static share holds the instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pairing. player1 fills first and player2 second. The scores count sets won.
/// </summary>
public class CSMatchGroup {
    public PlayerInfo player1;
    public PlayerInfo player2;
    public int score1;
    public int score2;
}

public class CSMatchCore : MonoBehaviour {
    public static CSMatchCore share;

    List<PlayerInfo> _players;
    List<CSMatchGroup> _quarterfinalGroups;
    List<CSMatchGroup> _semifinalGroups;
    List<CSMatchGroup> _finalGroups;
    CSStatus _status;
    bool _matchSuccess;
    /// <summary>
    /// True while the player still has a group in the current round.
    /// </summary>
    bool _isPromoted;
    bool _isChallengeSuccess;

    PlayerInfo _player;

    public List<CSMatchGroup> QuarterfinalGroups {
        get {
            return _quarterfinalGroups;
        }
    }

    public List<CSMatchGroup> SemifinalGroups {
        get {
            return _semifinalGroups;
        }
    }

    public List<CSMatchGroup> FinalGroups {
        get {
            return _finalGroups;
        }
    }

    public CSStatus Status {
        get {
            return _status;
        }
    }

    public bool MatchSuccess {
        get {
            return _matchSuccess;
        }
    }

    public bool Promoted {
        get {
            return _isPromoted;
        }
    }

    public bool ChallengeSuccess {
        get {
            return _isChallengeSuccess;
        }
    }

    public PlayerInfo Player {
        get {
            return _player;
        }
    }

    /// <summary>
    /// Returns whichever slot of the player's current group is not the player. It is null when no
    /// round is active or the player is not in it.
    /// </summary>
    public PlayerInfo Competitor {
        get {
            CSMatchGroup g = MyselfGroup();
            PlayerInfo comp = null;

            if ( g != null ) {
                if ( g.player1 != Player ) {
                    comp = g.player1;
                }
                else {
                    comp = g.player2;
                }
            }

            return comp;
        }
    }

    void Awake() {
        share = this;
    }

    void Start() {
        _status = CSStatus.NONE;
        _matchSuccess = false;
        _players = new List<PlayerInfo>();
        _quarterfinalGroups = new List<CSMatchGroup>();
        _semifinalGroups = new List<CSMatchGroup>();
        _finalGroups = new List<CSMatchGroup>();

        _player = GlobalData.share.Player;
        _isPromoted = false;
        _isChallengeSuccess = false;

        // The first call always builds the quarterfinal, because the status has just been set to
        // NONE.
        DoGroup();
    }

    /// <summary>
    /// Each call advances one stage, so it has to be called once per finished round. Calls made at
    /// END change nothing.
    /// </summary>
    public void DoGroup() {
        switch ( _status ) {
            case CSStatus.NONE:
                DoQuarterfinalGroup();
                break;
            case CSStatus.QUARTERFINAL:
                DoSemifinalGroup();
                break;
            case CSStatus.SEMIFINAL:
                DoFinalGroup();
                break;
            case CSStatus.FINAL:
                GameEnd();
                break;
            default:
                break;
        }
    }

    void DoQuarterfinalGroup() {
        _status = CSStatus.QUARTERFINAL;

        _players.Add( _player );

        // Seven opponents plus the player gives eight entrants, which makes four quarterfinal
        // groups. The int Random.Range excludes its upper bound, so ids run from 2222 to 9998.
        for ( int i = 0; i < 7; i++ ) {
            PlayerInfo player = new PlayerInfo();
            player.id = Random.Range( 2222, 9999 ).ToString();
            player.name = "Player" + Random.Range( 111, 999 );
            player.force = 100;

            _players.Add( player );
        }

        // i counts players already placed, not attempts. A random pick that is already in a group
        // is retried without advancing, which shuffles all eight into pairs.
        for ( int i = 0; i < _players.Count; ) {
            int index = Random.Range( 0, _players.Count );

            PlayerInfo info = _players[ index ];

            if ( !IsPlayerInGroup( info, _quarterfinalGroups ) ) {
                AddPlayerToGroup( info, _quarterfinalGroups );
                i++;
            }
        }

        // The player always takes part in the quarterfinal, so promotion starts out true.
        _matchSuccess = true;
        _isPromoted = true;
    }

    void DoSemifinalGroup() {
        _status = CSStatus.SEMIFINAL;

        // A tie goes to player2. Winners are paired in group order, so the winners of groups 0 and
        // 1 meet in semifinal group 0.
        foreach ( var g in _quarterfinalGroups ) {
            PlayerInfo player = null;

            if ( g.score1 > g.score2 ) {
                player = g.player1;
            }
            else {
                player = g.player2;
            }

            AddPlayerToGroup( player, _semifinalGroups );
        }

        _isPromoted = IsPlayerInGroup( Player, _semifinalGroups );
    }

    void DoFinalGroup() {
        _status = CSStatus.FINAL;

        foreach ( var g in _semifinalGroups ) {
            PlayerInfo player = null;

            if ( g.score1 > g.score2 ) {
                player = g.player1;
            }
            else {
                player = g.player2;
            }

            AddPlayerToGroup( player, _finalGroups );
        }

        // With two semifinal groups, the final has one group.
        _isPromoted = IsPlayerInGroup( Player, _finalGroups );
    }

    void GameEnd() {
        CSMatchGroup g = MyselfGroup();

        // Success means the player's slot has the higher score. When the player is player2, that
        // is score1 < score2.
        _isChallengeSuccess = g.player1 != Player ? g.score1 < g.score2 : g.score1 > g.score2;
        _isPromoted = false;

        _status = CSStatus.END;
    }

    bool IsPlayerInGroup( PlayerInfo player, List<CSMatchGroup> groups ) {
        foreach ( var g in groups ) {
            if ( player == g.player1 || player == g.player2 ) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Fills the first group that has only player1. If there is none, it opens a new group with
    /// this player as player1, so players are paired in the order they are added.
    /// </summary>
    void AddPlayerToGroup( PlayerInfo player, List<CSMatchGroup> groups ) {
        CSMatchGroup target = null;

        foreach ( CSMatchGroup g in groups ) {
            if ( g.player1 != null && g.player2 == null ) {
                target = g;
                break;
            }
        }

        if ( target == null ) {
            CSMatchGroup g = new CSMatchGroup();

            g.player1 = player;

            groups.Add( g );
        }
        else {
            target.player2 = player;
        }
    }

    /// <summary>
    /// Only the three playing stages have groups. NONE and END return null.
    /// </summary>
    public CSMatchGroup MyselfGroup() {
        if ( _status == CSStatus.QUARTERFINAL ) {
            return GetMyselfGroup( _quarterfinalGroups );
        }
        else if ( _status == CSStatus.SEMIFINAL ) {
            return GetMyselfGroup( _semifinalGroups );
        }
        else if ( _status == CSStatus.FINAL ) {
            return GetMyselfGroup( _finalGroups );
        }

        return null;
    }

    CSMatchGroup GetMyselfGroup( List<CSMatchGroup> groups ) {
        foreach ( var group in groups ) {
            if ( group.player1 == _player || group.player2 == _player ) {
                return group;
            }
        }

        return null;
    }

    /// <summary>
    /// Plays out every group in the current round except the player's own. Nothing happens in the
    /// final, which has only the player's group.
    /// </summary>
    public void DoAI() {
        CSMatchGroup myGroup = MyselfGroup();

        if ( _status == CSStatus.QUARTERFINAL ) {
            foreach ( var g in _quarterfinalGroups ) {
                if ( g != myGroup ) {
                    DoAI( g );
                }
            }
        }
        else if ( _status == CSStatus.SEMIFINAL ) {
            foreach ( var g in _semifinalGroups ) {
                if ( g != myGroup ) {
                    DoAI( g );
                }
            }
        }
    }

    /// <summary>
    /// Plays a best-of-three. Random.Range(1, 3) yields 1 or 2, giving a point to one side, until a
    /// side reaches 2. For example, rolls of 1, 2, 1 end at 2–1 for player1. It assumes the group
    /// starts with both scores below 2.
    /// </summary>
    void DoAI( CSMatchGroup g ) {
        bool IsOver = false;

        while ( !IsOver ) {
            int r = Random.Range( 1, 3 );

            if ( r == 1 ) {
                g.score1++;
            }
            else {
                g.score2++;
            }

            if ( g.score1 == 2 || g.score2 == 2 ) {
                IsOver = true;
            }
        }
    }
}
