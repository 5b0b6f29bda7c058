// The menu's single-player page: the best score of each mode and a button per mode that loads its
// court.
using UnityEngine;
using UnityEngine.UI;
using static Host;

public static partial class Scenes
{
    // In SingleType order, 0..5.
    static readonly string[] SingleModes = { "Challenge", "Arcade", "TimeAttack", "NotMiss", "FreeThrow", "ThreePoint" };

    static partial void SinglePage(Menu m)
    {
        var page = m.single.gameObject.AddComponent<SinglePlayerPage>();
        page.records = new Text[SingleModes.Length];
        for (int i = 0; i < SingleModes.Length; i++)
        {
            page.records[i] = Label("Text_Record_" + SingleModes[i], m.single.transform);
            int type = i;
            Button("Button_" + SingleModes[i], m.single.transform, () => page.GotoScene(type));
        }
    }
}
