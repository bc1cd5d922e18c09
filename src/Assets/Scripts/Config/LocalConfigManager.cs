/*
 * Loads a config table as a list: the text asset Config/<type name> is parsed by LitJson as a JSON
 * array of T.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace WelneLor
{
    /// <summary>
    /// 本地配置：Resources/Config/<表名> 中的 JSON 数组
    /// </summary>
    public class LocalConfigManager
    {
        //是否读取热更新的配置（没有服务器，无人设置）
        public static bool isNet;

        public static List<T> Load<T>()
        {
            TextAsset text = Resources.Load("Config/" + typeof(T).Name) as TextAsset;
            return JsonMapper.ToObject<List<T>>(text.text);
        }
    }
}
