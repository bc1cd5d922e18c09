/*
 * Holds the item table. LoadData fills the list from NetConfigManager when
 * LocalConfigManager.isNet is set, otherwise from LocalConfigManager, then builds an id-keyed
 * dictionary from it for JudgeHasData and GetData.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;
public class Config_ItemManager
{
    private Dictionary<int,Config_Item> dict = new Dictionary<int,Config_Item>();
    private List<Config_Item> list = new List<Config_Item>();
    public Config_ItemManager() { }
    public void LoadData()
    {
        if(LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Item>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Item>();
        }
        for(int i =0;i<list.Count;i++)
        {
            // A duplicate id throws here, and the dictionary is never cleared, so a second
            // LoadData call fails too.
            dict.Add(list[i].id,list[i]);
        }
    }
	public bool JudgeHasData(int id)
	{
		return dict.ContainsKey(id);
	}
    public Config_Item GetData(int id)
    {
        if(dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
    public List<Config_Item> GetList()
    {
        return list;
    }
    public Dictionary<int,Config_Item> GetDict()
    {
        return dict;
    }
}
