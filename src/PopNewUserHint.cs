using UnityEngine;

/// <summary>
/// New player hint popup. Closing it starts the guide to tap an answer.
/// </summary>
public class PopNewUserHint : MonoBehaviour
{
    public void Btn_Close()
    {
        MUIViewManager.GetInstance().Hide_Current_UIView(UI_Enum.POP, UI_Effect_Enum.NORMAL);
        MEventControl.MNewUserHint.BroadCastEvent();
    }
}
