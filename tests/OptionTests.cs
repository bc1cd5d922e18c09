/*
 * Turns sound effects off in the options. A second start must keep pref 101102 at 0 and play no
 * sound, while vibration and music go on.
 */
using Xunit;

public class OptionTests
{
    [Fact]
    public void Sound_turned_off_stays_off_on_the_next_start_and_a_shot_plays_nothing()
    {
        PlayerRun run = new PlayerRun();
        string first = run.Run("wait 4", "click Canvas/StartPanel/btn_option", "wait 1", "click Canvas/StartPanel/OptionPanel/title/btn_se", "wait 1",
            "click Canvas/StartPanel/OptionPanel/title/btn_return", "wait 1");
        Assert.Contains("sound: shoot", first);
        Assert.Equal("0", run.prefs["101102"]);

        string second = run.Run("wait 4", "tap", "wait 1", "tap", "wait 1");
        Assert.Contains("vibrate: 20 ms", second);
        Assert.DoesNotContain("sound:", second);
        Assert.Contains("music on", second);
    }
}
