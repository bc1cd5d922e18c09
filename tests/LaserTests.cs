/*
 * Checks that the laser button works only once a held touch has charged it, and that firing the
 * laser alone passes the stage.
 */
using System.Collections.Generic;
using Xunit;

public class LaserTests
{
    [Fact]
    public void Holding_charges_the_laser_and_the_laser_alone_passes_the_stage()
    {
        // the first stage has 16 cubes: the shots fired while charging leave some, the laser fills the rest
        PlayerRun run = new PlayerRun(new Dictionary<string, string> { ["100501"] = "1", ["100502"] = "1" });
        string output = run.Run("wait 4", "tap", "wait 2", "click Canvas/GamePanel/left/laser_process/btn_laser", "press", "wait 2", "release", "wait 1",
            "show Canvas/GamePanel/left/dollar_bar", "click Canvas/GamePanel/left/laser_process/btn_laser", "wait 3",
            "show Canvas/GamePanel/left/dollar_bar", "click Canvas/GamePanel/left/laser_process/btn_laser");

        // Splitting at the laser sound gives two parts only if the laser fired once. Before it,
        // the button was refused and the dollar bar was empty. After it, the button is refused
        // again.
        string[] parts = output.Replace("\r", "").Split("sound: laser");
        Assert.Equal(2, parts.Length);
        Assert.Contains("not clickable: Canvas/GamePanel/left/laser_process/btn_laser", parts[0]);
        Assert.Contains("Canvas/GamePanel/left/dollar_bar/Text: \n", parts[0]);
        Assert.StartsWith("$0.", run.Shown("Canvas/GamePanel/left/dollar_bar/Text"));
        Assert.Contains("not clickable: Canvas/GamePanel/left/laser_process/btn_laser", parts[1]);
    }
}
