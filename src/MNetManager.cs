/*
 * Builds signed JSON POST requests for the quiz game's backend and hands each reply to the
 * matching event in MEventControl. Every public request method fills a JsonData with the common
 * fields: channel, device id, package name, timestamp, version and platform, plus the user id
 * everywhere but Register. It unescapes the JSON with Form_Conversion, hashes a signature string
 * through AMD5, adds the result as "sign" and starts HTTP_POST on CoroutineManager. HTTP_POST
 * sends the body, waits for the reply and passes it, with the endpoint path, to DispatchInfo,
 * which picks the event by path. Three fields, bindStatu, whosendSum and teShuchuLi, are set by
 * Bind, Submit and Video_Finish and choose between two events for those replies; HTTP_POST
 * snapshots them when a request starts and puts them back when its reply arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Single shared instance reached through GetInstance. Beyond the endpoint paths, its only state is
/// the three routing fields read by DispatchInfo.
/// </summary>
public class MNetManager
{
    /// <summary>
    /// Shared instance, created on the first GetInstance call.
    /// </summary>
    protected static MNetManager _instance;

    /// <summary>
    /// Base address joined in front of each endpoint path in HTTP_POST. The ANSWER_API_DOMAIN
    /// environment variable overrides the built-in default when set. Every path below begins with a
    /// slash, so a domain ending in one gives a double slash in the URL.
    /// </summary>
    private readonly string Domain = Environment.GetEnvironmentVariable("ANSWER_API_DOMAIN") ?? "https://api.answer.example";

    /// <summary>
    /// Sent as package_name in every body and included in every signature string.
    /// </summary>
    private readonly string Packe_Name = "com.example.answerhero";
    /// <summary>
    /// Sent as version_code in every request body.
    /// </summary>
    private readonly string Version_Code = "1.0.0";
    StringBuilder sb = new StringBuilder();

    /// <summary>
    /// Each endpoint path is both the POST target and the key that DispatchInfo compares by value
    /// to choose the reply event. Two endpoints with the same path would always reach only the
    /// first matching branch there.
    /// </summary>
    private readonly string register = "/app_login/api/v1/register";
    private readonly string bind = "/app_login/api/v1/bind";
    private readonly string bind_check = "/app_login/api/v1/bind_check";
    private readonly string unBind = "/app_login/api/v1/unBind";

    private readonly string page = "/ques/api/v1/home/page";
    private readonly string AnswerInfo = "/ques/api/v1/next/info";
    private readonly string AnswerFinish = "/ques/api/v1/finish";
    private readonly string consecutive = "/ques/api/v1/stop/consecutive";
    private readonly string submit = "/mission/api/v1/submit";

    private readonly string WithDrawList = "/withdraw/api/coin/list";
    private readonly string WithDrawGetInfo = "/withdraw/api/v1/get_info";
    private readonly string WithDrawRequest = "/withdraw/api/entry/pay/request_withdraw";

    private readonly string logout = "/app_login/api/v1/logout";

    private readonly string VideoFinish = "/video/api/v1/finish";

    private readonly string ChatNews = "/chat/api/v1/group/news";
    private readonly string ChatChat = "/chat/api/v1/chat";
    private readonly string Popup = "/ques/api/v1/cancel/popup";

    private readonly string SaveData = "/landing/saveData";
    /// <summary>
    /// Returns the shared instance, creating it on the first call. There is no locking, so the null
    /// check assumes calls come from one thread.
    /// </summary>
    public static MNetManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new MNetManager();
        }
        return _instance;
    }
    IEnumerator HTTP_GET(string Url)
    {
        UnityWebRequest www = UnityWebRequest.Get(Url);//创建请求
        yield return www.SendWebRequest();  //发送请求，并等待知道接收到服务器发来的数据。
        if (www.isNetworkError || www.isHttpError)
        {
        }
        else
        {
        }
        www.Dispose();
    }
    //发送json   method：post的方式请求  参数string json:Json格式的字符串
    IEnumerator HTTP_POST(string ApiUrl, string JsonD)
    {
        // Coroutine that posts JsonD as a UTF-8 JSON body to Domain + ApiUrl and hands the reply
        // to DispatchInfo. Every request method here starts it through
        // CoroutineManager.DoCoroutine.
        Debug.Log("ApiUrl：" + ApiUrl + "--mmmmmm发过去的参数：" + JsonD);
        // The reply is routed by what this request was sent for, not by a later request.
        string who = whosendSum, mission = teShuchuLi;
        int statu = bindStatu;
        string url = Domain + ApiUrl;
        byte[] bytes = Encoding.UTF8.GetBytes(JsonD);
        //创建请求post对象 指定url、类型
        UnityWebRequest requestPost = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST)
        {
            uploadHandler = new UploadHandlerRaw(bytes),
            downloadHandler = new DownloadHandlerBuffer(),
            timeout = 5
        };
        // With the 5-second timeout set above, a slow server shows up as the "Request timeout"
        // error tested below.
        requestPost.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        // Suspends the coroutine until the request completes, fails or times out; other requests
        // can start and finish meanwhile.
        yield return requestPost.SendWebRequest();
        // Restoring the snapshot after the yield matters because requests overlap. Example:
        // Submit(xinren) followed by Submit with another tag before the first reply arrives leaves
        // whosendSum holding the second tag. Without this restore, the first reply would go to
        // MsubmitNew instead of Msubmit. The restored values stay in the fields afterwards.
        whosendSum = who;
        teShuchuLi = mission;
        bindStatu = statu;
        // isNetworkError covers transport failures and isHttpError covers non-2xx status codes;
        // both take the error path.
        if (requestPost.isNetworkError || requestPost.isHttpError)
        {
            // A register timeout starts a fresh Register call, with a new timestamp and signature,
            // instead of showing a tip. Each further timeout starts another Register, so listeners
            // on MRegiset hear nothing until one attempt gets through.
            if (ApiUrl == register && requestPost.error == "Request timeout")
            {
                Register();
            }
            else if (requestPost.error == "Request timeout")
            {
                // Timeouts on every other endpoint only show a tip. No event is broadcast, so
                // listeners waiting on that reply receive nothing.
                GTips._instance.ShowInfo("超时,请重试");
            }
            else
            {
                // Other errors reach the listeners as a failed reply carrying the error.
                JsonData failed = new JsonData();
                // The failed reply is routed by ApiUrl exactly like a server reply, so the same
                // listener receives it, with code -1 and the UnityWebRequest error text as msg.
                failed["code"] = -1;
                failed["msg"] = requestPost.error;
                DispatchInfo(ApiUrl, failed.ToJson());
            }
        }
        else
        {
            // Body of any 2xx reply, passed on as raw text without parsing or checking.
            string result = requestPost.downloadHandler.text;
            DispatchInfo(ApiUrl, result);


        }
        // Disposed only after dispatch, so the download buffer is still readable while
        // DispatchInfo and its listeners run synchronously.
        requestPost.Dispose();
    }

    public string GetUserID()
    {
        return "";
    }
    #region  注册接口
    /// <summary>
    /// Registers this device. The body carries no user id, only device and channel data plus
    /// openudId from UnityToJava. The reply reaches MRegiset, and a timeout makes HTTP_POST call
    /// this method again.
    /// </summary>
    public void Register()
    {
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;

        RegisterData["package_name"] = Packe_Name;
        // The timestamp is part of the signature string, so each call, a timeout retry included,
        // produces a different sign.
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["openudId"] = UnityToJava.GetInstance().getOpenUDID();

        // The signature covers the unescaped JSON of the body before "sign" is added. The body is
        // then serialized again with sign included, so what is sent differs from what was signed
        // only by that field.
        string jsonOpen = Form_Conversion(RegisterData.ToJson());
        // The signature input joins channel, package_name, device_id, timestamp and the body. Its
        // exact spelling has to match what the server rebuilds, so changing any separator or the
        // order changes every sign.
        string signBodyOpen = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonOpen;
        // AMD5 hashes the string together with the value CreatorMd5 returns; the same pair of
        // calls signs every request here.
        string Sign2Open = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyOpen);
        RegisterData["sign"] = Sign2Open;
        string Openjsn = Form_Conversion(RegisterData.ToJson());
        // The request runs on CoroutineManager because this class is not a MonoBehaviour and
        // cannot start coroutines itself.
        CoroutineManager.DoCoroutine(HTTP_POST(register, Openjsn));

    }

    #endregion

    #region 绑定接口  bind_code 绑定二维码 a:0  首次绑定   1 次成功绑定
    /// <summary>
    /// a is kept in bindStatu and decides, when the reply comes back, whether it goes to MBind (0)
    /// or MBindTwo (any other value). For example, Bind(code, 1) broadcasts on MBindTwo.
    /// </summary>
    public void Bind(string bind_code, int a)
    {
        // Set before HTTP_POST starts so that its snapshot captures this value.
        bindStatu = a;
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        // app_id is a fixed string sent with every bind.
        RegisterData["app_id"] = "YOUR_WECHAT_APP_ID";
        RegisterData["bind_code"] = bind_code;
        // The key here is user_id, while the other endpoints use userId.
        RegisterData["user_id"] = MPlayerDataManager.GetInstance().UserID;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(bind, Registerjsn));
    }
    #endregion

    #region  解绑接口
    /// <summary>
    /// Unlike the other requests, its signature covers only channel, package_name, device_id and
    /// timestamp, with no body. version_code, platform and userId are added after signing. The
    /// reply goes to MUnBind.
    /// </summary>
    public void UnBind()
    {
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString();
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        // This local shadows the unBind path field, hence this.unBind on the next line for the
        // endpoint.
        string unBind = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(this.unBind, unBind));
    }
    #endregion

    #region  Page页面
    /// <summary>
    /// Requests the home page data for the current user; the reply is broadcast on MPage.
    /// </summary>
    public void Page()
    {
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(page, Registerjsn));
    }
    #endregion

    #region  Page页面下一关的数据
    /// <summary>
    /// Fetches the next question's data; the reply goes to MAnswerInfo. Body and signing match
    /// Page, and only the path differs.
    /// </summary>
    public void Info()
    {
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(AnswerInfo, Registerjsn));
    }
    #endregion

    #region  答题结束接口
    /// <summary>
    /// Reports a finished answer round. level is read from MPlayerDataManager.GateLv at call time
    /// and result is sent as given; the reply goes to MAnswerFinish.
    /// </summary>
    public void Finish(string result)
    {
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        RegisterData["level"] = MPlayerDataManager.GetInstance().GateLv;
        RegisterData["result"] = result;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(AnswerFinish, Registerjsn));

    }

    #endregion

    #region 答题数据统计
    /// <summary>
    /// Posts to the stop/consecutive path with only the common fields; the reply goes to
    /// MConsecutive.
    /// </summary>
    public void Consecutive()
    {
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(consecutive, Registerjsn));
    }

    #endregion

    #region 任务领取
    /// <summary>
    /// Caller tag of the latest Submit. DispatchInfo compares it with SendAdName.xinren and
    /// SendAdName.LianDui to choose between Msubmit and MsubmitNew.
    /// </summary>
    private string whosendSum = "";
    /// <summary>
    /// Claims a mission reward. Mid, bonus and cost go into the body as strings, empty defaults
    /// included.
    /// </summary>
    public void Submit(string whoSend, string Mid, string bonus = "", string cost = "", string ecpm = "0")
    {
        whosendSum = whoSend;
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        RegisterData["missionId"] = Mid;
        RegisterData["bonus"] = bonus;
        RegisterData["cost"] = cost;
        // The ecpm argument is always replaced. The value sent is MPlayerDataManager.Ecpm, or "0"
        // when that is null or empty; for example, a stored Ecpm of "12.5" sends "12.5" whatever
        // the caller passed.
        if (MPlayerDataManager.GetInstance().Ecpm == "" || MPlayerDataManager.GetInstance().Ecpm == null)
        {
            ecpm = "0";
        }
        else
        {
            ecpm = MPlayerDataManager.GetInstance().Ecpm;
        }
        RegisterData["ecpm"] = ecpm;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(submit, Registerjsn));
    }
    #endregion

    #region 提现列表
    /// <summary>
    /// Requests the withdrawal options list; the reply goes to MWithDrawList.
    /// </summary>
    public void WithDraw_List()
    {
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(WithDrawList, Registerjsn));
    }
    #endregion

    #region 提现信息
    /// <summary>
    /// Requests the user's withdrawal info; the reply goes to MWithDrawGetInfo.
    /// </summary>
    public void WithDraw_GetInfo()
    {
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(WithDrawGetInfo, Registerjsn));

    }
    #endregion

    #region 提现结果
    /// <summary>
    /// Requests a payout for mission_id. bizType and withdraw_channel default to "noLimitCoin" and
    /// "3" and are sent as strings; the reply goes to MWithDrawRequest.
    /// </summary>
    public void MWithDraw_Request(string mission_id, string bizType = "noLimitCoin", string withdraw_channel = "3")
    {
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        RegisterData["mission_id"] = mission_id;
        RegisterData["bizType"] = bizType;
        RegisterData["withdraw_channel"] = withdraw_channel;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(WithDrawRequest, Registerjsn));

    }
    #endregion


    #region  登出
    /// <summary>
    /// Sends the logout request; the reply goes to MLogout, and nothing local is cleared here.
    /// </summary>
    public void Logout()
    {
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        string jsonLogout = Form_Conversion(RegisterData.ToJson());
        string signBodyLogout = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonLogout;
        string Sign2Logout = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyLogout);
        RegisterData["sign"] = Sign2Logout;
        string logoutjsn = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(logout, logoutjsn));
    }
    #endregion

    #region 视频结束
    /// <summary>
    /// Mission id of the latest Video_Finish, read by DispatchInfo. "question_relive" and
    /// "question_tip" send the reply to MVideoFinishTeShu, and any other id sends it to
    /// MVideoFinish.
    /// </summary>
    private string teShuchuLi = "";
    /// <summary>
    /// Reports a watched video ad. The groupId argument is used only for missionId
    /// "group_chat_reward_ecpm". Ad platform, platform ad id and ad id are read from
    /// MPlayerDataManager and MADManager._instance rather than from the adPlatform, platformAdId
    /// and adID arguments.
    /// </summary>
    public void Video_Finish(string missionId, string groupId = "", string adPlatform = "", string platformAdId = "", string adID = "", string ecpm = "0", int adType = 1)
    {
        teShuchuLi = missionId;
        JsonData RegisterData = new JsonData();

        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        RegisterData["missionId"] = missionId;
        RegisterData["adPlatform"] = MPlayerDataManager.GetInstance().adPlatform;
        RegisterData["platformAdId"] = MPlayerDataManager.GetInstance().adPlatform_ID;
        // MADManager._instance is dereferenced directly, so it has to exist before this method
        // runs.
        RegisterData["adId"] = MADManager._instance.SelfAdUid;
        // adType is the one ad field taken from the arguments, defaulting to 1.
        RegisterData["adType"] = adType;
        // teShuchuLi was just set to missionId, so this tests the mission of this very call.
        if (teShuchuLi == "group_chat_reward_ecpm")
        {
            RegisterData["groupId"] = groupId;
        }
        // Same rule as in Submit: the stored Ecpm, or "0" when it is null or empty, replaces the
        // argument.
        if (MPlayerDataManager.GetInstance().Ecpm == "" || MPlayerDataManager.GetInstance().Ecpm == null)
        {
            ecpm = "0";
        }
        else
        {
            ecpm = MPlayerDataManager.GetInstance().Ecpm;
        }
        RegisterData["ecpm"] = ecpm;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(VideoFinish, Registerjsn));
    }

    #endregion

    #region 聊天新消息
    /// <summary>
    /// Asks for group chat messages after lastReqId; the reply goes to MChatNews.
    /// </summary>
    public void Chat_News(string lastReqId)
    {
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        RegisterData["lastReqId"] = lastReqId;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(ChatNews, Registerjsn));
    }
    #endregion

    #region 聊天发消息

    /// <summary>
    /// Sends message to groupId. The text passes through Form_Conversion with the rest of the body,
    /// so it is signed and sent unescaped. The reply goes to MChatChat.
    /// </summary>
    public void Chat_Chat(string groupId, string message)
    {
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        RegisterData["groupId"] = groupId;
        RegisterData["message"] = message;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());
       
        CoroutineManager.DoCoroutine(HTTP_POST(ChatChat, Registerjsn));
    }
    #endregion
    #region  弹窗统计
    /// <summary>
    /// Posts to the cancel/popup path. DispatchInfo has an empty branch for this path, so the reply
    /// is logged and dropped.
    /// </summary>
    public void Pop_up()
    {
        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());
        CoroutineManager.DoCoroutine(HTTP_POST(Popup, Registerjsn));
    }

    #endregion


    #region 落地页数据保存
    /// <summary>
    /// Posts the common fields to the landing save path. As with Pop_up, the reply is logged and
    /// not broadcast.
    /// </summary>
    public void Save_Data()
    {

        JsonData RegisterData = new JsonData();
        RegisterData["channel"] = UnityToJava.GetInstance().GetChannel();
        RegisterData["device_id"] = SystemInfo.deviceUniqueIdentifier;
        RegisterData["package_name"] = Packe_Name;
        RegisterData["timestamp"] = TimeFormatTools.GetTimestampForNetManager(2);
        RegisterData["version_code"] = Version_Code;
        RegisterData["platform"] = "a";
        RegisterData["userId"] = MPlayerDataManager.GetInstance().UserID;
        string jsonRegister = Form_Conversion(RegisterData.ToJson());
        string signBodyRegister = "channel=" + RegisterData["channel"].ToString() + "&package_name=" + RegisterData["package_name"].ToString() + "&device_id" + RegisterData["device_id"].ToString() + "&timestamp" + RegisterData["timestamp"].ToString() + "&body=" + jsonRegister;
        string Sign2Register = AMD5.GetInstance().GetMD5Hash(AMD5.GetInstance().CreatorMd5(), signBodyRegister);
        RegisterData["sign"] = Sign2Register;
        string Registerjsn = Form_Conversion(RegisterData.ToJson());

        CoroutineManager.DoCoroutine(HTTP_POST(SaveData, Registerjsn));
    }
    #endregion
    #region  返回分发
    public string Form_Conversion(string begin)
    {
        return new Regex(@"(?i)\\[uU]([0-9a-f]{4})").Replace(begin, m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
    }

    /// <summary>
    /// Set by Bind from its second argument: 0 routes the bind reply to MBind, and any other value
    /// routes it to MBindTwo.
    /// </summary>
    private int bindStatu;
    /// <summary>
    /// Routes a reply to the MEventControl event for apiUrl by comparing it with each path field in
    /// turn; the first match wins. A null reply is dropped. An empty apiUrl goes to MApiBack_One,
    /// though no method here passes one.
    /// </summary>
    void DispatchInfo(string apiUrl, string serveBackInfo)
    {
        if (serveBackInfo != null)
        {
            Debug.Log("mmmmmmm--apiUrl--" + apiUrl + " 分发事件的：" + serveBackInfo);
            if (apiUrl == ""){
                MEventControl.MApiBack_One.BroadCastEvent(serveBackInfo);
            }else if (apiUrl == register)
            {
                MEventControl.MRegiset.BroadCastEvent(serveBackInfo);
            }
            else if (apiUrl == bind)
            {
                Debug.Log("mmmmmmbindStatu" + bindStatu);
                if (bindStatu == 0)
                {
                    MEventControl.MBind.BroadCastEvent(serveBackInfo);
                }
                else
                {
                    MEventControl.MBindTwo.BroadCastEvent(serveBackInfo);
                }

            }
            else if (apiUrl == unBind)
            {
                // unBind here is the path field, since no local shadows it in this method.
                MEventControl.MUnBind.BroadCastEvent(serveBackInfo);
            }
            else if (apiUrl == page)
            {
                MEventControl.MPage.BroadCastEvent(serveBackInfo);
            }
            else if (apiUrl == AnswerInfo)
            {
                MEventControl.MAnswerInfo.BroadCastEvent(serveBackInfo);
            }
            else if (apiUrl == AnswerFinish)
            {
                MEventControl.MAnswerFinish.BroadCastEvent(serveBackInfo);
            }
            else if (apiUrl == consecutive)
            {
                MEventControl.MConsecutive.BroadCastEvent(serveBackInfo);
            }
            else if (apiUrl == submit)
            {
                // whosendSum holds the value HTTP_POST restored for this request, not necessarily
                // the tag of the most recent Submit.
                if (whosendSum == SendAdName.xinren || whosendSum == SendAdName.LianDui)
                {
                    MEventControl.Msubmit.BroadCastEvent(serveBackInfo);
                }
                else
                {
                    MEventControl.MsubmitNew.BroadCastEvent(serveBackInfo);
                }

            }
            else if (apiUrl == WithDrawList)
            {
                MEventControl.MWithDrawList.BroadCastEvent(serveBackInfo);
            }
            else if (apiUrl == WithDrawGetInfo)
            {
                MEventControl.MWithDrawGetInfo.BroadCastEvent(serveBackInfo);
            }
            else if (apiUrl == WithDrawRequest)
            {
                MEventControl.MWithDrawRequest.BroadCastEvent(serveBackInfo);
            }
            else if (apiUrl == logout)
            {
                MEventControl.MLogout.BroadCastEvent(serveBackInfo);
            }
            else if (apiUrl == VideoFinish)
            {
                // teShuchuLi holds the mission id restored by HTTP_POST for this reply.
                if (teShuchuLi == "question_relive" || teShuchuLi == "question_tip")
                {
                    MEventControl.MVideoFinishTeShu.BroadCastEvent(serveBackInfo);
                }
                else
                {
                    MEventControl.MVideoFinish.BroadCastEvent(serveBackInfo);
                }

            }
            else if (apiUrl == ChatNews)
            {
                MEventControl.MChatNews.BroadCastEvent(serveBackInfo);
            }
            else if (apiUrl == ChatChat)
            {
                MEventControl.MChatChat.BroadCastEvent(serveBackInfo);
            }
            else if (apiUrl == Popup)
            {

            }
            else if (apiUrl == SaveData)
            {

            }

        }
    }
    #endregion
}
