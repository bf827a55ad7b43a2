using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：预先生成隐藏的副本，取一个隐藏的出来用
/// </summary>
public class MPools
{
    protected static MPools _instance;
    private Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

    public static MPools GetInstance()
    {
        if (_instance == null)
        {
            _instance = new MPools();
        }
        return _instance;
    }

    public void InitPool(string poolName, int count, GameObject perfab)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(perfab);
            go.SetActive(false);
            list.Add(go);
        }
        pools[poolName] = list;
    }

    public GameObject GetPooledObject(string poolName)
    {
        List<GameObject> list;
        if (!pools.TryGetValue(poolName, out list))
        {
            return null;
        }
        foreach (GameObject go in list)
        {
            if (go != null && !go.activeSelf)
            {
                return go;
            }
        }
        return null;
    }
}
