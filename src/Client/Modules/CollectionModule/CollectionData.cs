/*
 * Data holders for the collection screen: categories, an id-to-sprite pair, the UI references of a
 * collection cell and of a four-part compose cell, and a selected entry.
 */
using UnityEngine;
using UnityEngine.UI;

public enum CollectionType
{
    room,
    outside,
    office,
}

//图鉴物品的图片与id
public class SpriteData
{
    public int id;
    public Sprite sprite;
}

//图鉴格子
public class CollectionData
{
    public Text id;
    public Image icon;
    public GameObject mask;
    public Image star;
}

//合成格子
public class ComposeData
{
    public GameObject go;
    public Image part1;
    public Image part2;
    public Image part3;
    public Image part4;
    public Text name;
}

//卷轴选中的合成项
public class SelectCo
{
    public int index;
    public int key;
}
