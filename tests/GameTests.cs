/*
 * Checks the game through Program's text interface. Each test gets a freshly built scene from the
 * constructor's Load, then drives it with Step lines and reads either the returned status or the
 * components directly. One frame is 0.02 seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

// The engine's state is static, so one class. Fires()[0] and [1] are unlit, [2] is the first shot.
public class GameTests
{
    public GameTests() => Load();

    /// <summary>
    /// Screen pixel (400, 300) maps to world (0, 0), and no buttons are held.
    /// </summary>
    private static string Wait(int frames) => Step(frames + " 400 300 -");

    /// <summary>
    /// Only the output of the last line is checked, since Aggregate discards each earlier result.
    /// </summary>
    [Theory]
    [InlineData("at 90°", "1 400 400 -")]
    [InlineData("Survived for 3 seconds |", "190 400 300 -")]
    [InlineData("Survived for 1 seconds", "45 400 300 R", "1 400 300 -", "45 400 300 R")]
    [InlineData("Survived for 0 seconds", "51 400 300 R", "1 400 300 -")]
    [InlineData("expected:", "1 400 300 X")]
    public void TheScreenShows(string shown, params string[] lines) =>
        Assert.Contains(shown, lines.Aggregate("", (_, line) => Step(line)));

    [Fact]
    public void HoldingTheButtonSpraysAndPushesAwayFromTheCursor()
    {
        // Pixel (600, 150) maps to world (4, -3), level with the extinguisher and to its right. So
        // the angle stays 0, and the spray pushes the extinguisher to x -0.1.
        Assert.Contains("<-0.1, -3.0> at 0° spraying", Step("10 600 150 L"));
        var sound = spray.GetComponent<AudioSource>();
        var collider = spray.GetComponent<Collider2D>();
        Assert.True(sound.isPlaying && sound.loop && collider.enabled);
        Assert.DoesNotContain("spraying", Step("1 600 150 -"));
        Assert.False(sound.isPlaying || sound.loop || collider.enabled);
    }

    [Fact]
    public void ABurningFireGrowsAndItsSoundLightAndEmissionFollow()
    {
        // 262 frames are 5.24 seconds of growth.
        Wait(262);
        Fire fire = Fires()[2];
        float s = fire.GetStrengthNormalized();
        var sound = fire.GetComponent<AudioSource>();
        // Growth alone passes 60 by now.
        Assert.True(s > 0.55f && sound.isPlaying && sound.volume == s && fire.GetComponent<Light>().range == 3f * s);
        Assert.Equal(50f * s, fire.GetComponent<ParticleSystem>().emission.rate.constantMax);
    }

    [Fact]
    public void ABurningFireLightsAnotherAndTheSprayPutsItOutForGood()
    {
        Wait(100);
        Fire unlit = Fires()[0], fire = Fires()[2];
        fire.transform.position = unlit.transform.position;
        Wait(1);
        Assert.True(unlit.GetStrengthNormalized() > 0f);
        fire.transform.position = new(2f, -3f);
        // Pixel (500, 150) maps to world (2, -3), where the fire was just moved.
        Step("25 500 150 L");
        Wait(50);
        Assert.Equal(0f, fire.GetStrengthNormalized());
    }

    [Fact]
    public void BurningFiresExplodeTheExtinguisherAndStopTheTimer()
    {
        string shown = Wait(1100);
        Assert.Contains("| exploded, hold R", shown);
        // The timer text before the first bar is unchanged after 100 more frames.
        Assert.StartsWith(shown.Split('|')[0], Wait(100));
    }

    [Fact]
    public void TheFireplaceShootsBurningFiresEverSooner()
    {
        Wait(1);
        // The first shot starts at strength 20 out of 100.
        Assert.Equal(0.2f, Fires()[2].GetStrengthNormalized());
        // At a fixed interval the fourth shot would come after frame 600.
        Wait(599);
        // Six fires are the two unlit ones plus four shots.
        Assert.Equal(6, Fires().Length);
    }

    [Fact]
    public void StrengthStaysWithin0And100AndHeatCoolsBy20ASecondToZero()
    {
        Wait(2);
        Fires()[2].ChangeStrength(1000f);
        Assert.Equal(1f, Fires()[2].GetStrengthNormalized());
        Fires()[2].ChangeStrength(-1000f);
        Assert.Contains("heat 0.00", Wait(50));
        // 200 at this frame time.
        extinguisher.GetComponent<Extinguisher>().AddHeat(10000f);
        Assert.Contains("heat 0.18", Wait(51));
    }
}
