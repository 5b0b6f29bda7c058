/*
 * Shows a stage's name, goal description and progress toward its target. InitWithLevel must run
 * first, because RefreshTarget reads the stored profile.
 */
using UnityEngine.UI;
using UnityEngine;

public class LevelTargetPanel : MonoBehaviour {
    public Text levelNameText;
    public Text levelTargetDesText;
    public Text levelTargetText;

    LevelProfile _pf;
    
    public void InitWithLevel(LevelProfile pf)
    {
        _pf = pf;
        levelNameText.text = "Stage " + pf.id;
        levelTargetDesText.text = pf.Desc();
        RefreshTarget(0);
    }
    
    public void RefreshTarget(int t)
    {
        // Progress reads as count/target with the count coloured through rich text; 3 of 10 shows
        // as 3/10.
        levelTargetText.text = "<color=#fadd07>" + t + "</color>" + "/" + _pf.target;
    }

}
