/*
 * Keeps one lazily created manager that loads prefabs from Resources/UIView_Perfabs, parents them
 * under the active object named Canvas and appends them to a list whose last live entry counts as
 * the current view. Hide_Current_UIView destroys that entry, so views close in reverse order of
 * opening.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// View manager: instantiates views from Resources/UIView_Perfabs under the scene's Canvas and
/// stacks them in the order shown.
/// </summary>
public class MUIViewManager
{
    protected static MUIViewManager _instance;
    private List<GameObject> viewList = new List<GameObject>();

    public static MUIViewManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new MUIViewManager();
        }
        return _instance;
    }

    public GameObject Show_UIView(string viewName, UI_Enum uiEnum, UI_Effect_Enum effectEnum)
    {
        // Resources.Load gives null for an unknown prefab name, and GameObject.Find gives null
        // when no active object is named Canvas; either way the next line throws before anything
        // is added to the list.
        GameObject perfab = Resources.Load<GameObject>("UIView_Perfabs/" + viewName);
        GameObject view = GameObject.Instantiate(perfab, GameObject.Find("Canvas").transform);
        view.name = viewName;
        viewList.Add(view);
        return view;
    }

    /// <summary>
    /// 全屏界面
    /// </summary>
    public GameObject Show_UIViewTest(string viewName, UI_Enum uiEnum, UI_Effect_Enum effectEnum)
    {
        return Show_UIView(viewName, uiEnum, effectEnum);
    }

    /// <summary>
    /// 最上面还存在的界面，没有返回 null
    /// </summary>
    public GameObject Get_CurrentShowUI()
    {
        // A GameObject destroyed elsewhere compares equal to null under Unity's overloaded ==, so
        // dead views at the top are dropped here; dead entries lower down stay until they reach
        // the top.
        while (viewList.Count > 0 && viewList[viewList.Count - 1] == null)
        {
            viewList.RemoveAt(viewList.Count - 1);
        }
        return viewList.Count > 0 ? viewList[viewList.Count - 1] : null;
    }

    public void Hide_Current_UIView(UI_Enum uiEnum, UI_Effect_Enum effectEnum)
    {
        GameObject view = Get_CurrentShowUI();
        if (view != null)
        {
            viewList.Remove(view);
            GameObject.Destroy(view);
        }
    }
}
