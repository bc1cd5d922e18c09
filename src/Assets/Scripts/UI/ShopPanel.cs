/*
 * Shared shop state: a list of ShopData pages, each a list of Config_Shop entries, and icon
 * sprites looked up by name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商店数据：每页4个商品，图标按名字索引
/// </summary>
public class ShopPanel
{
    public static List<ShopData> shop_data_list = new List<ShopData>();
    public static Dictionary<string, Sprite> icon_dict = new Dictionary<string, Sprite>();
}

public class ShopData
{
    public List<Config_Shop> sd_list;
}
