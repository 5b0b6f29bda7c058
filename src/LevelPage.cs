/*
 * One page of the stage map. It hides all its buttons on wake; Init then shows as many as the
 * page's stage count, numbers them and wires their clicks to JourneyPanel.
 */
using UnityEngine;

public class LevelPage : MonoBehaviour
{
    public LevelButton[] _buttons;                  // 关卡按钮组件

    int _pageId;                                    // 页数（用于与关卡关联）

    void Awake()
    {
        foreach (var b in _buttons)
        {
            b.gameObject.SetActive(false);
        }
    }

    public void Init(int id, int levelCount)
    {
        _pageId = id;  
        int shownCount = Mathf.Clamp(levelCount, 0, _buttons.Length);
        for(int i = 0; i < shownCount; i++)
        {
            // Stage numbers continue across pages of 29, so page 2's first button is stage 30.
            int lv = (_pageId - 1) * 29 + (i + 1);
            // Activating the button before SetLevel means its Awake has run, so its Button
            // reference is set.
            _buttons[i].gameObject.SetActive(true);
            _buttons[i].SetLevel(lv);
            _buttons[i].AddClickListener(JourneyPanel.share.LevelClickCallback);
        }
    }
}
