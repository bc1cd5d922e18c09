/*
 * Loads player info rows from the network or local configuration, as LocalConfigManager.isNet
 * selects, then maps each id to its row so JudgeHasData and GetData each answer with one
 * dictionary lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;
public class Config_PlayerInfoManager
{
    private Dictionary<int,Config_PlayerInfo> dict = new Dictionary<int,Config_PlayerInfo>();
    private List<Config_PlayerInfo> list = new List<Config_PlayerInfo>();
    public Config_PlayerInfoManager() { }
    public void LoadData()
    {
        if(LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_PlayerInfo>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_PlayerInfo>();
        }
        for(int i =0;i<list.Count;i++)
        {
            // Ids must be unique because Dictionary.Add throws on a repeat. For the same reason,
            // LoadData cannot be called twice on one instance.
            dict.Add(list[i].id,list[i]);
        }
    }
	public bool JudgeHasData(int id)
	{
		return dict.ContainsKey(id);
	}
    public Config_PlayerInfo GetData(int id)
    {
        if(dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
    public List<Config_PlayerInfo> GetList()
    {
        return list;
    }
    public Dictionary<int,Config_PlayerInfo> GetDict()
    {
        return dict;
    }
}
