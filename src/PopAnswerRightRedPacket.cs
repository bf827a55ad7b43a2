using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 红包弹窗：答题红包、天降红包、在线任务红包共用
/// </summary>
public class PopAnswerRightRedPacket : MonoBehaviour
{
    public Text BonusText;
    private string missionId;
    private string videoMissionId;
    private string bonus;
    private string cost;
    private string ecpm;
    private ReadPacketType packetType;

    public void OnSetRedPacketView(string missionId, string videoMissionId, string bonus, string cost, string ecpm, ReadPacketType packetType)
    {
        this.missionId = missionId;
        this.videoMissionId = videoMissionId;
        this.bonus = bonus;
        this.cost = cost;
        this.ecpm = ecpm;
        this.packetType = packetType;
        int coin;
        BonusText.text = int.TryParse(bonus, out coin) ? (coin * 0.0001f).ToString("f2") + "元" : "";
    }

    /// <summary>
    /// 关闭，答题红包关闭后请求下一题
    /// </summary>
    public void Btn_Close()
    {
        MUIViewManager.GetInstance().Hide_Current_UIView(UI_Enum.POP, UI_Effect_Enum.NORMAL);
        if (packetType == ReadPacketType.AnswerRightT)
        {
            MEventControl.MRequestNextQuestion.BroadCastEvent();
        }
    }
}
