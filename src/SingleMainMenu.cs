/*
 * Picks which HUD panels appear for the current single-mode type and shows the player's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleMainMenu : MonoBehaviour
{
    // 成员变量

    public GameObject _timePanel;
    public GameObject _ballPanel;
    public GameObject _targetPanel;

    public Text _playerName;

    //================  协程周期  ================

    #region 装载/卸载

    void Start()
    {
        SingleType s = GameManager.share.singleModeType;

        // TARGET gets the target panel in addition to one from the switch below, which for TARGET
        // is the ball panel.
        if (s == SingleType.TARGET)
        {
            _targetPanel.SetActive(true);
        }
        // CHALLENGE, TIME_ATTACK and THREE_POINT use the time panel; every other type uses the
        // ball panel.
        switch (s)
        {
            case SingleType.CHALLENGE:
            case SingleType.TIME_ATTACK:
            case SingleType.THREE_POINT:
                _timePanel.SetActive(true);
                break;
            default:
                _ballPanel.SetActive(true);
                break;
        }

        _playerName.text = GlobalData.share.Player.name;
    }

    #endregion
}
