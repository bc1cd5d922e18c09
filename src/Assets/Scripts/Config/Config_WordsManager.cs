/*
 * Loads the text table from the source LocalConfigManager.isNet selects. GameGate reads the list
 * by position to fill GameLanguage.words, while JudgeHasData and GetData go through the id
 * dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;
public class Config_WordsManager
{
    private Dictionary<int,Config_Words> dict = new Dictionary<int,Config_Words>();
    private List<Config_Words> list = new List<Config_Words>();
    public Config_WordsManager() { }
    public void LoadData()
    {
        if(LocalConfigManager.isNet)
        {
            list = NetConfigManager.Load<Config_Words>();
        }
        else
        {
            list = LocalConfigManager.Load<Config_Words>();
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
    public Config_Words GetData(int id)
    {
        if(dict.ContainsKey(id))
        {
            return dict[id];
        }
        return null;
    }
    /// <summary>
    /// List order matters, because GameGate keys each text by its position plus one, not by its id.
    /// </summary>
    public List<Config_Words> GetList()
    {
        return list;
    }
    public Dictionary<int,Config_Words> GetDict()
    {
        return dict;
    }
}
