using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for classes that are not MonoBehaviours, on a hidden object kept across
/// scene loads.
/// </summary>
public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager _instance;

    public static Coroutine DoCoroutine(IEnumerator routine)
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("CoroutineManager");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<CoroutineManager>();
        }
        return _instance.StartCoroutine(routine);
    }
}
