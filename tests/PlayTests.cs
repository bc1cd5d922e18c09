/*
 * Plays whole levels. PlayToEndPanel, also used by the dollar tests, holds the touch through each
 * of three stages, hits 15 coins and waits for the end panel. The tests check the success record,
 * the end panel's coins and their double, and where the saved level and item move.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class PlayTests
{
    // from the start screen: start, fill the three stages by holding the touch, then 15 coins on the last stage
    public static List<string> PlayToEndPanel()
    {
        List<string> c = new List<string> { "wait 4", "tap", "wait 2" };
        for (int stage = 0; stage < 3; stage++)
            c.AddRange(new[] { "press", "wait 8", "release", "wait 3" });
        for (int coin = 0; coin < 15; coin++)
            c.AddRange(new[] { "tap", "hit Game/bullets coin", "wait 0.2" });
        c.Add("wait 8");
        return c;
    }

    [Fact]
    public void A_level_is_played_to_the_end_panel_doubled_and_goes_on_to_the_next_item()
    {
        PlayerRun run = new PlayerRun();
        List<string> c = PlayToEndPanel();
        // Index 3 falls right after the first "wait 2", so the teaching text is read while the
        // level has just started.
        c.Insert(3, "show Canvas/GamePanel/teach_panel");
        c.AddRange(new[] { "show Canvas/EndPanel", "click Canvas/EndPanel/double", "wait 1", "show Canvas/EndPanel/get_coin",
            "click Canvas/EndPanel/NextButton", "wait 3", "show Canvas/StartPanel" });
        string output = run.Run(c.ToArray());

        Assert.Contains("Canvas/GamePanel/teach_panel/Text: Tap to shoot the cubes", output.Replace("\r", ""));
        Assert.Contains("analytics: level_success level=101001 item=1", output);
        Assert.DoesNotContain("exception:", output);
        Assert.Contains("Canvas/EndPanel/pass_word/Text: Level 1-1 passed", output);
        // The 15 coin hits count 30 coins, which the double turns into 60. Adding them to the
        // default 100 saves 160.
        Assert.Contains("Canvas/EndPanel/get_coin/Text: X 30", output);
        Assert.Equal("X 60", run.Shown("Canvas/EndPanel/get_coin/Text"));
        Assert.Equal("160", run.prefs["10101"]);
        Assert.Equal("1", run.prefs["100202"]);
        Assert.Equal("1", run.prefs["100501"]);
        Assert.Equal("160", run.Shown("Canvas/StartPanel/coin/Text"));
    }

    [Fact]
    public void The_double_is_offered_once_the_coins_are_counted_and_pays_once()
    {
        PlayerRun run = new PlayerRun(new Dictionary<string, string> { ["100501"] = "1", ["100502"] = "1" });
        List<string> c = PlayToEndPanel();
        // Cutting the last wait to 6.4 s makes the first double click come just after the coins
        // are counted. A total of 160 shows that it paid once and the second click paid nothing.
        c[c.Count - 1] = "wait 6.4";
        c.AddRange(new[] { "click Canvas/EndPanel/double", "wait 2", "click Canvas/EndPanel/double", "wait 2" });
        run.Run(c.ToArray());

        Assert.Equal("160", run.prefs["10101"]);
    }

    [Theory]
    [InlineData("101001", "1", "101002")]
    [InlineData("101006", "3", "101001")]
    public void After_the_last_item_of_a_level_comes_the_next_level_and_after_the_last_level_the_first(string level, string item, string next)
    {
        PlayerRun run = new PlayerRun(new Dictionary<string, string> { ["100201"] = level, ["100202"] = item, ["100203"] = level, ["100204"] = item, ["100501"] = "1", ["100502"] = "1" });
        run.Run(PlayToEndPanel().ToArray());
        // Item 1 is level 101001's last item, so level 101002 follows. Item 3 of 101006 is the
        // last of the last level and wraps to 101001.
        Assert.Equal(next, run.prefs["100201"]);
        Assert.Equal("0", run.prefs["100202"]);
    }

    [Fact]
    public void A_coin_hit_counts_the_items_coin_award_and_a_stage_takes_as_many_shots_as_its_file_has_cubes()
    {
        // item 102001's first stage: part file 103001 (8 cubes) in 2 layers; one cube a shot at attack level 1
        PlayerRun run = new PlayerRun(new Dictionary<string, string> { ["100501"] = "1", ["100502"] = "1" });
        List<string> c = new List<string> { "wait 4", "tap", "wait 2", "tap", "hit Game/bullets coin", "wait 1", "show Canvas/GamePanel/left/coin" };
        c.AddRange(Enumerable.Repeat("tap", 15));
        c.AddRange(new[] { "wait 1", "show Canvas/GamePanel/left/dollar_bar", "tap", "wait 1.5", "show Canvas/GamePanel/left/dollar_bar" });
        string output = run.Run(c.ToArray());

        // One coin hit counts the item's coin award of 2 on the game panel.
        Assert.Equal("2", run.Shown("Canvas/GamePanel/left/coin/Text"));
        // The coin shot takes no cube, so fifteen taps leave one of the 16 cubes (8 in each of 2
        // layers) and the bar empty. The next tap clears the stage and a dollar amount appears.
        Assert.Contains("Canvas/GamePanel/left/dollar_bar/Text: \n", output.Replace("\r", ""));
        Assert.StartsWith("$0.", run.Shown("Canvas/GamePanel/left/dollar_bar/Text"));
    }
}
