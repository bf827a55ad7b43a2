using System.Collections.Generic;

/// <summary>
/// A server reply {code, msg, data}. The field names match the JSON keys; LitJson fills them.
/// </summary>
public class RootObject
{
    public int code;
    public string msg;
    public Data data;
}

public class Data
{
    //主页
    public List<FloatCoinListItem> floatCoinList;
    public bool isNew;
    public int coin;
    public string tips;
    public bool canWithdraw;
    //题目与奖励
    public bool hasReward;
    public string missionId;
    public string videoMissionId;
    public string bonus;
    public int current_coin;
    public int currentLevel;
    public string topic;
    public List<Optionals> optionals;
    public string answer;
    public string voice;
    public int correctCount;
    //连对红包
    public string consecutiveTips;
    public float consecutiveRate;
    public string consecutiveMissionId;
    //用户
    public string id;
    public string name;
    public string avatar;
    public string wechat_openid;
    public WechatInfo wechat;
}

public class WechatInfo
{
    public string headimgurl;
    public string nickname;
}

public class Optionals
{
    public string optional;
    public string part;
}

/// <summary>
/// A floating red packet.
/// </summary>
public class FloatCoinListItem
{
    public string missionId;
    public int coin;
}
