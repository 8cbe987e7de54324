/*
 * These tests play the start offline, each with a new temporary PlayerPrefs file, seeded where a
 * test needs it. They check the scene names, texts and images printed by show, and the clip names
 * that the AudioSource stub logs when playing.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game;

/// <summary>The screens that need no server, and the Twitter share, played through the start.</summary>
public class ScreenTests
{
    [Fact]
    public void MenuPlaysMusicOpensOptionsAndEscapeQuits()
    {
        string output = new Game().Play(Do("show", "click StartClick", "show", "escape", "escape", "show"));
        Assert.Contains("Play MenuMusic", output);
        // Only two scenes appear for three shows, because the second escape from the menu quits
        // before the last show prints anything.
        Assert.Equal(new[] { "MenuScene", "OptionScene" }, Shown(output, "Scene"));
    }

    [Fact]
    public void MenuIsSilentWhenMusicIsOff()
    {
        // The seeded line uses the file's key, type and value format to turn the music off before
        // the start.
        Assert.DoesNotContain("Play MenuMusic", new Game("Music\tstring\tfalse").Play(Do("show")));
    }

    [Fact]
    public void OptionsOpenEachScreen()
    {
        string output = new Game().Play(Do(
            "click StartClick", "click ScoretableClick", "show", "click BackClick", "click SettingClick", "show",
            "click BackClick", "click ChallengeClick", "show", "click BackClick", "click BackClick", "show",
            "click StartClick", "click Sec20Click", "show", "wait 6.5", "show"));
        // Back from each options screen returns to options, and a second Back returns to the menu.
        // Sec20Click opens the round scene Logic, and the timer is printed only by the show 6.5
        // seconds later.
        Assert.Equal(new[] { "ScoreTableScene", "SettingScene", "LoginScene", "MenuScene", "Logic", "Logic" }, Shown(output, "Scene"));
        Assert.Equal("19 Sec", Shown(output, "Text Timer").Single());
    }

    [Fact]
    public void RoundCountsDownScoresTapsAndEnds()
    {
        // The waits put the shows inside the countdown, at 1.2 and 5.1 seconds, where it must read
        // 4 and then GO!. The last 0.9 seconds end the countdown before the 30 taps.
        string output = new Game().Play(Do("click StartClick", "click Sec10Click", "wait 1.2", "show", "wait 3.9", "show", "wait 0.9"),
            Taps(30), Do("wait 11", "show"));
        Assert.Equal(new[] { "4", "GO!" }, Shown(output, "Text CountDown"));
        Assert.Contains("Play CountDown", output);
        Assert.Contains("Play Last5Sec", output);
        // Each tap must log one tapping sound, so 30 taps give 30 lines.
        Assert.Equal(30, Regex.Matches(output, "Play TappingNoise").Count);
        Assert.Equal("GameOverScene", Shown(output, "Scene").Last());
        // The game-over screen must show a score between 600 and 1500 for 30 taps, and the final
        // face image at scale 0.435.
        Assert.InRange(int.Parse(Shown(output, "Text Score").Last()), 600, 1500);
        Assert.Matches(@"Image FinalFace: Face\d \(scale 0.435\)", output);
    }

    [Fact]
    public void EveryThousandPointsPlaysASound()
    {
        string output = new Game().Play(Do("click StartClick", "click Sec10Click", "wait 6"), Taps(120), Do("show"));
        int score = int.Parse(Shown(output, "Text Score").Single());
        // This uses integer division. For example, a score of 2450 expects exactly two
        // Every1000Points sounds.
        Assert.Equal(score / 1000, Regex.Matches(output, "Play Every1000Points").Count);
    }

    [Fact]
    public void EscapeDuringARoundGoesToTheMenu()
    {
        // Escape seven seconds in, during play, returns to the menu, which is the only scene
        // printed.
        string output = new Game().Play(Do("click StartClick", "click Sec10Click", "wait 7", "escape", "show"));
        Assert.Equal("MenuScene", Shown(output, "Scene").Single());
    }

    [Fact]
    public void BeardAtTheBottomZoomsTheFaceOutAndGoesOnGrowing()
    {
        // 75 taps in a 20-second round bring the beard to the trigger. The face scale is printed
        // before and after 30 more taps.
        string output = new Game().Play(Do("click StartClick", "click Sec20Click", "wait 6"), Taps(75), Do("show"), Taps(30), Do("show"));
        Assert.Contains("Trigger Call", output);
        // This pattern skips FinalFace, because Face must follow the word Image directly.
        float[] scales = Regex.Matches(output, @"Image Face\d: Face\d \(scale (.*)\)").Select(m => float.Parse(m.Groups[1].Value)).ToArray();
        Assert.Equal(2, scales.Length);
        Assert.True(scales[1] < scales[0]);
    }

    [Fact]
    public void GameOverKeepsTheBestScoreAndGoesBackToTheMenu()
    {
        Game game = new Game();
        // Back from game over returns to the menu without the final face. The best score is saved
        // to the prefs file, so a second Play with the same Game shows it again.
        string output = game.Play(Round(10, 30), Do("click BackClick", "show", "click StartClick", "click ScoretableClick", "show"));
        Assert.Equal(new[] { "MenuScene", "ScoreTableScene" }, Shown(output, "Scene"));
        Assert.DoesNotContain("FinalFace", output);
        string best = Shown(output, "Text HighScore_10Sec").Single();
        Assert.InRange(int.Parse(best), 600, 1500);
        Assert.Equal(best, Shown(game.Play(Do("click StartClick", "click ScoretableClick", "show")), "Text HighScore_10Sec").Single());
    }

    [Fact]
    public void BestScoreIsKeptPerRoundLengthAndOnlyRaised()
    {
        // The prefs key is spelled HighScore_10sec, while the label shown is HighScore_10Sec. The
        // seeded 5000 must survive the lower 10-second score, and the 20-second best equals that
        // round's only score.
        string output = new Game("HighScore_10sec\tint\t5000").Play(
            Round(10, 30), Do("escape"), Round(20, 30), Do("show", "escape", "click StartClick", "click ScoretableClick", "show"));
        Assert.Equal("5000", Shown(output, "Text HighScore_10Sec").Single());
        Assert.Equal(Shown(output, "Text Score").Single(), Shown(output, "Text HighScore_20Sec").Single());
    }

    [Fact]
    public void ScoreTableShowsBothBestScores()
    {
        // Both bests are seeded straight into the prefs file, with no round played.
        string output = new Game("HighScore_10sec\tint\t812", "HighScore_20sec\tint\t1640")
            .Play(Do("click StartClick", "click ScoretableClick", "show"));
        Assert.Equal("812", Shown(output, "Text HighScore_10Sec").Single());
        Assert.Equal("1640", Shown(output, "Text HighScore_20Sec").Single());
    }

    [Fact]
    public void SettingsSwitchMusicAndEffectsAndOpenPages()
    {
        string output = new Game().Play(Do(
            "click StartClick", "click SettingClick", "show", "click OnMusicClick", "click OnSoundEffectClick", "show",
            "click InstragramClick", "click FbClick", "click TwitterClick", "click OnMusicClick"));
        // Each toggle's image reads On before the click and Off after it.
        Assert.Equal(new[] { "On", "Off" }, Shown(output, "Image MusicBtn"));
        Assert.Equal(new[] { "On", "Off" }, Shown(output, "Image SoundEffectBtn"));
        // Everything from the last scene label on follows the effects switch. Start and click
        // sounds must be missing there, while the links still open and turning the music back on
        // plays MenuMusic.
        string effectsOff = output.Substring(output.LastIndexOf("Scene:"));
        Assert.DoesNotContain("Play StartSound", effectsOff);
        Assert.DoesNotContain("Play ButtonClick", effectsOff);
        Assert.Contains("Play MenuMusic", effectsOff);
        Assert.Contains("OpenURL https://www.instagram.com/", effectsOff);
        Assert.Contains("OpenURL https://www.facebook.com/", effectsOff);
        Assert.Contains("OpenURL https://twitter.com/", effectsOff);
    }

    [Fact]
    public void MusicSwitchedOffStaysOffInTheMenu()
    {
        string output = new Game().Play(Do("click StartClick", "click SettingClick", "click OnMusicClick", "click BackClick", "click BackClick", "show"));
        // The menu music plays only once, at start, since the setting switched it off before
        // returning to the menu.
        Assert.Single(Regex.Matches(output, "Play MenuMusic"));
        Assert.Equal("MenuScene", Shown(output, "Scene").Single());
    }

    [Fact]
    public void TwitterShareOpensTheTweetPageWithTheScore()
    {
        string output = new Game().Play(Round(10, 30), Do("show", "click TwitterShare"));
        // The tweet text must appear form-encoded: spaces become plus signs, the apostrophe %27,
        // the question mark %3F, and the link's colon and slashes %3A and %2F.
        Assert.Contains("OpenURL http://twitter.com/intent/tweet?text=I+just+scored+%27" + Shown(output, "Text Score").Single()
            + "+points%27+on+Beard+Racer.+Can+you+beat+me%3F+https%3A%2F%2Fplay.google.com%2Fstore%2F", output);
    }
}
