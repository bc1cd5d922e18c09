/*
 * Drives the daily login award through a PlayerRun and checks the saved prefs: key 10101 holds the
 * coins, 100701 the award day and 100702 the date of the last claim.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class AwardTests
{
    /// <summary>
    /// Gives today's date in the same yyyy-MM-dd form that a claim is expected to save under
    /// 100702.
    /// </summary>
    private static string Today
    {
        get { return DateTime.Now.ToString("yyyy-MM-dd"); }
    }

    [Fact]
    public void The_first_days_award_opens_by_itself_gives_50_coins_and_moves_to_day_2()
    {
        PlayerRun run = new PlayerRun();
        string output = run.Run("wait 4", "click Canvas/StartPanel/AwardPanel/btn_get", "wait 1", "click Canvas/StartPanel/btn_login_award");

        // The default 100 coins plus the day-one award of 50 gives 150.
        Assert.Equal("150", run.prefs["10101"]);
        Assert.Equal("2", run.prefs["100701"]);
        Assert.Equal(Today, run.prefs["100702"]);
        Assert.Contains("not clickable: Canvas/StartPanel/btn_login_award", output);
    }

    [Fact]
    public void A_second_get_the_same_day_gives_nothing()
    {
        PlayerRun run = new PlayerRun();
        run.Run("wait 4", "click Canvas/StartPanel/AwardPanel/btn_get", "wait 0.25", "click Canvas/StartPanel/AwardPanel/btn_get", "wait 1");

        // Still 150 and day 2, so a second get on the same date adds no coins and does not move
        // the day.
        Assert.Equal("150", run.prefs["10101"]);
        Assert.Equal("2", run.prefs["100701"]);
    }

    [Fact]
    public void Day_5_gives_coins_and_hearts_and_wraps_to_day_1()
    {
        PlayerRun run = new PlayerRun(new Dictionary<string, string> { ["100701"] = "5", ["100702"] = "2026-01-01" });
        run.Run("wait 4", "click Canvas/StartPanel/AwardPanel/btn_get", "wait 1");

        // Day 5 pays 200 coins on top of the default 100, and 5 under 10102, before the day wraps
        // back to 1.
        Assert.Equal("300", run.prefs["10101"]);
        Assert.Equal("5", run.prefs["10102"]);
        Assert.Equal("1", run.prefs["100701"]);
    }
}
