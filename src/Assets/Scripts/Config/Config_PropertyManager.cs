/*
 * Serves the property table by id. LoadData has to run before any lookup; until then the list is
 * empty and every id is reported missing.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;
public class Config_PropertyManager
{
    private Dictionary<int,Config_Property> dict = new Dictionary<int,Config_Property>();
    private List<Config_Property> list = new List<Config_Property>();
    public Config_PropertyManager() { }
    public void LoadData()
    {
        if(LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Property>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Property>();
        }
        for(int i =0;i<list.Count;i++)
        {
            // Rows go into the dictionary in list order, so a repeated id throws and the rows
            // after it are never indexed.
            dict.Add(list[i].id,list[i]);
        }
    }
	public bool JudgeHasData(int id)
	{
		return dict.ContainsKey(id);
	}
    public Config_Property GetData(int id)
    {
        if(dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
    public List<Config_Property> GetList()
    {
        return list;
    }
    public Dictionary<int,Config_Property> GetDict()
    {
        return dict;
    }
}
