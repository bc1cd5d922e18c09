/*
 * Reuses bullet objects by name. CreateObject takes the oldest parked object of that name, or else
 * instantiates Prefabs/bullets/<name>, then places and activates it. ReturnObject deactivates an
 * object and parks it under its name, once only even if it is returned twice.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：子弹等对象回收复用
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance { get; private set; }

    private Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

    private void Awake()
    {
        instance = this;
    }

    public GameObject CreateObject(string object_name, Vector3 pos, Quaternion rot)
    {
        GameObject go = null;
        if (pool.ContainsKey(object_name) && pool[object_name].Count > 0)
        {
            go = pool[object_name][0];
            pool[object_name].RemoveAt(0);
        }
        if (go == null)
        {
            go = Instantiate(Resources.Load("Prefabs/bullets/" + object_name) as GameObject);
            // The name is reset to the key because ReturnObject files objects by go.name; the
            // "(Clone)" suffix Instantiate adds would file them under another key.
            go.name = object_name;
        }
        go.transform.position = pos;
        go.transform.rotation = rot;
        go.SetActive(true);
        return go;
    }

    public void ReturnObject(GameObject go)
    {
        go.SetActive(false);
        if (!pool.ContainsKey(go.name))
        {
            pool.Add(go.name, new List<GameObject>());
        }
        if (!pool[go.name].Contains(go))
        {
            pool[go.name].Add(go);
        }
    }
}
