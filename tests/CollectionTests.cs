/*
 * Plays the collection book. Each test seeds the furthest level reached, the book state under
 * 100902 and the scrolls under 10118, then opens the book and drags, clicks or touches its items.
 * The book state is JSON that maps "recipe_part" to 2 when placed and 1 when revealed.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class CollectionTests
{
    private static readonly string[] open = { "wait 4", "click Canvas/StartPanel/btn_collection", "wait 1" };

    // drags the icon at a place of the book's first page onto the first recipe
    private static string[] Drag(int place)
    {
        // Presses the icon and holds it 0.6 s, then sends OnEnter to the panel. It releases, sends
        // OnC1Up for recipe 1 and waits for the outcome.
        return new[] { "down Canvas/CollectionPanel/items/panel_1/collection " + place + "/icon", "wait 0.6", "send Canvas/CollectionPanel OnEnter",
            "up", "send Canvas/CollectionPanel OnC1Up 1", "wait 2" };
    }

    private static PlayerRun With(string state, string scrolls = "0")
    {
        // 100203 = 101002 and 100204 = 0 put the furthest reach at level 101002's first item,
        // which decides which book items are lit.
        return new PlayerRun(new Dictionary<string, string> { ["100203"] = "101002", ["100204"] = "0", ["100902"] = state, ["10118"] = scrolls });
    }

    [Fact]
    public void Matching_parts_are_placed_and_the_fourth_gives_the_recipes_award_once()
    {
        // recipe 1 is bed, lamp, sofa, chair: the book's room items No.001 to No.004; lamp and sofa are placed
        PlayerRun run = With("{\"1_2\":2,\"1_3\":2}");
        List<string> c = new List<string>(open);
        c.AddRange(Drag(1));
        c.Add("prefs");
        c.AddRange(Drag(4));
        c.Add("show Canvas/GetItemsPanel");
        string output = run.Run(c.ToArray());

        // Dropping bed adds "1_1" with state 2 after the two parts already placed. The fourth part
        // then pays the recipe's 100 coins, so 100 + 100 = 200.
        Assert.Contains("100902={\"1_2\":2,\"1_3\":2,\"1_1\":2}", output);
        Assert.Equal("X 100", run.Shown("Canvas/GetItemsPanel/item/Text"));
        Assert.Equal("200", run.prefs["10101"]);

        // Dragging the fourth part again on a fresh start leaves the coins at 200, so the award is
        // paid once.
        run.Run(open.Concat(Drag(4)).ToArray());
        Assert.Equal("200", run.prefs["10101"]);
    }

    [Fact]
    public void A_part_of_another_recipe_goes_back()
    {
        PlayerRun run = With("{}");
        List<string> c = new List<string>(open);
        c.AddRange(Drag(5));
        string output = run.Run(c.ToArray());

        Assert.Contains("sound: false", output);
        Assert.Equal("{}", run.prefs["100902"]);
    }

    [Fact]
    public void A_scroll_reveals_a_missing_part()
    {
        PlayerRun run = With("{\"1_1\":2}", "2");
        run.Run(new List<string>(open) { "send Canvas/CollectionPanel OnC1Click 1", "wait 1", "show Canvas/DialogPanel", "click Canvas/DialogPanel/bg/Yes", "wait 1" }.ToArray());

        Assert.Equal("    Use a scroll to reveal a part?", run.Shown("Canvas/DialogPanel/bg/Text"));
        // The reveal gives the next missing part, "1_2", state 1 and spends one of the two
        // scrolls.
        Assert.Equal("{\"1_1\":2,\"1_2\":1}", run.prefs["100902"]);
        Assert.Equal("1", run.prefs["10118"]);
    }

    [Fact]
    public void Without_a_scroll_the_dialog_says_so_and_reveals_nothing()
    {
        PlayerRun run = With("{}");
        run.Run(new List<string>(open) { "send Canvas/CollectionPanel OnC1Click 1", "wait 1", "show Canvas/DialogPanel", "click Canvas/DialogPanel/Yes_2", "wait 1" }.ToArray());

        Assert.Equal("    No scrolls", run.Shown("Canvas/DialogPanel/bg/Text"));
        Assert.Equal("OK", run.Shown("Canvas/DialogPanel/Yes_2/Text"));
        Assert.Equal("{}", run.prefs["100902"]);
        Assert.Equal("0", run.prefs["10118"]);
    }

    [Fact]
    public void Items_before_the_furthest_reached_are_lit_and_the_rest_dark()
    {
        // furthest reached: level 101002's first item (102003), so bed (102001) is lit and sofa is dark
        PlayerRun run = With("{}");
        string output = run.Run(new List<string>(open) { "down Canvas/CollectionPanel/items/panel_1/collection 1/fill", "up",
            "down Canvas/CollectionPanel/items/panel_1/collection 3/fill", "up", "wait 1" }.ToArray());

        // Touching the lit bed's fill reports nothing to touch, while the dark sofa's fill takes
        // the touch.
        Assert.Contains("nothing to touch: Canvas/CollectionPanel/items/panel_1/collection 1/fill", output);
        Assert.DoesNotContain("nothing to touch: Canvas/CollectionPanel/items/panel_1/collection 3/fill", output);
    }
}
