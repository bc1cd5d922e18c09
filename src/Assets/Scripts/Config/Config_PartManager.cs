/*
 * Loads the fragment table from whichever source LocalConfigManager.isNet selects and copies each
 * row into a dictionary keyed by its id, which the lookup methods read.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;
public class Config_PartManager
{
    private Dictionary<int,Config_Part> dict = new Dictionary<int,Config_Part>();
    private List<Config_Part> list = new List<Config_Part>();
    public Config_PartManager() { }
    public void LoadData()
    {
        if(LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Part>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Part>();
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
    public Config_Part GetData(int id)
    {
        if(dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
    /// <summary>
    /// Returns the stored list itself, not a copy, so edits by callers change what this manager
    /// serves.
    /// </summary>
    public List<Config_Part> GetList()
    {
        return list;
    }
    public Dictionary<int,Config_Part> GetDict()
    {
        return dict;
    }
}
