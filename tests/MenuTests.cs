/*
 * Drives the Menu scene through the GameTest harness's Run commands ("press", "wait", "key") and
 * checks scene changes, saved PlayerPrefs values and MyGameManager state. Restart with key/value
 * pairs reseeds saved values before a run. Engine exposes the current scene, the quit flag and the
 * live objects. The timing asserts bracket each transition: the scene is still Menu just before
 * the expected load and has switched just after it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// A saved count of 0 to 2 opens the next level and keeps the count. A count of 3 wraps to
    /// GameLv1 and resets saved progress to 0, so progress afterwards is always the opened level
    /// number minus one.
    /// </summary>
    [Theory]
    [InlineData(0, "GameLv1", 0)]
    [InlineData(1, "GameLv2", 1)]
    [InlineData(2, "GameLv3", 2)]
    [InlineData(3, "GameLv1", 0)]
    public void ToGameOpensTheLevelAfterTheLastFinished(int finished, string scene, int progressAfter)
    {
        Restart(("isGameFirstTime", 1), ("gameLvFinishedNumber", finished));
        Run("press ToGame");
        // Loading shows as soon as the button is pressed, but the scene stays Menu for at least
        // one second and has switched by 1.6 seconds.
        Assert.True(LoadingShown());
        Run("wait 1");
        Assert.Equal("Menu", Engine.scene);
        Run("wait 0.6");
        Assert.Equal(scene, Engine.scene);
        Assert.Equal(progressAfter, MyGameManager.instance.gameLvFinishedNumber);
        Assert.Equal(progressAfter, PlayerPrefs.GetInt("gameLvFinishedNumber"));
    }

    [Theory]
    [InlineData("ToTreasure", "Treasure")]
    [InlineData("ToHologram", "Hologram")]
    [InlineData("ToAR", "AR")]
    public void SceneButtonsOpenTheirScenes(string button, string scene)
    {
        // At 1.4 seconds the loading screen is up and Menu is still loaded; the target scene is in
        // place by 1.6 seconds.
        Run("press " + button, "wait 1.4");
        Assert.True(LoadingShown());
        Assert.Equal("Menu", Engine.scene);
        Run("wait 0.2");
        Assert.Equal(scene, Engine.scene);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Run("press ShopLink", "press WebLink");
        // Both presses must log in this order. Carriage returns are stripped so the match holds
        // for either newline style.
        Assert.Contains("OpenURL https://shop.example.com/\nOpenURL https://www.example.com/", output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void QuitHidesTheListedObjectsThenQuits()
    {
        Run("press Quit");
        // Title and Buttons hide on the press itself, but quitting is delayed: it has not happened
        // at 0.08 seconds and has by 0.12.
        Assert.False(Obj("Title").activeSelf || Obj("Buttons").activeSelf);
        Run("wait 0.08");
        Assert.False(Engine.quit);
        Run("wait 0.04");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void GameManagerLivesOnAsOneInstance()
    {
        var manager = MyGameManager.instance;
        Run("press ToHologram", "wait 2");
        // Unity's bool conversion is false for a destroyed object, so this proves the first
        // manager survived leaving Menu.
        Assert.True(manager);
        // The return load is started directly rather than through a button, so one short wait is
        // enough to reach Menu.
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Menu");
        Run("wait 0.02");
        Assert.Equal("Menu", Engine.scene);
        Assert.Same(manager, MyGameManager.instance);
        // After the round trip the first instance must still be the static one and the only
        // MyGameManager among the scene objects.
        Assert.Single(Engine.Objects, g => g.GetComponent<MyGameManager>() != null);
    }

    [Fact]
    public void FirstRunSetsTheFlagAndClearsProgress()
    {
        // The default setup already has isGameFirstTime at 1. Restarting with it at 0 must zero
        // gameLvFinishedNumber in memory and in PlayerPrefs, while treasure flags such as
        // isTreasure02 still load.
        Assert.Equal(1, PlayerPrefs.GetInt("isGameFirstTime"));
        Restart(("isGameFirstTime", 0), ("gameLvFinishedNumber", 2), ("isTreasure02", 1));
        Assert.Equal(0, MyGameManager.instance.gameLvFinishedNumber);
        Assert.Equal(0, PlayerPrefs.GetInt("gameLvFinishedNumber"));
        Assert.Equal(1, MyGameManager.instance.isTreasure02);
    }

    [Fact]
    public void KeysPrintAndResetSavedValues()
    {
        Restart(("gameLvFinishedNumber", 2), ("isTreasure03", 1), ("treasure01TicketNum", 4));
        // Q and E together print the level count and then the three treasure flags. W, R and T
        // between them zero the level count, isTreasure03 and treasure01TicketNum.
        Run("key Q", "key E");
        Assert.Contains("gameLvFinishedNumber: 2\nisTreasure01: 0\nisTreasure02: 0\nisTreasure03: 1", output.ToString().Replace("\r", ""));
        Run("key W", "key R", "key T");
        var manager = MyGameManager.instance;
        Assert.Equal((0, 0, 0), (manager.gameLvFinishedNumber, manager.isTreasure03, manager.treasure01TicketNum));
        Restart();
        // The manager fetched before Restart still reads zeros, so the reset values persist
        // through a reload of saved data.
        Assert.Equal((0, 0, 0), (manager.gameLvFinishedNumber, manager.isTreasure03, manager.treasure01TicketNum));
    }

    [Fact]
    public void TitleColourMovesThroughTheListAndWraps()
    {
        // Samples every 0.02 seconds for ten seconds. The Image colour must always match 當前顏色, and
        // whenever Number changes the colour must equal 顏色順序[Number], except on the first sample.
        var cycle = Obj("Title").GetComponent<顏色順序變化>();
        var image = Obj("Title").GetComponent<Image>();
        var seen = new System.Collections.Generic.List<int>();
        for (int i = 0; i < 500; i++)
        {
            Run("wait 0.02");
            Assert.Equal(cycle.當前顏色, image.color);
            // Only changes of Number are recorded, so seen holds the order of indices rather than
            // one entry per frame.
            if (seen.Count > 0 && seen[^1] == cycle.Number) continue;
            seen.Add(cycle.Number);
            Assert.True(i == 0 || image.color == cycle.顏色順序[cycle.Number]);
        }
        // The first five distinct indices, 0, 1, 2, 0, 1, show the index wrapping from 2 back to
        // 0.
        Assert.Equal(new[] { 0, 1, 2, 0, 1 }, seen.Take(5));
    }
}
