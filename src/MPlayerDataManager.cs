/// <summary>
/// Player data.
/// </summary>
public class MPlayerDataManager
{
    protected static MPlayerDataManager _instance;

    /// <summary>
    /// Strings start empty rather than null, so they can be compared or concatenated before the
    /// server fills them.
    /// </summary>
    public string UserID = "";
    public string UserName = "";
    public string UserHeadUrl = "";
    public int UserGoldNumber = 0;
    public bool IsNewUser = false;
    public bool hasReward = false;
    //当前关卡
    public int GateLv = 0;
    //上报用的关卡
    public int EndLv = 0;
    //本题是否用了提示
    public bool TishiOrFuHuoTouch = false;
    public string WhoSendRequestToGetReward = "";
    //激励视频的广告信息
    public string Ecpm = "";
    public string adPlatform = "";
    public string adPlatform_ID = "";

    /// <summary>
    /// Created on first call and kept in a static field, so the same data survives scene loads for
    /// the rest of the process.
    /// </summary>
    public static MPlayerDataManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new MPlayerDataManager();
        }
        return _instance;
    }
}
