/*
 * Opens the turntable panel through PlayerRun and checks the outcome through saved values. Key
 * 100801 holds the Unix time of the last free spin. Prizes are counted from changes in the saved
 * item counts, and Saved reads a missing key as 0.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class TurntableTests
{
    /// <summary>
    /// This is the shared opening: wait, click the start panel's award button, then wait again.
    /// Each test appends its own steps.
    /// </summary>
    private static readonly string[] open = { "wait 4", "click Canvas/StartPanel/btn_award", "wait 1" };

    private static int Saved(PlayerRun run, string key)
    {
        return run.prefs.ContainsKey(key) ? int.Parse(run.prefs[key]) : 0;
    }

    [Fact]
    public void A_free_spin_saves_a_prize_and_its_time_and_the_free_button_then_waits()
    {
        PlayerRun run = new PlayerRun();
        List<string> c = new List<string>(open) { "show Canvas/TurntablePanel", "click Canvas/TurntablePanel/btn_free", "wait 8", "show Canvas/GetItemsPanel",
            "click Canvas/GetItemsPanel/btn_return", "wait 2", "show Canvas/TurntablePanel/btn_free", "click Canvas/TurntablePanel/btn_free" };
        string output = run.Run(c.ToArray());

        Assert.Contains("Canvas/TurntablePanel/zhuanpan/body/item1/Text: X50", output);
        Assert.StartsWith("X ", run.Shown("Canvas/GetItemsPanel/item/Text"));
        Assert.InRange(long.Parse(run.prefs["100801"]), PlayerRun.Now - 60, PlayerRun.Now);
        // Turns saved counts back into a prize count. Coins above the fresh 100 come in 50s,
        // scrolls come two at a time, and hearts and the five other keys come one each. For
        // example, 150 coins alone gives 1.
        int prizes = (Saved(run, "10101") - 100) / 50 + Saved(run, "10102") + Saved(run, "10118") / 2
            + new[] { "10105", "10106", "10107", "10108", "10109" }.Sum(k => Saved(run, k));
        Assert.Equal(1, prizes);
        // The countdown reads 06:00 or 05:59, depending on whether a second has passed since the
        // spin.
        Assert.Matches(@"^(05:59|06:00):", run.Shown("Canvas/TurntablePanel/btn_free/time"));
        Assert.Contains("not clickable: Canvas/TurntablePanel/btn_free", output);
    }

    [Theory]
    [InlineData(-60, true)]
    [InlineData(60, false)]
    public void The_free_spin_comes_back_six_hours_after_the_last(int seconds_short_of_six_hours, bool is_free)
    {
        // Backdates the last free spin: -60 puts it six hours and one minute ago, so the spin is
        // free again; 60 puts it five hours and 59 minutes ago, so it is still waiting.
        PlayerRun run = new PlayerRun(new Dictionary<string, string> { ["100801"] = (PlayerRun.Now - 6 * 3600 + seconds_short_of_six_hours) + "" });
        List<string> c = new List<string>(open) { "click Canvas/TurntablePanel/btn_free", "wait 1" };
        string output = run.Run(c.ToArray());

        Assert.Equal(is_free, !output.Contains("not clickable: Canvas/TurntablePanel/btn_free"));
    }

    [Fact]
    public void Video_spins_pick_the_prizes_by_their_weights()
    {
        PlayerRun run = new PlayerRun();
        List<string> c = new List<string>(open);
        // Each of the 200 video spins is followed by closing the prize panel.
        for (int i = 0; i < 200; i++)
            c.AddRange(new[] { "click Canvas/TurntablePanel/btn_video", "wait 8", "click Canvas/GetItemsPanel/btn_return", "wait 1" });
        c.Add("show Canvas/TurntablePanel/coin");
        run.Run(c.ToArray());

        // rows: coins x50 weight 20, hearts 15, scrolls x2 15, five others 10 each (of 100)
        Dictionary<string, int> picks = new Dictionary<string, int> { ["coin"] = (Saved(run, "10101") - 100) / 50, ["heart"] = Saved(run, "10102"), ["scroll"] = Saved(run, "10118") / 2 };
        foreach (string k in new[] { "10105", "10106", "10107", "10108", "10109" })
            picks[k] = Saved(run, k);
        // Every spin must yield exactly one counted prize.
        Assert.Equal(200, picks.Values.Sum());
        Assert.Equal(run.prefs["10101"], run.Shown("Canvas/TurntablePanel/coin/Text"));
        foreach (KeyValuePair<string, int> p in picks)
        {
            // The mean is weight times 2, since 200 spins share a total weight of 100; for coins
            // it is 40. The band runs from a quarter to two and a half times the mean, so 10 to
            // 100 for coins.
            int expected = 2 * (p.Key == "coin" ? 20 : p.Key == "heart" || p.Key == "scroll" ? 15 : 10);
            Assert.InRange(p.Value, expected / 4, expected * 5 / 2);
        }
    }
}
