/// <summary>
/// View names: each is both the prefab name under Resources/UIView_Perfabs and the name of
/// the shown view object.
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
/// Red packet kinds: answer, windfall, online task.
/// </summary>
public enum ReadPacketType
{
    AnswerRightT,
    WindFallT,
    OnLineT
}

/// <summary>
/// Who requested the reward: new user, streak, hint, red packet popup.
/// </summary>
public class SendAdName
{
    public const string xinren = "xinren";
    public const string LianDui = "LianDui";
    public const string TiShi = "TiShi";
    public const string HongBao = "HongBao";
}
