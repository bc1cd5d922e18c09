/*
 * Loads the Config_Compose rows from the network or local source, chosen by
 * LocalConfigManager.isNet, and indexes them by id. Lookups before LoadData see an empty list and
 * dictionary, and GetData returns null for an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;
public class Config_ComposeManager
{
    private Dictionary<int,Config_Compose> dict = new Dictionary<int,Config_Compose>();
    private List<Config_Compose> list = new List<Config_Compose>();
    public Config_ComposeManager() { }
    public void LoadData()
    {
        if(LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Compose>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Compose>();
        }
        for(int i =0;i<list.Count;i++)
        {
            // Add throws on a repeated id, so ids must be unique and LoadData must run only once.
            dict.Add(list[i].id,list[i]);
        }
    }
	public bool JudgeHasData(int id)
	{
		return dict.ContainsKey(id);
	}
    public Config_Compose GetData(int id)
    {
        if(dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
    public List<Config_Compose> GetList()
    {
        return list;
    }
    public Dictionary<int,Config_Compose> GetDict()
    {
        return dict;
    }
}
