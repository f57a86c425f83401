/*
 * Drives the AR scene through Game.Run commands. Open sets the screen size, presses ToAR and waits
 * 2 s. Tests then set the image target's tracking status, tap the four characters at their screen
 * points and step the clock. They read Animator states, renderer, collider and active flags, and
 * the bun material's texture name through the reflection helper Field. They also check the
 * screenshot file written under the test's own data folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ARTests : GameTest
{
    /// <summary>
    /// All four tap points lie on y 540, 216 pixels apart and mirrored about x 960, the middle of
    /// the default 1920-wide screen: 636 + 1284 = 852 + 1068 = 1920.
    /// </summary>
    const string House = "tap 636 540", Bun = "tap 852 540", Pineapple = "tap 1068 540", Pudding = "tap 1284 540";
    static readonly string[] Parts = { "House", "Bun", "Pineapple", "Pudding" };

    static string State(string name) => Obj(name).GetComponent<Animator>().state;
    static string Face() => Field<Material>(Obj("AR").GetComponent<AR>(), "bunMat").mainTexture.name;

    void Open(string screen = "screen 1920 1080") => Run(screen, "press ToAR", "wait 2");

    [Fact]
    public void TrackedContentIsShownAndTappableOnlyWhileSeen()
    {
        Open();
        Run(Bun);
        Assert.Equal("Entry", State("Bun"));
        Run("track ARTarget TRACKED");
        Assert.All(Parts, p => Assert.True(Obj(p).GetComponent<Renderer>().enabled && Obj(p).GetComponent<Collider>().enabled));
        Assert.False(Obj("Tips").activeSelf);
        // Once the target is lost, every part is hidden with its collider off and Tips returns, so
        // the Bun tap in the same Run leaves the bun in Entry.
        Run("track ARTarget NOT_FOUND", Bun);
        Assert.All(Parts, p => Assert.False(Obj(p).GetComponent<Renderer>().enabled || Obj(p).GetComponent<Collider>().enabled));
        Assert.True(Obj("Tips").activeSelf);
        Assert.Equal("Entry", State("Bun"));
    }

    [Fact]
    public void HouseRevealsAndWaitsBeforeTheNextTap()
    {
        Open();
        Run("track ARTarget TRACKED", House);
        // The first tap picks one of six Show states, so any of them passes.
        Assert.Contains(State("House"), new[] { "ShowBun", "ShowDum", "ShowPine", "ShowSweet", "ShowPudding", "ShowSmelling" });
        // The second tap is ignored 1.2 s and 1.7 s after the first but starts a new Show state by
        // 1.82 s, so the house waits somewhere between 1.7 and 1.82 s.
        Run("wait 1.2", House);
        Assert.Equal("Entry", State("House"));
        Run("wait 0.5", House);
        Assert.Equal("Entry", State("House"));
        Run("wait 0.12", House);
        Assert.StartsWith("Show", State("House"));
    }

    [Fact]
    public void CharactersDanceAndTheBunSwapsFaces()
    {
        Open();
        // A 0.02 s wait after tracking is enough for the bun to wear Face2.
        Run("track ARTarget TRACKED", "wait 0.02");
        Assert.Equal("Face2", Face());
        Run(Bun);
        Assert.Equal(("Dance", "Face0"), (State("Bun"), Face()));
        // The middle tap lands 0.5 s into the dance and changes nothing. By 0.98 s after the first
        // tap the dance is over and the face has moved on to Face1.
        Run("wait 0.5", Bun, "wait 0.48");
        Assert.Equal(("Entry", "Face1"), (State("Bun"), Face()));
        Run(Bun);
        Assert.Equal(("Dance", "Face0"), (State("Bun"), Face()));
        Run(Pineapple, Pudding);
        Assert.Equal(("Dance", "Dance"), (State("Pineapple"), State("Pudding")));
    }

    [Fact]
    public void BackOpensTheMenuBehindTheLoadingScreen()
    {
        Open();
        // The scene is still AR 1.5 s after Back and is Menu 0.02 s later, so the load opens
        // between those times.
        Run("press Back");
        Assert.True(LoadingShown());
        Run("wait 1.5");
        Assert.Equal("AR", Engine.scene);
        Run("wait 0.02");
        Assert.Equal("Menu", Engine.scene);
    }

    [Theory]
    [InlineData(2160, 1080, "18_9")]
    [InlineData(1920, 1080, "16_9")]
    [InlineData(1024, 768, "4_3")]
    [InlineData(1080, 1920, "16_9")]
    public void ScreenshotIsSavedAndShownInThePreviewForTheScreensRatio(int width, int height, string preview)
    {
        // Portrait 1080x1920 picks the 16_9 preview just as landscape 1920x1080 does.
        Open($"screen {width} {height}");
        Run("press Screenshot");
        Assert.False(Obj("BackButton").activeSelf || Obj("ScreenshotButton").activeSelf);
        var file = Path.Combine(data, "ScreenshotApp", "MyScreenshot.jpeg");
        Assert.Contains("Screenshot saved to " + file, output.ToString());
        // Less a binary PPM header such as "P6 1920 1080 255\n", the file holds three bytes a
        // pixel: 1920 × 1080 × 3 = 6,220,800.
        Assert.Equal(width * height * 3, new FileInfo(file).Length - $"P6 {width} {height} 255\n".Length);
        Run("wait 0.02");
        // Exactly one of the three preview frames is active, the one matching the screen's ratio.
        Assert.Equal(new[] { preview }, new[] { "16_9", "4_3", "18_9" }.Where(r => Obj("Frame" + r).activeSelf));
        var sprite = Obj("View" + preview).GetComponent<Image>().sprite;
        Assert.Equal((width, height), ((int)sprite.rect.width, (int)sprite.rect.height));
        Run("press TurnOffImage");
        Assert.False(Obj("Frame" + preview).activeSelf);
        Assert.True(Obj("BackButton").activeSelf && Obj("ScreenshotButton").activeSelf);
    }

    [Fact]
    public void ModelSpinsByItsStepEveryFrameAfterItsDelay()
    {
        Open();
        var model = Obj("Model").transform;
        // The model still reads 0 degrees 1.5 s after Open's 2 s wait and has turned 0.6 s later.
        // Each further 0.02 s then adds 9 degrees, wrapped into [0, 360) as Rotate does.
        Run("wait 1.5");
        Assert.Equal(0, model.eulerAngles.y);
        Run("wait 0.6");
        float before = model.eulerAngles.y;
        Run("wait 0.02");
        Assert.True(before > 0);
        Assert.Equal((before + 9) % 360, model.eulerAngles.y, 3);
    }
}
