/*
 * Loads a list of T from persistentDataPath/Config/<T's type name>.json by reading the whole file
 * and parsing it as a JSON array; a missing file throws.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace WelneLor
{
    /// <summary>
    /// 热更新配置：下载到 persistentDataPath/Config/<表名>.json 的同一张表
    /// </summary>
    public class NetConfigManager
    {
        public static List<T> Load<T>()
        {
            string path = Path.Combine(Application.persistentDataPath, "Config", typeof(T).Name + ".json");
            return JsonMapper.ToObject<List<T>>(File.ReadAllText(path));
        }
    }
}
