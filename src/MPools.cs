/*
 * Keeps named lists of inactive clones: InitPool fills a list, and GetPooledObject returns the
 * first inactive clone, which the caller activates and later deactivates to hand back. The pool
 * never grows; an unknown name or a list with every clone active returns null. InitPool with an
 * existing name replaces the list without destroying the old clones.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pools: hidden copies are made in advance, and a hidden one is taken out for use.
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
            // The null check skips clones that were destroyed, which compare equal to null in
            // Unity.
            if (go != null && !go.activeSelf)
            {
                return go;
            }
        }
        return null;
    }
}
