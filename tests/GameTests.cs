/*
 * Plays the game from the title scene through World's helpers: each test calls LoadTitle, drives
 * the scene with Play commands such as presses, typing, drags, taps and waits, and then checks
 * scene objects, shown texts, saved values and the database entry. Play and Output return the
 * console lines, and strings such as "Sound:", "Ad:" and "Animation:" in them are how sounds, ads
 * and animations are checked, since the stubs only log these.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Firebase.Database;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the game offers, each played from the title as host/ builds it.</summary>
public class GameTests : World
{
    [Fact]
    public void TitleScrollsStairsOfThePlayersColourAndShowsTheHighScore()
    {
        Tool.SaveHighScore(7);
        LoadTitle();
        var output = Play("wait 2");

        Assert.Equal("7", Text("HighScore"));
        Assert.InRange(Gm.GameSpeed, 1, 3);
        Assert.Equal(Gm.PlayerColorList[Gm.PlayerColorNum], Engine.Find("Player").GetComponent<Renderer>().material);
        // Stairs without a ColorList are skipped; on the others, every colour index must be the
        // player's, so the title never shows a wrong colour.
        Assert.All(Engine.Live<Stair>().Where(s => s.ColorList != null), s => Assert.All(s.ColorList, c => Assert.Equal(Gm.PlayerColorNum, c)));
        Assert.Contains("Sound: Bounce", output);
    }

    [Fact]
    public void FirstLaunchRegistersTheGuestInTheRanking()
    {
        LoadTitle();

        // The entry is compared as JSON text, so property order counts: a first launch gives GUEST
        // with a high score of 0.
        Assert.Equal("{\"Name\":\"GUEST\",\"HighScore\":0}", OwnEntry(Database).ToJsonString());
    }

    [Fact]
    public void NameChangeIsCutToFiveCharactersAndSentToTheRanking()
    {
        LoadTitle();
        // "type Alexander" puts nine letters in the field; after OK only the first five, "Alexa",
        // may be kept and sent.
        Play("press name", "type Alexander", "press ok");

        Assert.Equal("Alexa", Tool.LoadName());
        Assert.Equal("Alexa", (string)OwnEntry(Database)["Name"]);
        Assert.Null(Engine.Find("NamePanel"));
    }

    [Fact]
    public void RankingListsTheBestFiveThenTheOwnRank()
    {
        var players = new JsonObject();
        foreach (var (name, score) in new[] { ("ANN", 50), ("BOB", 40), ("CID", 30), ("DAN", 20), ("EVE", 10), ("FAY", 8), ("ME", 5) })
        {
            players[name] = new JsonObject { ["Name"] = name, ["HighScore"] = score };
        }
        // The ranking goes straight into the database file under UserKey, keyed by name; saving ME
        // as userKey makes ME the player's own entry.
        File.WriteAllText(FirebaseDatabase.DatabaseFile, new JsonObject { ["UserKey"] = players }.ToJsonString());
        ES2.Save("ME", "userKey");
        ES2.Save("ME", "name");
        Tool.SaveHighScore(5);
        LoadTitle();

        Play("press ranking");
        // A row reads place, prefab, shown rank, name and score: ME's 5 ranks seventh behind FAY's
        // 8, yet sits in sixth place under the top five, and FAY gets no row.
        Assert.Equal(new[] { "1 OtherRecord 1 ANN 50", "2 OtherRecord 2 BOB 40", "3 OtherRecord 3 CID 30", "4 OtherRecord 4 DAN 20", "5 OtherRecord 5 EVE 10", "6 OwnRecord 7 ME 5" }, Rows());
        Play("press close");
        Assert.Null(Engine.Find("RankingPanel"));

        // Within the five, the player's own row stands at its rank and no sixth row follows.
        Tool.SaveHighScore(45);
        // UpdateData is called directly so the board takes up the new 45, which puts ME second
        // between ANN's 50 and BOB's 40 and drops EVE from the five.
        GameObject.FindGameObjectWithTag("RankingManager").GetComponent<Ranking>().UpdateData();
        Play("press ranking");
        Assert.Equal(new[] { "1 OtherRecord 1 ANN 50", "2 OwnRecord 2 ME 45", "3 OtherRecord 3 BOB 40", "4 OtherRecord 4 CID 30", "5 OtherRecord 5 DAN 20" }, Rows());
    }

    /// <summary>Each row as its place on the board (from its height), the prefab and its texts.</summary>
    static string[] Rows() => Engine.Live<PlayerRecord>()
        .Select(r => (225 - r.GetComponent<RectTransform>().localPosition.y) / 75 + " " + r.name + " "
            + string.Join(" ", Engine.Live<TMPro.TextMeshProUGUI>().Where(t => t.transform.parent == r.transform).Select(t => t.text)))
        .OrderBy(row => row).ToArray();

    [Fact]
    public void LandingOnTheOwnColourScoresAndSpawnsAStair()
    {
        LoadTitle();
        Play("press start", "tap");
        Assert.Null(Engine.Find("HowTo"));
        Play("drag 1");
        // Positions come in halves: a drag of 1 ends at x 3.5 and a drag of 5 only at 4.5, so x
        // does not grow with the drag value.
        Assert.Equal(3.5f, PlayerAt.position.x);
        Play("drag 5");
        Assert.Equal(4.5f, PlayerAt.position.x);

        var output = Play("wait 0.5");
        Assert.Equal("1", Text("Score"));
        Assert.Contains("Sound: Bounce", output);
        var far = Engine.Live<Stair>().Select(s => s.transform.position.z).OrderByDescending(z => z).ToArray();
        // Eleven stairs stand at start (RuleTests checks this), so twelve means the landing
        // spawned one, 1.5 beyond the previous farthest along z, checked to one decimal.
        Assert.Equal(12, far.Length);
        Assert.Equal(1.5f, far[0] - far[1], 1);
    }

    [Fact]
    public void WrongColourEndsTheRunAndSavesAndSendsTheHighScore()
    {
        LoadTitle();
        Play("press start");
        var camera = Engine.Find("Main Camera").transform;
        var origin = camera.position;
        Stair stair = null;
        var output = Output(() => stair = LoseOnWrongColour());
        var score = Text("Score");

        Assert.Contains("Sound: GameOver", output);
        Assert.NotNull(Engine.Find("GameOverPanel"));
        Assert.Null(Engine.Find("HowTo"));
        Assert.Same(stair, Engine.Find("PlayerRig").transform.parent.GetComponent<Stair>());
        Assert.Equal((score, score), (Text("HighScore"), Tool.LoadHighScore().ToString()));
        Assert.Equal(score, OwnEntry(Database)["HighScore"].ToString());
        // Positions are taken now: half a second later the camera must be off its origin, one
        // second after that back on it, and no stair may move meanwhile.
        var stairs = Engine.Live<Stair>().Select(s => s.transform.position).ToArray();
        Play("wait 0.5");
        Assert.NotEqual(origin, camera.position);
        Play("wait 1");
        Assert.Equal(origin, camera.position);
        Assert.Equal(stairs, Engine.Live<Stair>().Select(s => s.transform.position));
    }

    [Fact]
    public void ContinueRestoresTheRunOnceThenOnlyReturnIsOffered()
    {
        LoadTitle();
        Play("press start");
        LoseOnWrongColour();
        var run = (Gm.PlayerColorNum, Gm.UpperColorList, Gm.SideColorList, Gm.PlayerColorList, Gm.GameSpeed, Private<int>(Gm, "_blankProb"), Text("Score"));

        Assert.Contains("Ad: rewarded video", Play("press continue"));
        Assert.Equal(("Game", run), (Engine.Scene, (Gm.PlayerColorNum, Gm.UpperColorList, Gm.SideColorList, Gm.PlayerColorList, Gm.GameSpeed, Private<int>(Gm, "_blankProb"), Text("Score"))));

        LoseOnWrongColour();
        // After the second loss only Return is found among the three buttons, so Continue is
        // offered once.
        Assert.Equal(new[] { "Return" }, new[] { "Continue", "NoContinue", "Return" }.Where(b => Engine.Find(b) != null));
        Play("press return");
        Assert.Equal("Title", Engine.Scene);
        Assert.Single(Engine.Live<TmpData>());
    }

    [Fact]
    public void DeclineOrTheEmptyRingShowsTheInterstitialThenTheTitle()
    {
        LoadTitle();
        Play("press start");
        LoseOnWrongColour();
        Assert.Contains("Ad: interstitial", Play("press nocontinue"));
        Assert.Equal("Title", Engine.Scene);

        Play("press start");
        LoseOnWrongColour();
        // With no choice made the scene is still Game at 3.9 seconds and Title, after an
        // interstitial, by 4.1, so the wait runs out between them.
        Play("wait 3.9");
        Assert.Equal("Game", Engine.Scene);
        Assert.Contains("Ad: interstitial", Play("wait 0.2"));
        Assert.Equal("Title", Engine.Scene);
    }

    [Fact]
    public void AdsAreLoadedAtStartThroughTheirEvents()
    {
        var output = Output(LoadTitle);

        Assert.Contains("Ad: banner", output);
        var ads = Engine.Find("AdManager").GetComponent<AdManager>();
        Assert.Equal((true, true, true), (Private<bool>(ads, "_isBanner"), Private<bool>(ads, "_isInter"), Private<bool>(ads, "_isVideo")));
    }

    [Fact]
    public void CameraBoxesTheViewToNineBySixteen()
    {
        (Screen.width, Screen.height) = (1000, 1000);
        // On a 1000 by 1000 screen the view keeps 9/16 = 0.5625 of the width, centred: x = (1 -
        // 0.5625) / 2 = 0.21875.
        LoadTitle();
        var rect = Engine.Find("Main Camera").GetComponent<Camera>().rect;
        Assert.Equal((0.21875f, 0f, 0.5625f, 1f), (rect.x, rect.y, rect.width, rect.height));

        (Screen.width, Screen.height) = (900, 1800);
        // On 900 by 1800 the ratio 0.5 is narrower than 9/16, so the height is cut instead: 0.5 /
        // 0.5625 = 0.8889, y = (1 - 0.8889) / 2 = 0.0556, checked to three places.
        LoadTitle();
        rect = Engine.Find("Main Camera").GetComponent<Camera>().rect;
        Assert.Equal(0.0556f, rect.y, 3);
        Assert.Equal(0.8889f, rect.height, 3);
    }
}
