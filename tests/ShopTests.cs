/*
 * Checks the shop in two ways. An end-to-end run opens the shop from the start panel's shop button
 * and from its coin button. In-process checks, in the "in process" collection, test how ShopPanel
 * pages the shop config rows.
 */
using System.Linq;
using WelneLor;
using Xunit;

public class ShopTests
{
    [Fact]
    public void The_shop_opens_from_the_start_panel_and_the_coin_buttons_with_the_coins_and_returns()
    {
        PlayerRun run = new PlayerRun();
        string output = run.Run("wait 4", "click Canvas/StartPanel/btn_shop", "wait 1", "show Canvas/ShopPanel", "show Canvas/StartPanel",
            "click Canvas/ShopPanel/btn_return", "wait 1", "show Canvas/ShopPanel", "click Canvas/StartPanel/coin/btn_buy_coin", "wait 1", "show Canvas/ShopPanel/coin");

        Assert.Equal("100", run.Shown("Canvas/ShopPanel/coin/Text"));
        Assert.Contains("not shown: Canvas/StartPanel", output);
        Assert.Contains("not shown: Canvas/ShopPanel", output);
        // Splitting on the coin line and subtracting one counts its appearances: one from the shop
        // opened by btn_shop, one from the shop opened by the coin button, and none from the
        // hidden shop after return.
        Assert.Equal(2, output.Split("Canvas/ShopPanel/coin/Text: 100").Length - 1);
    }
}

[Collection("in process")]
public class ShopRuleTests
{
    public ShopRuleTests()
    {
        InProcess.Load();
    }

    [Fact]
    public void Shop_rows_group_four_to_a_page_and_the_last_page_holds_the_rest()
    {
        int rows = LoadConfigData._Config_ShopManager.GetList().Count;
        // Exactly two pages are expected, the first four rows and then the rest; for example, 7
        // rows give counts 4 and 3.
        Assert.Equal(new[] { 4, rows - 4 }, ShopPanel.shop_data_list.Select(d => d.sd_list.Count));
        Assert.Equal(LoadConfigData._Config_ShopManager.GetList(), ShopPanel.shop_data_list.SelectMany(d => d.sd_list));
    }
}
