/*
 * Checks the dollar event. Saved seeds 100501 and 100502 with 1 and a saved dollar amount under
 * 100602. pick_dollar starts a level, taps, reports a bullet hitting a dollar and then shows the
 * game panel's dollar bar.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

public class DollarTests
{
    private static Dictionary<string, string> Saved(string dollar = "0")
    {
        return new Dictionary<string, string> { ["100501"] = "1", ["100502"] = "1", ["100602"] = dollar };
    }

    private static readonly string[] pick_dollar = { "wait 4", "tap", "wait 2", "tap", "hit Game/bullets dollar", "wait 1.5", "show Canvas/GamePanel/left/dollar_bar" };

    [Fact]
    public void A_dollar_picked_in_a_level_shows_on_the_game_panel()
    {
        PlayerRun run = new PlayerRun(Saved());
        run.Run(new[] { "wait 4", "show Canvas/StartPanel/dollar_bar" }.Concat(pick_dollar).ToArray());

        Assert.Equal("$0", run.Shown("Canvas/StartPanel/dollar_bar/Text"));
        // The start panel's timer counts down from 72 hours, so just after the first start it
        // reads 71 or 72 hours.
        Assert.Matches(@"^7[12]:\d\d:\d\d$", run.Shown("Canvas/StartPanel/dollar_bar/timer"));
        Assert.Matches(@"^\$0\.\d+$", run.Shown("Canvas/GamePanel/left/dollar_bar/Text"));
    }

    [Theory]
    [InlineData("0", 0.05, 0.1)]
    [InlineData("4", 0.02, 0.04)]
    [InlineData("7", 0.01, 0.02)]
    public void A_dollar_is_worth_less_the_more_the_player_has_saved(string saved, double min, double max)
    {
        PlayerRun run = new PlayerRun(Saved(saved));
        run.Run(pick_dollar);

        Assert.InRange(double.Parse(run.Shown("Canvas/GamePanel/left/dollar_bar/Text").Substring(1), CultureInfo.InvariantCulture), min, max);
    }

    [Theory]
    [InlineData(-10, "0")]
    [InlineData(3600, "1")]
    public void The_event_closes_72_hours_after_the_first_start(int seconds_left, string is_dollar)
    {
        // 100603 holds the first start in seconds, set here so that the time left is seconds_left.
        // At -10 the event closed 10 s ago and 100601 must be 0. At 3600 an hour is left and it
        // stays 1.
        PlayerRun run = new PlayerRun(new Dictionary<string, string> { ["100603"] = (PlayerRun.Now - 72 * 3600 + seconds_left) + "" });
        run.Run("wait 2");

        Assert.Equal(is_dollar, run.prefs["100601"]);
    }

    [Fact]
    public void Every_third_play_with_dollars_opens_the_rating_panel_whose_redeem_adds_the_dollars()
    {
        Dictionary<string, string> saved = Saved("1.5");
        // A saved playcount of 2 makes this play the third, which opens the rating panel.
        saved["playcount"] = "2";
        PlayerRun run = new PlayerRun(saved);
        List<string> c = PlayTests.PlayToEndPanel();
        c.AddRange(new[] { "click Canvas/EndPanel/NextButton", "wait 1", "prefs", "send Canvas ResetGame", "wait 2", "show Canvas/EvaluationPanel",
            "click Canvas/EvaluationPanel/bg/rate", "wait 1", "click Canvas/EvaluationPanel/bg/redeem", "wait 3" });
        string output = run.Run(c.ToArray());

        Assert.Contains("playcount=3", output);
        Assert.Equal("$1.5", run.Shown("Canvas/EvaluationPanel/dollar_bar/Text"));
        Assert.Contains("url: https://store.example", output);
        // The saved 1.5 dollars become 2.49 after the played level's dollars are added by redeem.
        Assert.Equal("2.49", run.prefs["100602"]);
        Assert.Equal("0", run.prefs["100604"]);
    }
}
