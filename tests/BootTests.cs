using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void StartScreenPlayReachesMainMenu()
    {
        Reach.MainMenu();
        Assert.Equal("MenuScene", Engine.ActiveScene);
        Assert.True(GameObject.Find("Canvas/Panel_Main") != null);
    }
}
