/*
 * Drives the hologram scene, which the constructor opens with ToHologram and a 2 s wait before
 * each test. Tests press ShowHints with a number and step the clock. They read which of the three
 * video images is active, the Hints image's alpha and the panels' flags. Under two-point touch
 * lines they read the Videos object's scale.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class HologramTests : GameTest
{
    static readonly string[] Videos = { "BunVideoImage", "PuddingVideoImage", "PineVideoImage" };
    static string[] Shown() => Videos.Where(v => Obj(v).activeSelf).ToArray();
    static float Alpha() => Obj("Hints").GetComponent<RawImage>().color.a;

    public HologramTests() => Run("press ToHologram", "wait 2");

    [Fact]
    public void HintsCountDownThenShowTheChosenVideo()
    {
        // Times count from this press. The big panel is up at 0.18 s and gone at 0.20 s, and Hints
        // is opaque at 8.98 s and fading at 10.00 s. At 10.98 s there is no video and no small
        // panel; at 11.00 s Hints is clear and the chosen video shows.
        Run("press ShowHints 2");
        Assert.True(Obj("CountDownVideo").GetComponent<VideoPlayer>().isPlaying);
        Run("wait 0.18");
        Assert.True(Obj("BigButtonPanel").activeSelf);
        Run("wait 0.02");
        Assert.False(Obj("BigButtonPanel").activeSelf);
        Assert.True(Obj("CountDownVideoImage").activeSelf);
        Run("wait 8.78");
        Assert.Equal(1, Alpha());
        Run("wait 1.02");
        Assert.InRange(Alpha(), 0.1f, 0.9f);
        Run("wait 0.98");
        Assert.Empty(Shown());
        Assert.False(Obj("SmallButtonPanel").activeSelf);
        Run("wait 0.02");
        Assert.Equal(0, Alpha());
        // Hint 2 opens PuddingVideoImage, the second name in Videos.
        Assert.Equal(new[] { "PuddingVideoImage" }, Shown());
        Assert.True(Obj("SmallButtonPanel").activeSelf);
        Run("press ShowBun");
        Assert.Equal(new[] { "BunVideoImage" }, Shown());
        Run("press ShowPine");
        Assert.Equal(new[] { "PineVideoImage" }, Shown());
        Run("press BackToMenu");
        Assert.True(LoadingShown());
        Run("wait 1.52");
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void NumberOutsideOneToThreeShowsOnlyTheSmallButtons()
    {
        // Hint 4 opens no video even after 11 s, when hint 2 would have shown one.
        Run("press ShowHints 4", "wait 11");
        Assert.Empty(Shown());
        Assert.True(Obj("SmallButtonPanel").activeSelf);
    }

    [Fact]
    public void PinchScalesByOnePerHundredPixelsAboveThreeTenths()
    {
        float Scale(string touch)
        {
            Run(touch);
            var s = Obj("Videos").transform.localScale;
            Assert.True(s.x == s.y && s.y == s.z);
            return s.x;
        }
        // The gaps between the two points are 100, 200, 200, 100, 50 and 20 pixels. The first only
        // sets the baseline, scale 1; each later change adds the gap change over 100, so 200 gives
        // 2 and 50 gives 0.5. Going to 20 would give 0.2, under 0.3, so the scale stays 0.5
        // instead of clamping.
        Assert.Equal(1, Scale("touch 900 540 1000 540"));
        Assert.Equal(2, Scale("touch 850 540 1050 540"));
        Run("wait 0.02");
        Assert.Equal(2, Scale("touch 850 540 1050 540"));
        Assert.Equal(1, Scale("touch 900 540 1000 540"), 3);
        Assert.Equal(0.5f, Scale("touch 875 540 925 540"), 3);
        Assert.Equal(0.5f, Scale("touch 890 540 910 540"), 3);
    }
}
