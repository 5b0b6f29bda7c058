/*
 * Picks the first tournament panel. With no core it opens the search panel. With a core past NONE
 * it opens the bracket panel. A core still at NONE opens neither.
 */
using UnityEngine;

public class CSPanelManager : MonoBehaviour {
    public PanelManager _panelManager;
    public Animator _searchPanel;
    public Animator _matchPanel;

    void OnEnable() {
        if ( CSMatchCore.share != null ) {
            if ( CSMatchCore.share.Status != CSStatus.NONE ) {
                _panelManager.OpenPanel( _matchPanel );
            }
        }
        else {
            _panelManager.OpenPanel( _searchPanel );
        }
    }
}
