/*
 * Reads the props table from the source picked by LocalConfigManager.isNet, keeps the list as
 * loaded and indexes each row by id. GetData gives null for an id that is absent.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;
public class Config_PropsManager
{
    private Dictionary<int,Config_Props> dict = new Dictionary<int,Config_Props>();
    private List<Config_Props> list = new List<Config_Props>();
    public Config_PropsManager() { }
    public void LoadData()
    {
        if(LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Props>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Props>();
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
    public Config_Props GetData(int id)
    {
        if(dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
    public List<Config_Props> GetList()
    {
        return list;
    }
    /// <summary>
    /// Hands out the live dictionary, so a caller that adds or removes entries changes every later
    /// lookup.
    /// </summary>
    public Dictionary<int,Config_Props> GetDict()
    {
        return dict;
    }
}
