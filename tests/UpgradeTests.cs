/*
 * Tests buying attack levels on the start panel. With seeds a save with coins (10101), attack
 * level (100403), the teach value (100502) and 100501 set to 1, so each test starts from a chosen
 * state. Results are checked both in the shown text and in the values saved after the run.
 */
using System.Collections.Generic;
using Xunit;

public class UpgradeTests
{
    private static PlayerRun With(string coins, string attack_level, string teach_done)
    {
        return new PlayerRun(new Dictionary<string, string> { ["100501"] = "1", ["100502"] = teach_done, ["10101"] = coins, ["100403"] = attack_level });
    }

    [Fact]
    public void Buying_an_attack_level_spends_its_cost_and_saves_the_level()
    {
        PlayerRun run = With("100", "1", "1");
        run.Run("wait 4", "show Canvas/StartPanel/attack_level", "click Canvas/StartPanel/attack_level/btn_levelup", "wait 1", "show Canvas/StartPanel");

        // The cost shown at level 1 is 50, so 100 coins drop to 50 and the level becomes 2, both
        // on screen and in the save.
        Assert.Contains("Canvas/StartPanel/attack_level/btn_levelup/Text: 50", run.output);
        Assert.Equal("Lv.2", run.Shown("Canvas/StartPanel/attack_level/level"));
        Assert.Equal("50", run.Shown("Canvas/StartPanel/coin/Text"));
        Assert.Equal("2", run.prefs["100403"]);
        Assert.Equal("50", run.prefs["10101"]);
    }

    [Fact]
    public void Without_enough_coins_the_upgrade_teach_ends_but_the_level_stays()
    {
        // With the teach not done (0) and only 10 coins, the click leaves coins and level
        // unchanged, yet the saved teach value becomes 1.
        PlayerRun run = With("10", "1", "0");
        run.Run("wait 4", "click Canvas/StartPanel/attack_level/btn_levelup", "wait 1", "show Canvas/StartPanel/attack_level");

        Assert.Equal("Lv.1", run.Shown("Canvas/StartPanel/attack_level/level"));
        Assert.Equal("10", run.prefs["10101"]);
        Assert.Equal("1", run.prefs["100403"]);
        Assert.Equal("1", run.prefs["100502"]);
    }

    [Fact]
    public void Short_of_coins_a_video_raises_the_level_for_nothing()
    {
        PlayerRun run = With("10", "1", "1");
        // The coin button is tried first and refused. The ad button then logs a rewarded video and
        // raises the level without touching the 10 coins.
        string output = run.Run("wait 4", "click Canvas/StartPanel/attack_level/btn_levelup", "click Canvas/StartPanel/attack_level/btn_levelup_ad", "wait 1", "show Canvas/StartPanel/attack_level");

        Assert.Contains("not clickable: Canvas/StartPanel/attack_level/btn_levelup", output);
        Assert.Contains("ad: rewarded video weapon_up", output);
        Assert.Equal("Lv.2", run.Shown("Canvas/StartPanel/attack_level/level"));
        Assert.Equal("10", run.prefs["10101"]);
    }

    [Fact]
    public void The_top_level_shows_max_and_cannot_be_bought()
    {
        // At level 20, even with 100000 coins the button reads MAX, and a click spends nothing.
        PlayerRun run = With("100000", "20", "1");
        string output = run.Run("wait 4", "show Canvas/StartPanel/attack_level", "click Canvas/StartPanel/attack_level/btn_levelup", "wait 1");

        Assert.Equal("MAX", run.Shown("Canvas/StartPanel/attack_level/btn_levelup/Text"));
        Assert.Contains("not clickable: Canvas/StartPanel/attack_level/btn_levelup", output);
        Assert.Equal("100000", run.prefs["10101"]);
    }
}
