/*
 * Checks the boot. BootTests runs the whole program and reads its output and prefs. BootRuleTests
 * calls the game's classes in this process after InProcess.Load has loaded the config tables and a
 * save folder once. Those statics are shared, so the rule tests sit in the serial "in process"
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using WelneLor;
using Xunit;

public class BootTests
{
    [Fact]
    public void Boots_to_the_start_screen_with_level_1_and_the_default_coins_then_keeps_a_saved_change()
    {
        PlayerRun run = new PlayerRun();
        string output = run.Run("wait 4", "show Canvas/StartPanel");
        // Requires the splash, the loading text, the hiding of the splash and the start of scene 1
        // in that order. IndexOf gives -1 for a missing line. Because splash must be at least 0
        // and each later index must be greater, any -1 fails the assertion.
        int splash = output.IndexOf("splash shown"), loading = output.IndexOf(": Loading."), hidden = output.IndexOf("splash hidden"), scene = output.IndexOf("scene 1 started");
        Assert.True(splash >= 0 && splash < loading && loading < hidden && hidden < scene, output);
        Assert.Equal("LV1", run.Shown("Canvas/StartPanel/Level/current/Text"));
        Assert.Equal("LEVEL 1", run.Shown("Canvas/StartPanel/Level/current_level"));
        Assert.Equal("LV2", run.Shown("Canvas/StartPanel/Level/next/Text"));
        Assert.Equal("100", run.Shown("Canvas/StartPanel/coin/Text"));
        Assert.Equal("100", run.prefs["10101"]);

        // Save writes prefs for the next Run, so the second boot must show the saved 777 coins
        // instead of the default 100.
        run.Save(new Dictionary<string, string> { ["10101"] = "777" });
        run.Run("wait 4", "show Canvas/StartPanel/coin");
        Assert.Equal("777", run.Shown("Canvas/StartPanel/coin/Text"));
    }
}

[Collection("in process")]
public class BootRuleTests
{
    public BootRuleTests()
    {
        InProcess.Load();
    }

    [Fact]
    public void Config_tables_load_by_type_into_their_rows()
    {
        Assert.Equal("LV1", LocalConfigManager.Load<Config_Level>()[0].name);
        Assert.Equal(20, LoadConfigData._Config_PropsManager.GetList().Count);
        Assert.Equal(8, LoadConfigData._Config_TurntableManager.GetList().Count);
        Assert.Equal(1, LoadConfigData._Config_PropsManager.GetData(1).attack);
    }

    [Fact]
    public void Every_part_file_of_an_item_deciphers_to_a_plane_and_its_cubes()
    {
        foreach (Config_Item item in LoadConfigData._Config_ItemManager.GetList())
        {
            foreach (string part in item.parts.Split(','))
            {
                // Each entry of item.parts is an "id:..." pair, and the entries are separated by
                // commas. The id before the colon plus 103000 names the resource under parts/.
                TextAsset text = Resources.Load("parts/" + (103000 + int.Parse(part.Split(':')[0]))) as TextAsset;
                Assert.Matches(new Regex(@"^\d+,\d+:(\d+,\d+;)+$"), DataEncryption.Decipher(text.text));
            }
        }
    }

    [Fact]
    public void PlayerInfo_starts_from_the_table_defaults_and_reloads_what_it_saved()
    {
        PlayerInfo.InitPlayerInfo();
        Assert.Equal(101001, PlayerInfo.current_level);
        Assert.Equal(100, PlayerInfo.current_coin);
        Assert.Equal(1, PlayerInfo.attack_level);
        Assert.True(PlayerInfo.isDollar);

        // Coins go from 100 to 60 and are saved with the level data. The later zeroing is never
        // saved, so the reload must bring back 60. Attack level 3 reloads as the props table's
        // attack for row 3.
        PlayerInfo.ChangeCurrentCoin(-40);
        PlayerInfo.current_item = 1;
        PlayerInfo.SaveLevelData();
        PlayerInfo.attack_level = 3;
        PlayerInfo.SavePropsLevel();
        PlayerInfo.SaveItem(10102, 2);
        PlayerInfo.current_coin = 0;
        PlayerInfo.current_item = 0;
        PlayerInfo.attack_level = 1;

        PlayerInfo.InitPlayerInfo();
        Assert.Equal(60, PlayerInfo.current_coin);
        Assert.Equal(1, PlayerInfo.max_item);
        Assert.Equal(LoadConfigData._Config_PropsManager.GetData(3).attack, PlayerInfo.attack_value);
        Assert.Equal(2, PlayerInfo.GetItemCount(10102));
    }
}
