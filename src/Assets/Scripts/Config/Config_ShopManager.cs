/*
 * Holds the shop table. The list keeps source order, which GameGate relies on when it groups rows
 * four at a time, and the dictionary gives lookups by id.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;
public class Config_ShopManager
{
    private Dictionary<int,Config_Shop> dict = new Dictionary<int,Config_Shop>();
    private List<Config_Shop> list = new List<Config_Shop>();
    public Config_ShopManager() { }
    public void LoadData()
    {
        if(LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Shop>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Shop>();
        }
        for(int i =0;i<list.Count;i++)
        {
            // A repeated id throws here, and since the dictionary is never emptied, LoadData works
            // only once.
            dict.Add(list[i].id,list[i]);
        }
    }
	public bool JudgeHasData(int id)
	{
		return dict.ContainsKey(id);
	}
    public Config_Shop GetData(int id)
    {
        if(dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
    public List<Config_Shop> GetList()
    {
        return list;
    }
    public Dictionary<int,Config_Shop> GetDict()
    {
        return dict;
    }
}
