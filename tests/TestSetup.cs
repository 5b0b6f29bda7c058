// The engine stand-in is static, so the tests run one at a time, each from a reset world.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Brings the game from a reset world to a known screen, as the player would.</summary>
public static class Reach
{
    /// <summary>The start screen of a new run (LogoScene, then GloabalScene, then StartScene).</summary>
    public static void StartScreen(bool returningPlayer = true)
    {
        Host.Boot();
        if (returningPlayer) PlayerPrefs.SetInt("New_Guide", 0);
        Host.Wait(3.5f);
    }

    /// <summary>The main menu, reached by pressing Play on the start screen.</summary>
    public static void MainMenu()
    {
        StartScreen();
        Host.Click("Canvas/Button_Play");
        Host.Wait(0.2f);
    }

    public static GameObject Find(string path)
    {
        var go = Host.Find(path);
        Assert.True(go != null, "no active object " + path);
        return go;
    }

    public static string TextAt(string path) { return Find(path).GetComponent<UnityEngine.UI.Text>().text; }
}
