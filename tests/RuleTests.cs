/*
 * Checks single rules through World's helpers: the speed and gap stages of LevelUp, how the first
 * stairs are coloured, landing on and falling through gap stairs, name edits that change nothing,
 * the offline ranking path, and Shuffle.
 */
using System;
using System.IO;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths that play rests on.</summary>
public class RuleTests : World
{
    [Fact]
    public void LevelUpRaisesSpeedAndGapChanceInStages()
    {
        LoadTitle();
        var speed = Gm.GameSpeed;
        Gm.LevelUp();
        Assert.Equal(speed, Gm.GameSpeed);

        Play("press start");
        int Gap() => Private<int>(Gm, "_blankProb");
        // One LevelUp must add exactly these steps, with the speed checked to four decimals.
        void Step(float speedStep, int gapStep)
        {
            var before = (Gm.GameSpeed, Gap());
            Gm.LevelUp();
            Assert.Equal(before.Item1 + speedStep, Gm.GameSpeed, 4);
            Assert.Equal(before.Item2 + gapStep, Gap());
        }
        // Steps until done holds, failing after 200 steps rather than looping on a stage that
        // never ends.
        void Until(Func<bool> done, float speedStep, int gapStep)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Step(speedStep, gapStep);
            }
            Assert.True(done());
        }

        // Stages in order: speed +0.02 up to 2, gap chance +1 up to 34, speed +0.01 up to 2.5, gap
        // +1 up to 51, speed +0.01 up to 3, then +0.005 beyond.
        Until(() => Gm.GameSpeed >= 2, 0.02f, 0);
        Until(() => Gap() == 34, 0, 1);
        Until(() => Gm.GameSpeed >= 2.5f, 0.01f, 0);
        Until(() => Gap() == 51, 0, 1);
        Until(() => Gm.GameSpeed >= 3, 0.01f, 0);
        Step(0.005f, 0);
    }

    [Fact]
    public void FirstStairsAreAllThePlayersColourAndTheOthersHoldItOnce()
    {
        LoadTitle();
        Play("press start");
        var stairs = Engine.Live<Stair>().OrderBy(s => s.transform.position.z).Select(s => s.ColorList).ToArray();

        // Eleven stairs at start: the nearest five hold the player's colour in all five places,
        // the other six hold five colours from 0 to 2 with the player's among them.
        Assert.Equal(11, stairs.Length);
        Assert.All(stairs.Take(5), c => Assert.Equal(Enumerable.Repeat(Gm.PlayerColorNum, 5), c));
        Assert.All(stairs.Skip(5), c => Assert.True(c.Length == 5 && c.Contains(Gm.PlayerColorNum) && c.All(n => n >= 0 && n < 3)));
    }

    [Fact]
    public void GapStairsLandOnTheStepUnderThePlayerAndDropOverTheGap()
    {
        LoadTitle();
        Play("press start");
        // A left gap stair stands two steps to the right, so its step index is counted from there.
        var gap = PlayUntil(s => s.ColorList.Length == 3 && s.transform.position.x == 2);
        Assert.Contains(Gm.PlayerColorNum, gap.ColorList);
        var score = Text("Score");
        // Dragging onto the place that holds the player's colour makes the next landing score one.
        DragOver(gap, Array.IndexOf(gap.ColorList, Gm.PlayerColorNum));
        NextLanding();
        Assert.Equal(int.Parse(score) + 1, int.Parse(Text("Score")));

        gap = PlayUntil(s => s.ColorList.Length == 3);
        var output = Output(() =>
        {
            // The drag aims outside the stair's three places, at 4 for a stair at x 0 and -2
            // otherwise, so the player falls through the gap.
            DragOver(gap, gap.transform.position.x == 0 ? 4 : -2);
            NextLanding();
        });
        // The fall plays isDrop, ends the run and removes the Shadow.
        Assert.Contains("Animation: isDrop", output);
        Assert.NotNull(Engine.Find("GameOverPanel"));
        Assert.Null(Engine.Find("Shadow"));
    }

    [Fact]
    public void EmptyNameOrCancelLeavesTheName()
    {
        LoadTitle();
        // An empty name keeps GUEST and still closes the panel.
        Play("press name", "type", "press ok");
        Assert.Equal("GUEST", Tool.LoadName());
        Assert.Null(Engine.Find("NamePanel"));

        Play("press name", "type BOB", "press cancel");
        Assert.Equal("GUEST", Tool.LoadName());
        Assert.Null(Engine.Find("NamePanel"));
    }

    [Fact]
    public void OfflineNothingIsRegisteredAndTheRankingShowsTheErrorThenOnlineTheRankingRegisters()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        LoadTitle();
        Play("press ranking");

        // Offline, no user key is saved, no database file is written and ErrorText shows in the
        // ranking panel.
        Assert.False(ES2.Exists("userKey"));
        Assert.False(File.Exists(FirebaseDatabase.DatabaseFile));
        Assert.Equal("RankingPanel", Engine.Find("ErrorText").transform.parent.name);

        // Back online, the first ranking update registers the player.
        Play("online", "press close", "press ranking");
        Assert.NotNull(Engine.Find("OwnRecord"));
        Assert.Equal("GUEST", (string)OwnEntry(Database)["Name"]);
    }

    [Fact]
    public void ShuffleKeepsTheSameElements()
    {
        var numbers = new[] { 0, 1, 2, 3, 4, 5, 6 };
        // Shuffle must return a new array holding the same seven numbers, which sorting shows.
        var shuffled = numbers.Shuffle();

        Assert.NotSame(numbers, shuffled);
        Assert.Equal(numbers, shuffled.OrderBy(n => n));
    }
}
