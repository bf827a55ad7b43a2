using UnityEngine;

/// <summary>
/// 新手提示弹窗，关闭后引导点击答案
/// </summary>
public class PopNewUserHint : MonoBehaviour
{
    public void Btn_Close()
    {
        MUIViewManager.GetInstance().Hide_Current_UIView(UI_Enum.POP, UI_Effect_Enum.NORMAL);
        MEventControl.MNewUserHint.BroadCastEvent();
    }
}
