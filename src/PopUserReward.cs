/*
 * Shows a streak reward's bonus string in yuan (2000 shows 0.20元, a non-integer gives empty text);
 * closing pops the top view and broadcasts the coin-effect and home-refresh events but asks for no
 * next question.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reward page (streak red packet).
/// </summary>
public class PopUserReward : MonoBehaviour
{
    public Text RewardText;

    public void OnSetUserRewardPage(Data data)
    {
        int coin;
        RewardText.text = int.TryParse(data.bonus, out coin) ? (coin * 0.0001f).ToString("f2") + "元" : "";
    }

    /// <summary>
    /// 关闭：金币飞向余额，刷新主页
    /// </summary>
    public void Btn_Close()
    {
        MUIViewManager.GetInstance().Hide_Current_UIView(UI_Enum.POP, UI_Effect_Enum.NORMAL);
        MEventControl.MShowAnswerRightEffet.BroadCastEvent();
        MEventControl.MRequestAnswerViewInfo.BroadCastEvent();
    }
}
