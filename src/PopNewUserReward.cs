/*
 * Shows the new-user reward in yuan (coins × 0.0001, so 3000 shows 0.30元); closing pops the top
 * view and broadcasts the coin-effect, home-refresh and next-question events in that order.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// New user reward popup.
/// </summary>
public class PopNewUserReward : MonoBehaviour
{
    public Text RewardText;

    public void OnSetReward(int current_coin)
    {
        RewardText.text = (current_coin * 0.0001f).ToString("f2") + "元";
    }

    /// <summary>
    /// 关闭：金币飞向余额，刷新主页，请求下一题
    /// </summary>
    public void Btn_Close()
    {
        MUIViewManager.GetInstance().Hide_Current_UIView(UI_Enum.POP, UI_Effect_Enum.NORMAL);
        MEventControl.MShowAnswerRightEffet.BroadCastEvent();
        MEventControl.MRequestAnswerViewInfo.BroadCastEvent();
        MEventControl.MRequestNextQuestion.BroadCastEvent();
    }
}
