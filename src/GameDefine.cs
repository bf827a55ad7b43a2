/// <summary>
/// 界面名：既是 Resources/UIView_Perfabs 下的预制体名，也是显示出来的界面物体名。
/// </summary>
public class UIViewName
{
    public const string ToReceiveRedPacket = "Pop_AnswerRightRedPacket";
    public const string ToReceiveRedPacket_TianJiang = "Pop_AnswerRightRedPacket_TianJiang";
    public const string ToReceiveRedPacket_ZaiXian = "Pop_AnswerRightRedPacket_ZaiXian";
    public const string NewUserReward = "Pop_NewUserReward";
    public const string UserRewardPage = "Pop_UserRewardPage";
    public const string NewUserHint = "Pop_NewUserHint";
    public const string WrongAnswer = "Pop_WrongAnswer";
    public const string WithDraw = "Pop_WithDraw";
    public const string ZhuXiao = "Pop_ZhuXiao";
    public const string RedPacketFullView = "RedPacketFullView";
}

public enum UI_Enum
{
    POP,
    FULLSCREEN
}

public enum UI_Effect_Enum
{
    NORMAL
}

/// <summary>
/// 红包类型：答题红包，天降红包，在线任务红包
/// </summary>
public enum ReadPacketType
{
    AnswerRightT,
    WindFallT,
    OnLineT
}

/// <summary>
/// 谁请求的奖励：新人，连对，提示，红包弹窗
/// </summary>
public class SendAdName
{
    public const string xinren = "xinren";
    public const string LianDui = "LianDui";
    public const string TiShi = "TiShi";
    public const string HongBao = "HongBao";
}
