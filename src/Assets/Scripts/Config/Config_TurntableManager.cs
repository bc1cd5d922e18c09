/*
 * Loads the turntable rows, each with an item id, a count and a weight, from network or local
 * configuration according to LocalConfigManager.isNet, and indexes them by id for lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;
public class Config_TurntableManager
{
    private Dictionary<int,Config_Turntable> dict = new Dictionary<int,Config_Turntable>();
    private List<Config_Turntable> list = new List<Config_Turntable>();
    public Config_TurntableManager() { }
    public void LoadData()
    {
        if(LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Turntable>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Turntable>();
        }
        for(int i =0;i<list.Count;i++)
        {
            dict.Add(list[i].id,list[i]);
        }
    }
	public bool JudgeHasData(int id)
	{
		return dict.ContainsKey(id);
	}
    public Config_Turntable GetData(int id)
    {
        // JudgeHasData makes the same check; an id missing from the table yields null, not an
        // exception.
        if(dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
    public List<Config_Turntable> GetList()
    {
        return list;
    }
    public Dictionary<int,Config_Turntable> GetDict()
    {
        return dict;
    }
}
