/*
 * Backs a red packet popup: OnSetRedPacketView stores the mission ids, bonus, cost and ecpm and
 * shows the bonus in yuan, and Btn_Get starts a rewarded video. The video-finished event makes
 * this popup report the video and submit the stored values. The submit-result event then closes
 * the popup on code 0 and broadcasts the coin-effect and home-refresh events, or shows the server
 * message on any other code. Both events are subscribed in Awake, so popups that were not clicked
 * must ignore them through the claiming flag.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Red packet popup, shared by the answer, windfall and online-task red packets.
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
    //领取中：视频完成和领取结果只由点了领取的弹窗处理
    private bool claiming;

    void Awake()
    {
        MEventControl.MHongBaoVideoFinsh.Subscribe(HongBaoVideoFinish);
        MEventControl.MsubmitNew.Subscribe(SubmitCallBack);
    }

    void OnDestroy()
    {
        MEventControl.MHongBaoVideoFinsh.Subscribe(HongBaoVideoFinish).Release();
        MEventControl.MsubmitNew.Subscribe(SubmitCallBack).Release();
    }

    public void OnSetRedPacketView(string missionId, string videoMissionId, string bonus, string cost, string ecpm, ReadPacketType packetType)
    {
        this.missionId = missionId;
        this.videoMissionId = videoMissionId;
        this.bonus = bonus;
        this.cost = cost;
        this.ecpm = ecpm;
        this.packetType = packetType;
        int coin;
        // The bonus is in coins, 10000 to one yuan: "1500" gives 0.15 and shows 0.15元; a bonus
        // that is not an integer leaves the text empty.
        BonusText.text = int.TryParse(bonus, out coin) ? (coin * 0.0001f).ToString("f2") + "元" : "";
    }

    /// <summary>
    /// 领取：看完激励视频后发放红包
    /// </summary>
    public void Btn_Get()
    {
        claiming = true;
        MPlayerDataManager.GetInstance().WhoSendRequestToGetReward = SendAdName.HongBao;
        MADManager._instance.OnShowJiAD(SendAdName.HongBao);
    }

    void HongBaoVideoFinish()
    {
        if (!claiming)
        {
            return;
        }
        // Both requests reuse what OnSetRedPacketView stored, so it has to run before Btn_Get; the
        // submit result comes back through SubmitCallBack.
        MNetManager.GetInstance().Video_Finish(videoMissionId, "", "", "", "", "0", 1);
        MNetManager.GetInstance().Submit(SendAdName.HongBao, missionId, bonus, cost, ecpm);
    }

    /// <summary>
    /// 领取结果：成功则关闭弹窗，金币飞向余额并刷新主页；失败提示
    /// </summary>
    void SubmitCallBack(string obj)
    {
        if (!claiming || obj == null || obj == string.Empty)
        {
            return;
        }
        // Cleared before parsing, so a later result event is ignored even if this one fails to
        // parse.
        claiming = false;
        RootObject data = JsonMapper.ToObject<RootObject>(obj);
        switch (data.code)
        {
            case 0:
                // Btn_Close also asks for the next question when this is an answer packet, before
                // the coin effect and refresh are broadcast.
                Btn_Close();
                MEventControl.MShowAnswerRightEffet.BroadCastEvent();
                MEventControl.MRequestAnswerViewInfo.BroadCastEvent();
                break;
            default:
                GTips._instance.ShowInfo(data.msg);
                break;
        }
    }

    /// <summary>
    /// 关闭，答题红包关闭后请求下一题
    /// </summary>
    public void Btn_Close()
    {
        MUIViewManager.GetInstance().Hide_Current_UIView(UI_Enum.POP, UI_Effect_Enum.NORMAL);
        // Only answer packets move the quiz on; windfall and online-task packets close and leave
        // the current question.
        if (packetType == ReadPacketType.AnswerRightT)
        {
            MEventControl.MRequestNextQuestion.BroadCastEvent();
        }
    }
}
