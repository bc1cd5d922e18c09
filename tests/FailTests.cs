/*
 * Fails the player by reporting a bullet hitting a barrier, then checks the failed panel's revive,
 * redo and countdown. After seeds the hearts under 10102. It puts the same level and item under
 * both the current keys (100201, 100202) and the furthest keys (100203, 100204).
 */
using System.Collections.Generic;
using Xunit;

public class FailTests
{
    private static readonly string[] hit_barrier = { "wait 4", "tap", "wait 2", "tap", "hit Game/bullets barrier", "wait 3", "show Canvas/FailedPanel" };

    private static PlayerRun After(string hearts, string level, string item)
    {
        return new PlayerRun(new Dictionary<string, string> { ["100501"] = "1", ["100502"] = "1", ["10102"] = hearts,
            ["100201"] = level, ["100202"] = item, ["100203"] = level, ["100204"] = item });
    }

    [Fact]
    public void A_barrier_fails_the_stage_and_a_heart_revives_the_player()
    {
        PlayerRun run = After("2", "101001", "0");
        List<string> c = new List<string>(hit_barrier) { "click Canvas/FailedPanel/ReviveButton", "wait 2", "show Canvas/FailedPanel", "show Canvas/GamePanel" };
        string output = run.Run(c.ToArray());

        Assert.Contains("vibrate: 650 ms", output);
        Assert.Equal("Level failed", run.Shown("Canvas/FailedPanel/word/Text"));
        Assert.Equal("X 2", run.Shown("Canvas/FailedPanel/word/heart_count"));
        Assert.Equal("Revive", run.Shown("Canvas/FailedPanel/ReviveButton/Text"));
        Assert.Contains("not shown: Canvas/FailedPanel", output);
        Assert.Contains("Canvas/GamePanel/left/coin/Text", output);
        // The revive spends one of the two hearts, so no rewarded video is played.
        Assert.Equal("1", run.prefs["10102"]);
        Assert.DoesNotContain("ad: rewarded video", output);
    }

    [Fact]
    public void Without_a_heart_the_revive_plays_a_video()
    {
        PlayerRun run = After("0", "101001", "0");
        List<string> c = new List<string>(hit_barrier) { "click Canvas/FailedPanel/ReviveButton", "wait 2", "show Canvas/GamePanel" };
        string output = run.Run(c.ToArray());

        Assert.DoesNotContain("Canvas/FailedPanel/word/heart_count", output);
        Assert.Contains("ad: rewarded video revive", output);
        Assert.Contains("Canvas/GamePanel/left/coin/Text", output);
    }

    [Fact]
    public void A_barrier_hit_as_the_next_stage_turns_in_still_fails_the_level()
    {
        PlayerRun run = After("0", "101001", "0");
        // The hold fills the first stage. The barrier is hit 6.8 s after the press, as the next
        // stage turns in, and must still record a level fail.
        string output = run.Run("wait 4", "tap", "wait 2", "press", "wait 6.8", "hit Game/bullets barrier", "release", "wait 11");

        Assert.Contains("analytics: level_fail level=101001 item=1", output);
    }

    [Theory]
    [InlineData("click Canvas/FailedPanel/RedoButton")]
    [InlineData("wait 8")]
    public void Redo_and_the_countdown_running_out_send_the_player_back_to_the_levels_first_item(string command)
    {
        PlayerRun run = After("0", "101003", "2");
        List<string> c = new List<string>(hit_barrier) { command, "wait 3", "show Canvas/StartPanel/Level" };
        string output = run.Run(c.ToArray());

        // Analytics names the item one above the saved index of 2.
        Assert.Contains("analytics: level_fail level=101003 item=3", output);
        // Either path sets the item index back to 0 while the level stays 101003, shown as LV3.
        Assert.Equal("0", run.prefs["100202"]);
        Assert.Equal("LV3", run.Shown("Canvas/StartPanel/Level/current/Text"));
    }
}
