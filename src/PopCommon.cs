using UnityEngine;

/// <summary>
/// A view whose only job is to close: wrong answer, withdraw, cancel account, red packet group.
/// </summary>
public class PopCommon : MonoBehaviour
{
    public void Btn_Close()
    {
        MUIViewManager.GetInstance().Hide_Current_UIView(UI_Enum.POP, UI_Effect_Enum.NORMAL);
    }
}
