/*
 * These tests drive two players, alice and bob, through Facebook login, best-score posting,
 * challenges and the Facebook share. xUnit builds a new instance for each test, so each test gets
 * its own NodeApiServer on a free loopback port, which Dispose stops. Each player is a new Game
 * whose server URL and profile path reach the start through environment variables. State passes
 * between Play calls of one Game only through its PlayerPrefs file, and between separate Games
 * only through the server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;
using static Game;

/// <summary>The Facebook login, the best scores' posting, the challenges between two players and the
/// Facebook share, against the game server stand-in on a loopback port of this test's own.</summary>
public sealed class OnlineTests : IDisposable
{
    /// <summary>
    /// From a logged-out start, the challenge button opens LoginScene, and CallFBLogin then logs in
    /// with the player's profile.
    /// </summary>
    static readonly string[] Login = Do("click StartClick", "click ChallengeClick", "click CallFBLogin");
    /// <summary>
    /// The two escapes lead from the challenge list back to the menu, where Round expects to begin.
    /// </summary>
    static readonly string[] ChallengesToMenu = Do("escape", "escape");

    readonly NodeApiServer server;
    readonly string url;

    public OnlineTests()
    {
        // Binding to port 0 lets the system pick a free port. The probe is stopped at once so that
        // the server can bind that same port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new NodeApiServer(port);
        url = "http://127.0.0.1:" + port + "/Node_APi/";
    }

    public void Dispose() => server.Stop();

    /// <summary>
    /// A null profile leaves FB_PROFILE empty, which the tests treat as a user who grants no
    /// permission. Any other name resolves to a JSON file four folders up from the test build
    /// output.
    /// </summary>
    Game Player(string profile) => new Game
    {
        Server = url,
        Profile = profile == null ? "" : Path.Combine(AppContext.BaseDirectory, "../../../../stubs/Facebook/profiles", profile + ".json")
    };

    /// <summary>Alice challenges Bob with a 10-second round's score; that score.</summary>
    static string AliceChallengesBob(Game alice)
    {
        // The argument 1002 picks Bob from the friend list, as the game-over challenge test shows.
        // Single then fails if the show printed more than one score.
        string output = alice.Play(Login, ChallengesToMenu, Round(10, 30), Do("click ChallengeClick", "click ChallangeClick 1002", "show"));
        return Shown(output, "Text Score").Single();
    }

    [Fact]
    public void LoginOpensChallengesAndIsRememberedForTheNextStart()
    {
        Game alice = Player("alice");
        Assert.Equal(new[] { "LoginScene", "ChallengeScene" },
            Shown(alice.Play(Do("click StartClick", "click ChallengeClick", "show", "click CallFBLogin", "show")), "Scene"));
        // Login stores the key with the string true, so the second Play with the same Game and
        // prefs file skips LoginScene.
        Assert.Contains("IsFbLoginUserKey\tstring\ttrue", File.ReadAllLines(alice.Prefs));
        Assert.Equal(new[] { "ChallengeScene" }, Shown(alice.Play(Do("click StartClick", "click ChallengeClick", "show")), "Scene"));
    }

    [Fact]
    public void LoginWithoutAProfileIsDenied()
    {
        string output = Player(null).Play(Login, Do("show"));
        Assert.Equal("LoginScene", Shown(output, "Scene").Single());
        // The expected toast ends with a space. No loading text may appear, since the denied login
        // goes no further.
        Assert.Equal("Permission Denied ", Shown(output, "Text ToastText").Single());
        Assert.DoesNotContain("Loading...", output);
    }

    [Fact]
    public void ChallengesWithAWrongAccessTokenAreRefused()
    {
        // Escaping the login screen without a profile still requests challenges. The server's
        // invalid-token reply must be logged, and the list must show its empty text.
        string output = Player(null).Play(Do("click StartClick", "click ChallengeClick", "escape", "show"));
        Assert.Contains("Responce : Invalid access token", output);
        Assert.Equal("No challenges found", Shown(output, "Text NoFound").Single());
    }

    [Fact]
    public void NewBestGoesToTheServerAndComesBackAtTheNextLogin()
    {
        // The two Games share only the server. The 20-second best shown on the new login's score
        // table must therefore have come back from it.
        string score = Shown(Player("alice").Play(Login, ChallengesToMenu, Round(20, 30), Do("show")), "Text Score").Single();
        string output = Player("alice").Play(Login, Do("escape", "click ScoretableClick", "show"));
        Assert.Equal(score, Shown(output, "Text HighScore_20Sec").Single());
    }

    [Fact]
    public void ChallengeFromGameOverSendsTheScoreToAFriend()
    {
        string output = Player("alice").Play(Login, ChallengesToMenu, Round(10, 30),
            Do("click ChallengeClick", "show", "click ChallangeClick 1002", "show", "click ChallengeSendScript.BackClick", "show"));
        // Each piece after the split follows one printed GameOverScene. The first shows the friend
        // list with Bob and no face, the second shows the list after challenging Bob with no
        // friends left, and the third is back on game over with the face.
        string[] shows = output.Split("Scene: GameOverScene").Skip(1).ToArray();
        Assert.Contains("Text Name: Bob Stone", shows[0]);
        Assert.DoesNotContain("FinalFace", shows[0]);
        Assert.Contains("Text NoFound: No friends found", shows[1]);
        Assert.Contains("Image FinalFace", shows[2]);

        // Bob's first login must show Alice's challenge with her name, the score from the third
        // piece and the 10-second option.
        output = Player("bob").Play(Login, Do("show"));
        Assert.Equal("Alice Walker", Shown(output, "Text PlayerName").Single());
        Assert.Equal(Shown(shows[2], "Text Score").Single(), Shown(output, "Text PlayerScore").Single());
        Assert.Equal("10 Sec", Shown(output, "Text Game_Option").Single());
    }

    [Fact]
    public void ChallengeWithoutLoginOpensTheLoginScreen()
    {
        // Without a profile, a round is played first. The challenge button on game over then shows
        // the login panel, and the final face is hidden in that last scene.
        string output = Player(null).Play(Round(10, 30), Do("click ChallengeClick", "show"));
        Assert.Equal("Log in with Facebook", Shown(output, "Text LoginText").Single());
        Assert.DoesNotContain("FinalFace", output.Substring(output.LastIndexOf("Scene:")));
    }

    [Fact]
    public void AcceptedChallengeIsPlayedAndADeclinedOneIsGone()
    {
        Game alice = Player("alice");
        AliceChallengesBob(alice);
        AliceChallengesBob(alice);
        // Two challenges make rows 1 and 2. Declining index 1 leaves one row, numbered 1.
        // Accepting index 0 starts a round, with 6 seconds for the countdown and 11 for the
        // 10-second round plus one. Afterwards the challenge list is empty.
        string output = Player("bob").Play(Login, Do("show", "click DeclineClick 1", "show", "click AcceptClick 0", "wait 6"), Taps(30),
            Do("wait 11", "show", "click BackClick", "click StartClick", "click ChallengeClick", "show"));
        Assert.Equal(new[] { "1", "2", "1" }, Shown(output, "Text SrNo"));
        Assert.Equal(new[] { "ChallengeScene", "ChallengeScene", "GameOverScene", "ChallengeScene" }, Shown(output, "Scene"));
        Assert.Equal("No challenges found", Shown(output, "Text NoFound").Single());
    }

    [Fact]
    public void ResultsShowBothPlayersScoresAndTheWinner()
    {
        Game alice = Player("alice");
        int aliceScore = int.Parse(AliceChallengesBob(alice));
        string bob = Player("bob").Play(Login, Do("click AcceptClick 0", "wait 6"), Taps(30),
            Do("wait 11", "show", "click BackClick", "click StartClick", "click ChallengeClick", "click ListClick", "show"));
        int bobScore = int.Parse(Shown(bob, "Text Score").Single());
        // The winner text is worked out from the two printed scores. For example, Alice 900
        // against Bob 850 gives Alice Walker Win, and equal scores give Tie.
        string winner = aliceScore > bobScore ? "Alice Walker Win" : aliceScore < bobScore ? "Bob Stone Win" : "Tie";
        string aliceResults = alice.Play(Do("click StartClick", "click ChallengeClick", "click ListClick", "show"));
        // Both players must see the same result screen, with Alice, the challenger, as player 1.
        foreach (string output in new[] { bob, aliceResults })
        {
            Assert.Equal("ChallengeResultScene", Shown(output, "Scene").Last());
            Assert.Equal("Alice Walker", Shown(output, "Text P1Name").Single());
            Assert.Equal(aliceScore.ToString(), Shown(output, "Text P1Score").Single());
            Assert.Equal("Bob Stone", Shown(output, "Text P2Name").Single());
            Assert.Equal(bobScore.ToString(), Shown(output, "Text P2Score").Single());
            Assert.Equal("10 Sec", Shown(output, "Text GameOption").Single());
            Assert.Equal(winner, Shown(output, "Text WinnerLabel").Single());
        }
    }

    [Fact]
    public void FacebookShareLogsInWhenNeededAndSharesTheScore()
    {
        Game alice = Player("alice");
        // The first Play starts logged out, so the share opens the login panel. Logging in then
        // lets the share go through with the latest round's score.
        string first = alice.Play(Round(10, 30), Do("click CallFBShare", "show", "click CallFBLogin", "show"));
        Assert.Equal("Log in with Facebook", Shown(first, "Text LoginText").First());
        Assert.Contains("Facebook share: Beard Racer | I just scored '" + Shown(first, "Text Score").Last() + " points'", first);
        string again = alice.Play(Round(10, 30), Do("click CallFBShare", "click CallFBShare", "show"));
        Assert.Contains("Not Login", again);
        Assert.Contains("Already Login", again);
        // Splitting on the text and subtracting one counts how often it appears: two matches give
        // three pieces.
        Assert.Equal(2, again.Split("Sharing Success").Length - 1);
        // Login and share stay inside the game-over scene, so every show prints GameOverScene.
        Assert.All(Shown(first + again, "Scene"), scene => Assert.Equal("GameOverScene", scene));
    }
}
