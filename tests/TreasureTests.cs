/*
 * Drives the Treasure scene: its clue panels, the scan panel that reacts to tracking of image
 * targets, the ticket panel and the autofocus setup. Open restarts with the given saved values and
 * walks from Menu into Treasure. ScanState reads the four objects whose active flags tell a
 * not-found scan from a found one. Tracking is simulated with "track <target> <status>" commands,
 * and Random.InitState pins the ticket draws so the possible results can be enumerated.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Vuforia;
using Xunit;

public class TreasureTests : GameTest
{
    /// <summary>
    /// activeInHierarchy makes an object under an inactive panel count as off.
    /// </summary>
    static bool On(string name) => Obj(name).activeInHierarchy;
    static bool[] ScanState() => new[] { On("Tips"), On("BackImage"), On("FoundImage"), On("ToTreasurePanelButton") };
    /// <summary>
    /// Entries follow ScanState's order: Tips, BackImage, FoundImage, ToTreasurePanelButton.
    /// </summary>
    static readonly bool[] NotFound = { true, true, false, false }, Found = { false, false, true, true };

    void Open(params (string, int)[] saved)
    {
        Restart(saved);
        Run("press ToTreasure", "wait 2");
    }

    [Fact]
    public void CluePanelsAndBackButtonsActOnlyOnTheirPanel()
    {
        Open();
        Run("press Treasure02Button");
        // Treasure02Button shows only its own clue, Tips02, and hides MainPanel.
        Assert.Equal(new[] { false, true, false, false }, new[] { On("Tips01"), On("Tips02"), On("Tips03"), On("MainPanel") });
        // BackToMenu on a clue panel only returns to the panel list, so two seconds later the
        // scene is still Treasure.
        Run("press BackToMenu", "wait 2");
        Assert.Equal("Treasure", Engine.scene);
        Run("press ToScanPanel");
        Assert.Equal(NotFound, ScanState());
        Run("press BackToMainPanel");
        Assert.True(On("MainPanel") && !On("ScanPanel"));
        // With MainPanel already up, a second BackToMainPanel does nothing, and BackToMenu from
        // there leaves the scene with the same 1.4 to 1.6 second window as the menu buttons.
        Run("press BackToMainPanel", "press BackToMenu", "wait 1.4");
        Assert.True(On("MainPanel") && LoadingShown());
        Run("wait 0.2");
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void CollectedTreasuresShowFoundAndLoseTheirIcon()
    {
        // Treasures 1 and 3 are collected, so treasure 3 scans as found and treasure 2 does not.
        // On the treasure panel only icon 02 stays visible.
        Open(("isTreasure01", 1), ("isTreasure03", 1));
        Run("press Treasure03Button", "press ToScanPanel");
        Assert.Equal(Found, ScanState());
        Run("press BackToMainPanel", "press Treasure02Button", "press ToScanPanel");
        Assert.Equal(NotFound, ScanState());
        Run("press ToTreasurePanel");
        Assert.Equal(new[] { false, true, false }, new[] { On("TreasureIcon01"), On("TreasureIcon02"), On("TreasureIcon03") });
    }

    [Fact]
    public void ScanningTheChosenTreasuresTargetMarksItFoundAndSavesATicket()
    {
        Open(("treasure01TicketNum", 2), ("treasure03TicketNum", 4));
        // Treasure 2 is the chosen one, so tracking Target1 or Target3 changes nothing on screen
        // and saves nothing.
        Run("press Treasure02Button", "press ToScanPanel", "track Target1 TRACKED", "track Target3 TRACKED");
        Assert.Equal(NotFound, ScanState());
        Assert.Equal(0, PlayerPrefs.GetInt("isTreasure02"));
        // Losing a target other than the chosen one leaves Tips hidden. Losing Target2 turns Tips
        // back on even though Target2 was never tracked.
        Obj("Tips").SetActive(false);
        Run("track Target1 NOT_FOUND");
        Assert.False(On("Tips"));
        Run("track Target2 NOT_FOUND");
        Assert.True(On("Tips"));

        var seen = new System.Collections.Generic.HashSet<int>();
        // Each seed clears the flag and rescans Target2. Every draw must show found, save the
        // flag, keep PlayerPrefs and the manager equal, and avoid 2 and 4, the tickets held by
        // treasures 1 and 3. Across the seeds, exactly the values 0, 1, 3 and 5 appear.
        for (int seed = 0; seed < 12; seed++)
        {
            UnityEngine.Random.InitState(seed);
            MyGameManager.instance.isTreasure02 = 0;
            Run("press ToScanPanel", "track Target2 TRACKED", "track Target2 NOT_FOUND");
            Assert.Equal(Found, ScanState());
            Assert.Equal(1, PlayerPrefs.GetInt("isTreasure02"));
            int ticket = PlayerPrefs.GetInt("treasure02TicketNum");
            Assert.Equal(ticket, MyGameManager.instance.treasure02TicketNum);
            Assert.DoesNotContain(ticket, new[] { 2, 4 });
            seen.Add(ticket);
        }
        Assert.Equal(new[] { 0, 1, 3, 5 }, seen.OrderBy(t => t));

        // After a restart, the saved flag alone makes treasure 2 scan as found.
        Restart();
        Run("press ToTreasure", "wait 2", "press Treasure02Button", "press ToScanPanel");
        Assert.Equal(Found, ScanState());
    }

    [Fact]
    public void TicketFliesInOnceUntilTurnedOffAndNeedsItsTreasure()
    {
        // Only treasure 2 is collected, holding ticket 3, so Ticket01Button does nothing and
        // Ticket02Button animates the object Ticket3.
        Open(("isTreasure02", 1), ("treasure02TicketNum", 3));
        Run("press ToTreasurePanel", "press Ticket01Button");
        Assert.False(On("DontTouchTreasurePanel"));
        Run("press Ticket02Button");
        var ticket = Obj("Ticket3").transform;
        Assert.True(On("Ticket3") && On("DontTouchTreasurePanel"));
        // The ticket starts at MiddleTicketPoint. DontTouchTreasurePanel blocks input during the
        // flight, which ends between 0.78 and 0.80 seconds at ShowTicketPoint with scale 1.
        Assert.Equal(Obj("MiddleTicketPoint").transform.localPosition, ticket.localPosition);
        Run("wait 0.78");
        Assert.True(On("DontTouchTreasurePanel") && ticket.localPosition.y < 100);
        Run("wait 0.02");
        Assert.False(On("DontTouchTreasurePanel"));
        Assert.Equal((Obj("ShowTicketPoint").transform.localPosition, 1f), (ticket.localPosition, ticket.localScale.x));
        // While the ticket is shown, another press does not replay it. TicketTurnedOff clears that
        // state, so the next press flies it in again from MiddleTicketPoint.
        Run("press Ticket02Button");
        Assert.False(On("DontTouchTreasurePanel"));
        Run("press TicketTurnedOff", "press Ticket02Button");
        Assert.True(On("DontTouchTreasurePanel"));
        Assert.Equal(Obj("MiddleTicketPoint").transform.localPosition, ticket.localPosition);
    }

    [Fact]
    public void ImageTargetsAreMadeThroughTheProjectsFactory()
    {
        Open();
        // The factory must be the project's VuforiaBehaviourComponentFactory, and each target's
        // TrackableBehaviour must come out as an ImageTargetBehaviour.
        Assert.IsType<VuforiaBehaviourComponentFactory>(BehaviourComponentFactory.Instance);
        Assert.All(new[] { "Target1", "Target2", "Target3" }, t => Assert.IsType<ImageTargetBehaviour>(Obj(t).GetComponent<TrackableBehaviour>()));
    }

    [Fact]
    public void AutofocusIsSetWhenVuforiaStartsAndOnEveryResume()
    {
        // Counts the logged focus lines, so each time focus is set adds one. At 1.5 seconds
        // Vuforia has not started; by 1.52 focus has been set once. A pause adds nothing and a
        // resume adds one more.
        int Focused() => Regex.Matches(output.ToString(), "focus mode: FOCUS_MODE_CONTINUOUSAUTO").Count;
        Run("press ToTreasure", "wait 1.5");
        Assert.Equal(0, Focused());
        Run("wait 0.02");
        Assert.Equal(1, Focused());
        Run("pause");
        Assert.Equal(1, Focused());
        Run("resume");
        Assert.Equal(2, Focused());
    }
}
