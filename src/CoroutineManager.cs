using System.Collections;
using UnityEngine;

/// <summary>
/// 给不是 MonoBehaviour 的类跑协程，挂在一个切场景不销毁的隐藏物体上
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
