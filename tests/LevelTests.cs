/*
 * Drives the catching-game levels, through the menu or by opening a GameLv scene directly. Tests
 * watch spawned items (names ending in "(Clone)", as Instantiate names them), the goal and timer
 * texts, and the three life icons. They also read the win and lose panels and the saved
 * gameLvFinishedNumber. Some send AddGoalValue or AttackByEnemy to SmallManager.instance with the
 * player's BoxCollider2D off, so falling items can't change the counts. Others press the movement
 * buttons and read the player's position and sprite.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    static List<GameObject> Items() => Engine.Objects.Where(g => g.name.EndsWith("(Clone)")).ToList();
    static string Goal() => Obj("GoalValueText").GetComponent<Text>().text;
    static int Lives() => new[] { "Life1", "Life2", "Life3" }.Count(n => Obj(n).activeSelf);

    /// <summary>
    /// Queues the load through SceneManager and waits 0.02 s, enough for it to open, so the menu
    /// and its loading screen are skipped.
    /// </summary>
    static void OpenLevel(int level)
    {
        SceneManager.LoadSceneAsync("GameLv" + level);
        Run("wait 0.02");
    }

    [Fact]
    public void RoundOfRowsCaughtInOneLaneIsWonAndSaved()
    {
        // Seed 1 fixes the random spawns, so the catches below come out the same every run.
        UnityEngine.Random.InitState(1);
        Run("press ToGame", "wait 2", "press GameStart", "press GoRight", "wait 1");
        Assert.False(Obj("StartPanel").activeSelf);
        var first = Assert.Single(Items());
        Run("wait 0.62");
        var row = Items();
        // After another 0.62 s a row of three items has spawned, one Bad and two Good. By then the
        // first item is below y 3 and larger than scale 0.5.
        Assert.Equal(new[] { "Bad", "Good", "Good" }, row.Select(g => g.tag).OrderBy(t => t));
        Assert.True(first.transform.position.y < 3 && first.transform.localScale.x > 0.5f);

        var goals = new List<string> { "0/5" };
        float biggest = 0;
        // This runs at most 1500 steps of 0.02 s, 30 s of game time, recording each new goal text.
        // The round must end in a win with 0/5 through 5/5 seen in order, one life lost and the
        // player scaled past 2 at some point.
        for (int i = 0; i < 1500 && !Obj("WinPanel").activeSelf && !Obj("LosePanel").activeSelf; i++)
        {
            Run("wait 0.02");
            if (goals[^1] != Goal()) goals.Add(Goal());
            biggest = System.Math.Max(biggest, Obj("Player").transform.localScale.x);
        }
        Assert.Equal(new[] { "0/5", "1/5", "2/5", "3/5", "4/5", "5/5" }, goals);
        Assert.True(Obj("WinPanel").activeSelf);
        Assert.Equal(2, Lives());
        Assert.True(biggest > 2);
        Run("wait 5");
        Assert.Empty(Items());
        // Level 1's win was saved, so ToGame now opens GameLv2.
        Run("press BackToMenu", "wait 2", "press ToGame", "wait 2");
        Assert.Equal("GameLv2", Engine.scene);
    }

    [Theory]
    [InlineData(1, 0, 1)]
    [InlineData(2, 1, 2)]
    [InlineData(3, 2, 3)]
    [InlineData(1, 2, 2)]
    [InlineData(3, 0, 0)]
    public void WinSavesOnlyTheNextUnfinishedLevel(int level, int before, int after)
    {
        // The goal for level n is 3 + 2n: 5, 7 or 9. An AddGoalValue before GameStart leaves 0/N,
        // and one past the goal stays N/N. Progress is saved only when the level follows the saved
        // number: (1, 0) saves 1, while (1, 2) keeps 2 and (3, 0) keeps 0.
        Restart(("gameLvFinishedNumber", before));
        OpenLevel(level);
        SmallManager.instance.SendMessage("AddGoalValue");
        Assert.Equal("0/" + (3 + 2 * level), Goal());
        Obj("Player").GetComponent<BoxCollider2D>().enabled = false;
        Run("press GameStart");
        for (int i = 0; i < 3 + 2 * level + 1; i++) SmallManager.instance.SendMessage("AddGoalValue");
        Assert.Equal((3 + 2 * level) + "/" + (3 + 2 * level), Goal());
        Assert.Equal(after, PlayerPrefs.GetInt("gameLvFinishedNumber"));
        Run("wait 0.22");
        Assert.True(Obj("WinPanel").activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LosingByLivesOrTimerShowsTheLosePanelAndStopsSpawning(bool byTimer)
    {
        OpenLevel(1);
        Obj("Player").GetComponent<BoxCollider2D>().enabled = false;
        Run("press GameStart");
        // In the timer case 30 s pass and the timer reads 0. In the lives case no time passes, so
        // it still reads 30, and each attack takes one life, with Life1 going last.
        if (byTimer) Run("wait 30");
        else
            for (int lives = 2; lives >= 0; lives--)
            {
                SmallManager.instance.SendMessage("AttackByEnemy");
                Assert.Equal(lives, Lives());
                Assert.Equal(lives > 0, Obj("Life1").activeSelf);
            }
        Run("wait 0.24");
        Assert.True(Obj("LosePanel").activeSelf);
        Assert.Equal(byTimer ? "0" : "30", Obj("LevelTimeText").GetComponent<Text>().text);
        Assert.Equal(0, PlayerPrefs.GetInt("gameLvFinishedNumber"));
        Run("wait 4");
        Assert.Empty(Items());
    }

    [Fact]
    public void HeldButtonsMoveThePlayerAlongItsRowWithinBounds()
    {
        OpenLevel(1);
        var player = Obj("Player");
        // Holding right 1 s leaves the player between x 5 and 5.25 on its row at y -2.46. Holding
        // left 3 s leaves it between -4.68 and -4.43. Each band reaches 0.25 beyond an outer lane.
        Run("press RightButtonDown", "wait 1", "press RightButtonUp");
        Assert.InRange(player.transform.position.x, 5f, 5.25f);
        Assert.Equal(-2.46f, player.transform.position.y);
        Assert.Equal("PlayerRight", player.GetComponent<SpriteRenderer>().sprite.name);
        Run("press LeftButtonDown", "wait 3", "press LeftButtonUp");
        Assert.InRange(player.transform.position.x, -4.68f, -4.43f);
        Assert.Equal("PlayerLeft", player.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void LaneButtonsMoveThePlayerBetweenTheThreeLanes()
    {
        OpenLevel(1);
        var player = Obj("Player");
        float X(string press)
        {
            Run(press, "wait 0.3");
            return player.transform.position.x;
        }
        // The lanes sit at x -4.43, 0.15 and 5, and each is read 0.3 s after its press. A move
        // from the left lane is still under way at 0.28 s and done by 0.30 s. GoRight from x 5
        // keeps the player at 5.
        Assert.Equal(-4.43f, X("press GoLeft"));
        Assert.Equal("PlayerRight", player.GetComponent<SpriteRenderer>().sprite.name);
        Run("press GoRight", "wait 0.28");
        Assert.InRange(player.transform.position.x, -0.5f, 0.1f);
        Assert.Equal(new[] { 0.15f, 5f, 5f }, new[] { X("wait 0.02"), X("press GoRight"), X("press GoRight") });
        Assert.Equal(0.15f, X("press GoLeft"), 3);
        Assert.Equal("PlayerLeft", player.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Theory]
    [InlineData(1, "GameReStart", "GameLv1")]
    [InlineData(1, "BackToMenuTopButton", "Menu")]
    [InlineData(1, "BackToMenu", "Menu")]
    [InlineData(2, "Next", "GameLv3")]
    [InlineData(3, "Next", "Menu")]
    public void LevelButtonsOpenTheirScenesBehindTheLoadingScreen(int level, string button, string scene)
    {
        OpenLevel(level);
        Run("press GameStart", "press " + button);
        // The loading screen shows at once. At 1.4 s the level is still open with its items,
        // unless BackToMenuTopButton removed them; by 1.6 s the target scene is open, and level
        // 3's Next leads to Menu.
        Assert.True(LoadingShown());
        Run("wait 1.4");
        Assert.Equal(button != "BackToMenuTopButton", Items().Any());
        Assert.Equal("GameLv" + level, Engine.scene);
        Run("wait 0.2");
        Assert.Equal(scene, Engine.scene);
    }

    [Fact]
    public void ASecondButtonWithinTheDelayLeavesTheFirstLoadToOpen()
    {
        OpenLevel(1);
        // Next, pressed 0.5 s after BackToMenu, doesn't replace the first load: 1.7 s after
        // BackToMenu the scene is Menu.
        Run("press BackToMenu", "wait 0.5", "press Next", "wait 1.2");
        Assert.Equal("Menu", Engine.scene);
    }
}
