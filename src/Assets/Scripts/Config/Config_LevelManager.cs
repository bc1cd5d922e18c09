/*
 * Keeps the level table in two shapes: the loaded list in source order, and a dictionary by id
 * built right after loading. LocalConfigManager.isNet decides whether the rows come from the
 * network or the local source.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;
public class Config_LevelManager
{
    private Dictionary<int,Config_Level> dict = new Dictionary<int,Config_Level>();
    private List<Config_Level> list = new List<Config_Level>();
    public Config_LevelManager() { }
    public void LoadData()
    {
        if(LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Level>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Level>();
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
    /// <summary>
    /// An unknown id gives null rather than an exception, so callers must check the result.
    /// </summary>
    public Config_Level GetData(int id)
    {
        if(dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
    public List<Config_Level> GetList()
    {
        return list;
    }
    public Dictionary<int,Config_Level> GetDict()
    {
        return dict;
    }
}
