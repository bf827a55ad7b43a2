/*
 * Runs a two-choice quiz screen: Awake creates the audio, network, player-data and UI singletons,
 * and Start subscribes this object's handlers to MEventControl channels, then sends the Save_Data,
 * Page and Info requests. Server replies come back to those handlers as JSON strings. Each handler
 * parses the string into RootObject and acts only on code 0; any other code shows data.msg as a
 * tip. A question's life runs through ShowTopic, which fills the texts and slides the buttons in,
 * then AorB_ButtonOnClick, which locks input and judges the tap against CurrentRightChoose, then
 * ToChangeAnswerFinish, which shows a reward popup or requests the next question. Update counts
 * the seconds spent on each question into EndTimes and opens an online-reward popup every 60
 * seconds.
 */
using DG.Tweening;
using EmbedSdk.Api;
using JackSParrot;
using JackSParrot.Messages;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Needs OneView, TwoView, ThreeView and BottomBtn assigned in the Inspector. BottomBtn must hold
/// at least three buttons, because ChangeMainShowView indexes it in step with MainView.
/// </summary>
public class MGameManager : MonoBehaviour
{
    //--------------------------答题主页面--------------------------
    [Header("答题主页面")]
    public Image OneView;
    [Tooltip("主页余额的文本,用作效果显示")]
    public GameObject Money_EffectText;
    /// <summary>
    /// ToChangeAnswerPageData writes the same formatted balance string here as it writes to
    /// Money_EffectText.
    /// </summary>
    public GameObject RedPacketGroupMoney_EffectText;
    [Tooltip("主页显示题目的文本")]
    public Text Topic_Text;
    [Tooltip("主页A按钮物体")]
    public GameObject Button_ABtn;
    [Tooltip("主页B按钮物体")]
    public GameObject Button_BBtn;
    /// <summary>
    /// NormalSprite is restored on both buttons for each new question. RightlSprite or WronglSprite
    /// marks the tapped button, and GraySprite marks the option that ToChooseAgain rules out.
    /// </summary>
    public Sprite NormalSprite;
    public Sprite RightlSprite;
    public Sprite WronglSprite;
    public Sprite GraySprite;
    Text Button_AText;
    Text Button_BText;
    /// <summary>
    /// InitMainView caches the resting positions. AandB_ButtonMoveEffect tweens the buttons back to
    /// them, so they must be read before the first slide-in moves the buttons off screen.
    /// </summary>
    Vector3 Button_AV3;
    Vector3 Button_BV3;
    [Tooltip("新玩家进来强制点击")]
    public GameObject rectGuidanceControllerImage;
    public RectGuidanceController rectGuidanceController;
    /// <summary>
    /// Holds OneView, TwoView and ThreeView at indexes 0, 1 and 2, matching the order of the
    /// BottomBtn tabs.
    /// </summary>
    List<GameObject> MainView = new List<GameObject>();
    int answerCount = 5;//首次5次
    /// <summary>
    /// Uses 1 for button A and 2 for button B. It stays -1 until a question arrives with a non-null
    /// optionals list.
    /// </summary>
    int CurrentRightChoose = -1;//当前题目的正确答案
    /// <summary>
    /// Goes false as soon as a tap is accepted. It turns true again only when the slide-in finishes
    /// or MShowAnswerRightEffetButtonCanTouch broadcasts true.
    /// </summary>
    bool CurrentCanChoose = true;//当前是否可以点击
    int CurrentWhichButton = -1;//表示点击的A还是B
    List<FloatCoinListItem> FloatCoinList = new List<FloatCoinListItem>();
    List<Optionals> OptionalsList = new List<Optionals>();
    public static int AorB_Face = 1;//是提现界面上的红包位置,1中间,2桌面
    public static bool Game_IS_TEST = true;//是否是测试
    [Tooltip("提现按钮的小手")]
    public GameObject Hand_AnimatorNode;
    [Tooltip("提现按钮的光")]
    public GameObject BtnLight_AnimatorNode;

    //玩家下载开始时间
    public long _UpTime = -1;
    //玩家打开游戏时间
    public long _LogOutTime = -1;
    //玩家下载时间和打开时间间隔
    public long _UpAndOutTimeInterval = -1;
    [Tooltip("在赚多少就可以提现多少")]
    public Text HintText;
    [Tooltip("当前题目数")]
    public Text CurrentTmText;
    [Tooltip("已答对题目数")]
    public Text CorrectCountTmText;
    [Tooltip("连对红包上方提示")]
    public Text ConsecutiveTipsText;
    [Tooltip("连对红包下方提示")]
    public Text ConsecutiveTipsDownText;
    [Tooltip("连对红包进度")]
    public Slider ConsecutiveRateSlider;
    [Tooltip("连对红包")]
    public GameObject ComboNode;
    /// <summary>
    /// Holds the combo shake tween so it can be killed before a new one starts or when the reward
    /// button is pressed too early.
    /// </summary>
    private Tween tComboNode;
    private Vector3 tCPos;

    [Tooltip("悬浮红包父节点")]
    public GameObject SuspendFatherNode;
    public GameObject SuspendNode;

    //--------------------------红包群主页面--------------------------
    [Header("红包群主页面")]
    public Image TwoView;

    //--------------------------我的主页面--------------------------
    [Header("我的主页面")]
    public Image ThreeView;

    //--------------------------底部菜单栏--------------------------
    [Header("底部菜单栏")]
    public Image BottomMenu;
    public List<Button> BottomBtn;
    //--------------------------爱豆通知--------------------------
    public GameObject aiteImg;
    /// <summary>
    /// Counts whole seconds spent on the current question. ShowTopic resets it and ReportEndPlay
    /// sends it. Because Update sets secondTimer to 0 instead of subtracting 1, any overshoot is
    /// lost: frame deltas of 0.6 and 0.5 add up to 1.1, which counts as one second, and the extra
    /// 0.1 is dropped.
    /// </summary>
    static public int EndTimes = 0;
    /// <summary>
    /// ShowTopic copies this from the server. Btn_LianDuiRedPacket lets the reward be claimed only
    /// when it is at least 1.
    /// </summary>
    float ConsecutiveRate = 0;//连对红包进度
    /// <summary>
    /// LianDuiVideoFinish reports and submits this id, so it is always the one from the most recent
    /// question.
    /// </summary>
    string ConsecutiveMissionId = "";//连对红包任务ID
    string ConsecutiveTips = "";//连对红包进度
    int CorrectCount = 0;
    /// <summary>
    /// 当前关卡
    /// </summary>
    private int CurrentLevel = 0;

    /// <summary>
    /// Builds up frame time until one full second has passed, for EndTimes.
    /// </summary>
    float secondTimer = 0;
    /// <summary>
    /// Counts taps made while input is locked; it goes back to 0 whenever a tap is accepted.
    /// </summary>
    int lockedTouchCount = 0;//请求次数
    /// <summary>
    /// Seconds left until the next online-reward popup is attempted.
    /// </summary>
    float intervalTime = 60;//间隔时间

    /// <summary>
    /// Runs before Start, so the singletons exist before Start subscribes to events and sends
    /// requests.
    /// </summary>
    void Awake()
    {
        // Handles one touch at a time, so a second finger cannot register a tap on the other
        // answer button at the same moment.
        Input.multiTouchEnabled = false;
        MAudioManager.GetInstance();//音效管理初始化
        MNetManager.GetInstance();//网络请求管理初始化
        MPlayerDataManager.GetInstance();//玩家数据
        MUIViewManager.GetInstance();//先扔这顺序不做改变
        // When a JSON number is read into a string field, LitJson uses this importer to convert
        // it, so a value of 300 becomes "300" instead of causing a type error.
        JsonMapper.RegisterImporter<int, string>((input) =>
        {
            return input.ToString();
        });
    }
    // Use this for initialization
    void Start()
    {
        // Must run before the subscriptions and requests, so that MainView and the cached button
        // references are filled before any handler uses them.
        InitMainView();
        MEventControl.MShowAnswerRightEffetButtonCanTouch.Subscribe(CanTouchNextButton);
        MEventControl.MToChooseAgain.Subscribe(ToChooseAgain);
        MEventControl.MShowAnswerView.Subscribe(ChangeMainShowView);
        MEventControl.MNewUserHint.Subscribe(NewUserHint);
        MEventControl.MPage.Subscribe(ToChangeAnswerPageData);
        MEventControl.MAnswerInfo.Subscribe(ToChangeAnswerMoudleInfo);
        MEventControl.MAnswerFinish.Subscribe(ToChangeAnswerFinish);

        MEventControl.MRequestNextQuestion.Subscribe(RequestAnswerQuestions);
        MEventControl.MRequestAnswerViewInfo.Subscribe(RequestAnswerPageInfo);
        MEventControl.Msubmit.Subscribe(UserRewardCallBack);
        MEventControl.MTiShiVideoFinsh.Subscribe(TiShiVideoFinish);
        MEventControl.MLianDuiVideoFinsh.Subscribe(LianDuiVideoFinish);
        MEventControl.MVideoFinishTeShu.Subscribe(VideoFinishCallBack);

        // These three requests are sent only after every handler is subscribed, so their replies
        // have a handler waiting.
        MNetManager.GetInstance().Save_Data();
        MNetManager.GetInstance().Page();
        MNetManager.GetInstance().Info();
    }
    private void Update()
    {
        // At 60 frames per second, this builds up about 1/60 per frame and increments EndTimes
        // roughly once every 60 frames.
        secondTimer += Time.deltaTime;
        if (secondTimer >= 1)
        {
            secondTimer = 0;
            EndTimes++;
        }
        intervalTime -= Time.deltaTime;
        // The countdown resets before the check, so a skipped popup is tried again only after
        // another full 60 seconds.
        if (intervalTime <= 0)
        {
            intervalTime = 60;
            if (MUIViewManager.GetInstance().Get_CurrentShowUI() != null)
            {
                // Skips the popup while the online-reward view is already the current UI, so the
                // same view is not opened twice.
                if (MUIViewManager.GetInstance().Get_CurrentShowUI().name == UIViewName.ToReceiveRedPacket_ZaiXian)
                {
                    //当前界面是在线任务任务，不显示
                    return;
                }
            }
            // Passes the online mission id as both mission ids, with empty bonus fields, in the
            // same way ToChangeAnswerMoudleInfo opens this popup.
            MUIViewManager.GetInstance().Show_UIView(UIViewName.ToReceiveRedPacket_ZaiXian, UI_Enum.POP, UI_Effect_Enum.NORMAL).GetComponent<PopAnswerRightRedPacket>().OnSetRedPacketView("video_differ_reward_online_ecpm", "video_differ_reward_online_ecpm", "", "", "", ReadPacketType.OnLineT);
        }
    }

    private void InitMainView()
    {
        MainView.Add(OneView.gameObject);
        MainView.Add(TwoView.gameObject);
        MainView.Add(ThreeView.gameObject);
        // Passing -999 skips the "already active" check and selects index 0. The tab scale, the
        // MEndPosChange broadcast and the interstitial call therefore all run at startup, even if
        // OneView begins active.
        ChangeMainShowView(-999);
        Button_AText = Button_ABtn.GetComponentInChildren<Text>();
        Button_BText = Button_BBtn.GetComponentInChildren<Text>();
        Button_AV3 = Button_ABtn.transform.localPosition;
        Button_BV3 = Button_BBtn.transform.localPosition;
        tCPos = ComboNode.transform.localPosition;
        // The guidance mask, the withdraw hand and light and the idol notice start hidden; later
        // server replies and answer counts turn them on.
        rectGuidanceControllerImage.SetActive(false);
        Hand_AnimatorNode.SetActive(false);
        BtnLight_AnimatorNode.SetActive(false);
        aiteImg.SetActive(false);
    }



    /// <summary>
    /// idx selects the page: 0 is answer, 1 is red packet, 2 is mine. Any other value except -999
    /// throws when MainView is indexed. The click sound plays before the early return, so tapping
    /// the tab that is already open still plays it.
    /// </summary>
    public void ChangeMainShowView(int idx)
    {
        MAudioManager.GetInstance().PlaySound(1);
        if (idx == -999)
        {
            idx = 0;
        }
        else if (MainView[idx].activeSelf == true)
        {
            return;
        }
        for (int i = 0; i < MainView.Count; ++i)
        {
            if (idx == i)
            {
                MainView[i].SetActive(true);
                // The selected tab is scaled to 1.2 and every other tab goes back to 1, so exactly
                // one tab looks enlarged.
                BottomBtn[i].gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
            }
            else
            {
                MainView[i].SetActive(false);
                BottomBtn[i].gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }
        if (idx == 0)
        {
            //切换到答题页面
            MEventControl.MEndPosChange.BroadCastEvent(Money_EffectText);
            // Only index 0 broadcasts the balance text and asks MADManager to show an
            // interstitial. Index 2 only switches the pages.
            MADManager._instance.OnShowChaPin();
        }
        if (idx == 1)
        {
            //切换到红包抽现页面
            MUIViewManager.GetInstance().Show_UIViewTest(UIViewName.RedPacketFullView, UI_Enum.FULLSCREEN, UI_Effect_Enum.NORMAL);
            // Opening the red packet page with the notice visible hides it and sets answerCount to
            // 999, so the notice does not come back for the next 1000 answers.
            if (answerCount < 0 && aiteIsShow == true)
            {
                aiteImg.SetActive(false);
                answerCount = 999;//超出的次数全部跳过
            }
        }
    }

    /// <summary>
    /// Acts only for new users. It shows the hand on button A, plays its animation and points the
    /// guidance mask at button A, since new-user taps always count as correct.
    /// </summary>
    public void NewUserHint()
    {
        if (MPlayerDataManager.GetInstance().IsNewUser)
        {
            Button_ABtn.transform.Find("hand").gameObject.SetActive(true);
            Button_ABtn.GetComponentInChildren<Animation>().Play();
            // Uses the same Subscribe(...).Release() call on this channel that OnDestroy uses,
            // once the hint has been set up.
            MEventControl.MNewUserHint.Subscribe(NewUserHint).Release();
            rectGuidanceControllerImage.SetActive(true);
            var target = Button_ABtn.GetComponent<RectTransform>();
            rectGuidanceController.SetTarget(target);
        }
    }

    private void OnDestroy()
    {
        // Pairs each subscription made in Start with a Release call on the same handler.
        MEventControl.MShowAnswerRightEffetButtonCanTouch.Subscribe(CanTouchNextButton).Release();
        MEventControl.MToChooseAgain.Subscribe(ToChooseAgain).Release();
        MEventControl.MShowAnswerView.Subscribe(ChangeMainShowView).Release();
        MEventControl.MNewUserHint.Subscribe(NewUserHint).Release();
        MEventControl.MPage.Subscribe(ToChangeAnswerPageData).Release();
        MEventControl.MAnswerInfo.Subscribe(ToChangeAnswerMoudleInfo).Release();
        MEventControl.MAnswerFinish.Subscribe(ToChangeAnswerFinish).Release();
        MEventControl.MRequestNextQuestion.Subscribe(RequestAnswerQuestions).Release();
        MEventControl.MRequestAnswerViewInfo.Subscribe(RequestAnswerPageInfo).Release();
        MEventControl.Msubmit.Subscribe(UserRewardCallBack).Release();
        MEventControl.MTiShiVideoFinsh.Subscribe(TiShiVideoFinish).Release();
        MEventControl.MLianDuiVideoFinsh.Subscribe(LianDuiVideoFinish).Release();
        MEventControl.MVideoFinishTeShu.Subscribe(VideoFinishCallBack).Release();
    }

    /// <summary>
    /// Replays the button slide-in without loading a question. This also resets the sprites and
    /// reopens input once the tween ends.
    /// </summary>
    public void Teee()
    {

        AandB_ButtonMoveEffect();
    }
    /// <summary>
    /// Creates one floating red packet per list item, named "sp" plus its index. Indexes that
    /// already have a child are skipped, and creation stops once the child count reaches the list
    /// size. For example, a list of three with only sp0 present creates sp1 and sp2. Existing
    /// children are not refreshed with new item data, and extra children are never removed.
    /// </summary>
    void XuanFuHongBaoSet(List<FloatCoinListItem> FCList)
    {
        for (int i = 0; i < FCList.Count; ++i)
        {
            if (SuspendFatherNode.transform.Find("sp" + i) == null && SuspendFatherNode.transform.childCount < FCList.Count)
            {
                GameObject go = Instantiate(SuspendNode, SuspendFatherNode.transform);
                go.name = "sp" + i;
                go.GetComponent<SuspendRedPacket>().OnSetSuspend(FCList[i], SetSuspendPos(i));
            }
        }
    }
    /// <summary>
    /// The first three packets get fixed local positions. From the fourth on, x and y are each
    /// drawn from -200 to 200, so those packets can overlap.
    /// </summary>
    Vector3 SetSuspendPos(int index)
    {
        Vector3 v3 = new Vector3();

        if (index == 0)
        {
            v3 = new Vector3(-200, 150, 0);
        }
        else if (index == 1)
        {
            v3 = new Vector3(-50, 0, 0);
        }
        else if (index == 2)
        {
            v3 = new Vector3(120, 100, 0);
        }
        else
        {

            v3 = new Vector3(Random.Range(-200f, 200f), Random.Range(-200f, 200f), 0);
        }
        return v3;
    }
    /// <summary>
    /// Handles Msubmit replies and ignores null or empty strings. New users get the NewUserReward
    /// popup filled with current_coin; everyone else has the current popup hidden first and then
    /// sees UserRewardPage.
    /// </summary>
    void UserRewardCallBack(string obj)
    {
        if (obj == null || obj == string.Empty)
        {
            return;
        }
        RootObject data = JsonMapper.ToObject<RootObject>(obj);
        switch (data.code)
        {
            case 0:
                if (MPlayerDataManager.GetInstance().IsNewUser)
                {
                    MUIViewManager.GetInstance().Show_UIView(UIViewName.NewUserReward, UI_Enum.POP, UI_Effect_Enum.NORMAL);
                    // Reads the popup back from the UI manager. It is filled only if a current UI
                    // exists.
                    GameObject go = MUIViewManager.GetInstance().Get_CurrentShowUI();
                    if (go != null)
                    {
                        go.GetComponent<PopNewUserReward>().OnSetReward(data.data.current_coin);
                    }
                    go = null;
                }
                else
                {
                    MUIViewManager.GetInstance().Hide_Current_UIView(UI_Enum.POP, UI_Effect_Enum.NORMAL);
                    MUIViewManager.GetInstance().Show_UIView(UIViewName.UserRewardPage, UI_Enum.POP, UI_Effect_Enum.NORMAL).GetComponent<PopUserReward>().OnSetUserRewardPage(data.data);

                }

                break;
            default:
                GTips._instance.ShowInfo(data.msg);
                break;
        }
    }
    /// <summary>
    /// Handles MPage replies: it places the floating packets, stores the new-user flag and coin
    /// count, and updates the balance, hint and withdraw cues.
    /// </summary>
    void ToChangeAnswerPageData(string obj)
    {
        if (obj == null || obj == string.Empty)
        {
            return;
        }
        RootObject data = JsonMapper.ToObject<RootObject>(obj);
        switch (data.code)
        {
            case 0:
                FloatCoinList = data.data.floatCoinList;
                XuanFuHongBaoSet(FloatCoinList);

                // IsNewUser is stored before the check below, so the NewUserHint popup follows the
                // server's latest value.
                MPlayerDataManager.GetInstance().IsNewUser = data.data.isNew;
                MPlayerDataManager.GetInstance().UserGoldNumber = data.data.coin;

                // Coins become yuan at 10000 to 1 with two decimals: 12345 coins gives 1.2345,
                // shown as 1.23元.
                Money_EffectText.GetComponent<Text>().text = (data.data.coin * 0.0001f).ToString("f2") + "元";
                MEventControl.MUpdateMoney.BroadCastEvent(Money_EffectText.GetComponent<Text>().text);
                RedPacketGroupMoney_EffectText.GetComponent<Text>().text = (data.data.coin * 0.0001f).ToString("f2") + "元";
                HintText.text = data.data.tips;
                if (MPlayerDataManager.GetInstance().IsNewUser)
                {
                    MUIViewManager.GetInstance().Show_UIView(UIViewName.NewUserHint, UI_Enum.POP, UI_Effect_Enum.NORMAL);
                }
                // The hand and light on the withdraw button follow canWithdraw on every page
                // reply. Btn_ShowTx hides them until the next reply says withdrawal is possible.
                if (data.data.canWithdraw == true)
                {
                    Hand_AnimatorNode.SetActive(true);
                    BtnLight_AnimatorNode.SetActive(true);
                }
                else
                {
                    Hand_AnimatorNode.SetActive(false);
                    BtnLight_AnimatorNode.SetActive(false);
                }

                break;
            default:
                GTips._instance.ShowInfo(data.msg);
                break;
        }
    }
    /// <summary>
    /// Handles MAnswerInfo replies. A pending reward opens the windfall or online popup, chosen by
    /// missionId; other mission ids open nothing.
    /// </summary>
    void ToChangeAnswerMoudleInfo(string obj)
    {

        if (obj == null || obj == string.Empty)
        {
            return;
        }
        RootObject data = JsonMapper.ToObject<RootObject>(obj);
        switch (data.code)
        {
            case 0:
                MPlayerDataManager.GetInstance().hasReward = data.data.hasReward;
                if (data.data.hasReward == true)
                {
                    if (data.data.missionId == "video_differ_reward_windfall_ecpm")
                    {//天降红包
                        MUIViewManager.GetInstance().Show_UIView(UIViewName.ToReceiveRedPacket_TianJiang, UI_Enum.POP, UI_Effect_Enum.NORMAL).GetComponent<PopAnswerRightRedPacket>().OnSetRedPacketView(data.data.missionId, data.data.missionId, "", "", "", ReadPacketType.WindFallT);

                    }
                    else if (data.data.missionId == "video_differ_reward_online_ecpm")
                    {//在线任务
                        MUIViewManager.GetInstance().Show_UIView(UIViewName.ToReceiveRedPacket_ZaiXian, UI_Enum.POP, UI_Effect_Enum.NORMAL).GetComponent<PopAnswerRightRedPacket>().OnSetRedPacketView(data.data.missionId, data.data.missionId, "", "", "", ReadPacketType.OnLineT);

                    }
                }
                // Runs for every code 0 reply, so the new question loads behind any reward popup
                // opened above.
                ShowTopic(data.data);
                break;
            default:
                GTips._instance.ShowInfo(data.msg);
                break;
        }
    }
    /// <summary>
    /// Handles MAnswerFinish replies and decides what follows a correct answer.
    /// </summary>
    void ToChangeAnswerFinish(string obj)
    {
        if (obj == null || obj == string.Empty)
        {
            return;
        }
        RootObject data = JsonMapper.ToObject<RootObject>(obj);
        switch (data.code)
        {
            case 0:
                if (data.data.hasReward == true)
                {
                    // For new users this sends the xinren reward submit with the bonus and does
                    // not request the next question here.
                    if (MPlayerDataManager.GetInstance().IsNewUser == true)
                    {
                        //发送新人奖励接口
                        MNetManager.GetInstance().Submit(SendAdName.xinren, data.data.missionId, data.data.bonus, "", "0");
                    }
                    else
                    {
                        //答题红包，视频播放完成之后发放红包
                        if (data.data.missionId == null || data.data.missionId == string.Empty ||
                            data.data.videoMissionId == null || data.data.videoMissionId == string.Empty)
                        {
                            // When either mission id is missing, no video reward can be offered,
                            // so the next question is requested at once.
                            RequestAnswerQuestions();
                        }
                        else
                        {
                            // Passes the reward mission id, the video mission id and the bonus to
                            // the answer-right popup.
                            MUIViewManager.GetInstance().Show_UIView(UIViewName.ToReceiveRedPacket, UI_Enum.POP, UI_Effect_Enum.NORMAL).GetComponent<PopAnswerRightRedPacket>().OnSetRedPacketView(data.data.missionId, data.data.videoMissionId, data.data.bonus, "", "", ReadPacketType.AnswerRightT);
                            
                        }
                    }
                }
                else if (data.data.hasReward == false)
                {
                    RequestAnswerQuestions();
                }
                break;
            default:
                GTips._instance.ShowInfo(data.msg);
                break;
        }
    }
    /// <summary>
    /// Subscribed to MRequestAnswerViewInfo, so other views can refresh the page data through the
    /// event.
    /// </summary>
    public void RequestAnswerPageInfo()
    {
        MNetManager.GetInstance().Page();
    }
    /// <summary>
    /// Subscribed to MRequestNextQuestion; this handler also calls it directly when no reward popup
    /// is needed.
    /// </summary>
    public void RequestAnswerQuestions()
    {
        MNetManager.GetInstance().Info();
    }

    /// <summary>
    /// Fills the quiz view from a question reply. It sets both GateLv and EndLv to the current
    /// level and clears the hint/revive flag.
    /// </summary>
    public void ShowTopic(Data mD)
    {
        MPlayerDataManager.GetInstance().GateLv = mD.currentLevel;
        MPlayerDataManager.GetInstance().TishiOrFuHuoTouch = false;
        Topic_Text.text = mD.topic;
        OptionalsList = mD.optionals;
        // Needs at least two optionals when the list is not null. If the list is null, the buttons
        // keep the previous texts and CurrentRightChoose keeps its old value.
        if (OptionalsList != null)
        {
            Button_AText.text = OptionalsList[0].optional;
            Button_BText.text = OptionalsList[1].optional;
            // The answer is compared only with the first option's part: if the answer is "B" and
            // the parts are "A" and "B", the result is 2. Any answer that does not match the first
            // part counts as button B.
            CurrentRightChoose = (mD.answer == OptionalsList[0].part) ? 1 : 2;
        }
        MPlayerDataManager.GetInstance().EndLv = mD.currentLevel;
        MAudioManager.GetInstance().PlayNetMp3Music(mD.voice);
        CurrentTmText.text = "第" + mD.currentLevel + "题";
        CorrectCountTmText.text = "答对数:" + mD.correctCount.ToString();
        // Pulses the combo tip text to 1.5x over 0.2 s, then back to 1x over 0.1 s.
        ConsecutiveTipsText.transform.DOScale(1.5f, 0.2f).OnComplete(()=> {
            ConsecutiveTipsText.transform.DOScale(1f, 0.1f);
        });
        ConsecutiveTipsText.text = mD.consecutiveTips;
        ConsecutiveTipsDownText.text = mD.tips;
        ConsecutiveRateSlider.value = mD.consecutiveRate;
        ConsecutiveRate = mD.consecutiveRate;
        ConsecutiveMissionId = mD.consecutiveMissionId;

        // A full combo starts the shake, killing any earlier tween first. The node moves between
        // (235,-165) and (219,-149), yoyoing 12 times at 0.12 s each, about 1.44 s in all.
        // onComplete then asks the tween to restart with a 2 s delay.
        if (mD.consecutiveRate >= 1f)
        {
            if (tComboNode != null)
            {
                tComboNode.Kill(false);
            }
            tComboNode = ComboNode.transform.DOLocalMove(new Vector3(219, -149, 0), 0.12f, false).SetLoops(12, LoopType.Yoyo).SetEase(Ease.InOutQuad)
                .ChangeStartValue(new Vector3(235, -165, 0));
            tComboNode.onComplete = () => {
                tComboNode.Restart(true, 2);
            };
            ComboNode.transform.Find("SText").gameObject.SetActive(true);
        }
        else
        {
            if (tComboNode != null)
            {
                tComboNode.Kill(false);
            }
            // A combo that is not full sends the node to (227,-157), the midpoint of the two shake
            // ends, and hides SText.
            ComboNode.transform.DOLocalMove(new Vector3(227, -157, 0), 0.1f, false);
            ComboNode.transform.Find("SText").gameObject.SetActive(false);
        }

        // Resets the sprites and slides the buttons in. Input opens again only when that tween
        // finishes.
        AandB_ButtonMoveEffect();
        // Starts the per-question second count from zero before the start report.
        EndTimes = 0;
        Embed.Instance.ReportStartPlay(mD.currentLevel + "");
    }
    IEnumerator ott()
    {
        yield return new WaitForSeconds(3.7f);
        tComboNode.Kill(false);
        yield return new WaitForSeconds(1.7f);
        transform.DORotate(new Vector3(0, 0, 0), 0.2f, RotateMode.Fast);

    }
    /// <summary>
    /// When isReset is true, both buttons go back to NormalSprite and whichBtn is ignored.
    /// Otherwise 1 means button A and any other value means button B.
    /// </summary>
    public void ChangeButtonImg(int whichBtn, bool isTrue, bool isReset = false)
    {
        if (isReset)
        {
            Button_ABtn.GetComponent<Image>().sprite = NormalSprite;
            Button_BBtn.GetComponent<Image>().sprite = NormalSprite;
        }
        else
        {
            if (whichBtn == 1)
            {
                if (isTrue)
                {
                    Button_ABtn.GetComponent<Image>().sprite = RightlSprite;
                }
                else
                {
                    Button_ABtn.GetComponent<Image>().sprite = WronglSprite;
                }
            }
            else
            {
                if (isTrue)
                {
                    Button_BBtn.GetComponent<Image>().sprite = RightlSprite;
                }
                else
                {
                    Button_BBtn.GetComponent<Image>().sprite = WronglSprite;
                }
            }
        }

    }
    /// <summary>
    /// Also subscribed to MShowAnswerRightEffetButtonCanTouch, so other views can lock or unlock
    /// answering.
    /// </summary>
    public void CanTouchNextButton(bool canTouch)
    {
        CurrentCanChoose = canTouch;
    }
    public void AorB_ButtonOnClick(int whichBtn)
    {
        CurrentWhichButton = whichBtn;
        // This check runs before the lock check. Six taps while locked push the count to 6, and
        // the seventh tap resets it and requests Info again. Because input is still locked, that
        // same tap then counts as 1.
        if (lockedTouchCount > 5)
        {
            lockedTouchCount = 0;
            MNetManager.GetInstance().Info();
        }
        if (CurrentCanChoose)
        {
            answerCount--;//答题次数减减<0则显示爱豆通知
            // The idol notice appears once, after answerCount drops below zero. With the first
            // value of 5, that is the sixth counted answer. aiteIsShow keeps it from being shown
            // again.
            if (answerCount < 0 && aiteIsShow == false)
            {
                aiteImg.SetActive(true);//显示爱豆通知
                aiteIsShow = true;
            }
            lockedTouchCount = 0;
            // Locks input before judging the tap, so a second tap during the feedback only adds to
            // lockedTouchCount.
            CanTouchNextButton(false);
            // New users always succeed, whichever button they tap. Button A is always marked
            // right, and the guidance hand and mask are hidden.
            if (MPlayerDataManager.GetInstance().IsNewUser == true)
            {
                Button_ABtn.transform.Find("hand").gameObject.SetActive(false);
                rectGuidanceControllerImage.SetActive(false);
                MNetManager.GetInstance().Finish("1");
                ChangeButtonImg(1, true, false);
                MAudioManager.GetInstance().PlaySound(2);
                Embed.Instance.ReportEndPlay(MPlayerDataManager.GetInstance().EndLv, "success", EndTimes);
            }
            else
            {
                if (whichBtn == 1)
                {
                    if (CurrentRightChoose == whichBtn)
                    {
                        MPlayerDataManager.GetInstance().TishiOrFuHuoTouch = false;
                        Embed.Instance.ReportEndPlay(MPlayerDataManager.GetInstance().EndLv, "success", EndTimes);
                        MNetManager.GetInstance().Finish("1");
                        ChangeButtonImg(1, true, false);
                        MAudioManager.GetInstance().PlaySound(2);
                    }
                    else
                    {
                        // A wrong tap only marks the button and opens WrongAnswer. No Finish is
                        // sent, and input stays locked until something unlocks it.
                        ChangeButtonImg(1, false, false);
                        MUIViewManager.GetInstance().Show_UIView(UIViewName.WrongAnswer, UI_Enum.POP, UI_Effect_Enum.NORMAL);
                    }

                }
                else
                {
                    if (CurrentRightChoose == whichBtn)
                    {
                        MPlayerDataManager.GetInstance().TishiOrFuHuoTouch = false;
                        Embed.Instance.ReportEndPlay(MPlayerDataManager.GetInstance().EndLv, "success", EndTimes);
                        MNetManager.GetInstance().Finish("1");
                        ChangeButtonImg(2, true, false);
                        MAudioManager.GetInstance().PlaySound(2);
                    }
                    else
                    {
                        ChangeButtonImg(2, false, false);
                        MUIViewManager.GetInstance().Show_UIView(UIViewName.WrongAnswer, UI_Enum.POP, UI_Effect_Enum.NORMAL);
                    }
                }
            }
        }
        else
        {
            lockedTouchCount++;
        }
    }

    /// <summary>
    /// Re-enables both buttons and restores NormalSprite, then places both buttons at x =
    /// Screen.width, keeping their y. From there they tween back to their cached positions.
    /// </summary>
    public void AandB_ButtonMoveEffect()
    {
        Button_ABtn.GetComponent<Button>().interactable = true;
        Button_BBtn.GetComponent<Button>().interactable = true;
        ChangeButtonImg(-1, true, true);
        Button_ABtn.transform.localPosition = new Vector3(Screen.width, Button_ABtn.transform.localPosition.y, 0);
        Button_BBtn.transform.localPosition = new Vector3(Screen.width, Button_BBtn.transform.localPosition.y, 0);
        Button_ABtn.transform.DOLocalMove(Button_AV3, 0.3f);
        // Button B's 0.4 s tween is the longer one, so input unlocks only after both buttons have
        // arrived. Until then, taps go to lockedTouchCount.
        Button_BBtn.transform.DOLocalMove(Button_BV3, 0.4f).OnComplete(() =>
        {
            CanTouchNextButton(true);
        });
    }

    /// <summary>
    /// Leaves only the correct button clickable and grays out the other. For example, when
    /// CurrentRightChoose is 2, button A is disabled and gray and button B stays enabled. Any value
    /// other than 1 treats B as correct.
    /// </summary>
    public void ToChooseAgain()
    {

        bool aTrue = CurrentRightChoose == 1;
        Button_ABtn.GetComponent<Button>().interactable = aTrue;
        Button_BBtn.GetComponent<Button>().interactable = !aTrue;
        if (Button_ABtn.GetComponent<Button>().interactable == true)
        {
            Button_BBtn.GetComponent<Image>().sprite = GraySprite;
        }
        else
        {
            Button_ABtn.GetComponent<Image>().sprite = GraySprite;
        }
        MPlayerDataManager.GetInstance().TishiOrFuHuoTouch = true;
    }

    /// <summary>
    /// 点击 进入提现界面
    /// </summary>
    public void Btn_ShowTx()
    {
        // The withdraw cues stay hidden until a later page reply reports canWithdraw as true.
        Hand_AnimatorNode.SetActive(false);
        BtnLight_AnimatorNode.SetActive(false);
        MUIViewManager.GetInstance().Show_UIView(UIViewName.WithDraw, UI_Enum.POP, UI_Effect_Enum.NORMAL);
    }

    /// <summary>
    /// Reports the hint ad scene and records TiShi as the requester before asking for the ad.
    /// TiShiVideoFinish handles MTiShiVideoFinsh.
    /// </summary>
    public void Btn_ShowHint()
    {
        Embed.Instance.ReportAdSceneShow("HINT_AD_SCENE_ID");
        Embed.Instance.ReportAdRewardClick("HINT_AD_SCENE_ID");
        MPlayerDataManager.GetInstance().WhoSendRequestToGetReward = SendAdName.TiShi;
        MPlayerDataManager.GetInstance().TishiOrFuHuoTouch = true;
        MADManager._instance.OnShowJiAD(SendAdName.TiShi);
    }
    void TiShiVideoFinish()
    {
        // Reports the question_tip video as finished, then narrows the choice to the correct
        // answer.
        MNetManager.GetInstance().Video_Finish("question_tip", "", "", "", "", "0", 1);
        ToChooseAgain();
    }
    void LianDuiVideoFinish()
    {
        // Reports the combo video, then submits the combo reward under the same mission id.
        MNetManager.GetInstance().Video_Finish(ConsecutiveMissionId, "", "", "", "", "0", 1);
        MNetManager.GetInstance().Submit(SendAdName.LianDui, ConsecutiveMissionId, "", "", "0");
    }
    public void Btn_LianDuiRedPacket()
    {
        // Claims are allowed only at a full combo rate. Otherwise the player gets a tip and the
        // shake tween is killed.
        if (ConsecutiveRate >= 1f)
        {
            Embed.Instance.ReportAdSceneShow("COMBO_AD_SCENE_ID");
            Embed.Instance.ReportAdRewardClick("COMBO_AD_SCENE_ID");
            MPlayerDataManager.GetInstance().WhoSendRequestToGetReward = SendAdName.LianDui;
            MADManager._instance.OnShowJiAD(SendAdName.LianDui);
        }
        else
        {
            GTips._instance.ShowInfo("还未满足条件,快快去答题哦");
            if (tComboNode != null)
            {
                tComboNode.Kill(false);
            }
        }
    }

    /// <summary>
    /// Set true the first time the idol notice appears and never set back to false, so the notice
    /// shows at most once for the life of this object.
    /// </summary>
    private bool aiteIsShow = false;
    /// <summary>
    /// Handles MVideoFinishTeShu replies and shows data.data.tips when present.
    /// </summary>
    void VideoFinishCallBack(string obj)
    {
        if (obj == null || obj == string.Empty)
        {
            return;
        }
        RootObject data = JsonMapper.ToObject<RootObject>(obj);
        switch (data.code)
        {
            case 0:
                if (data.data.tips != null && data.data.tips != string.Empty)
                {
                    GTips._instance.ShowInfo(data.data.tips);
                }
                // Opens the windfall or online popup only when no UI is currently showing, so it
                // never stacks on an open popup.
                if (MUIViewManager.GetInstance().Get_CurrentShowUI() == null)
                {
                    if (data.data.missionId == "video_differ_reward_windfall_ecpm")
                    {//天降红包
                        MUIViewManager.GetInstance().Show_UIView(UIViewName.ToReceiveRedPacket_TianJiang, UI_Enum.POP, UI_Effect_Enum.NORMAL).GetComponent<PopAnswerRightRedPacket>().OnSetRedPacketView(data.data.missionId, data.data.missionId, "", "", "", ReadPacketType.WindFallT);
                    }
                    else if (data.data.missionId == "video_differ_reward_online_ecpm")
                    {//在线任务
                        MUIViewManager.GetInstance().Show_UIView(UIViewName.ToReceiveRedPacket_ZaiXian, UI_Enum.POP, UI_Effect_Enum.NORMAL).GetComponent<PopAnswerRightRedPacket>().OnSetRedPacketView(data.data.missionId, data.data.missionId, "", "", "", ReadPacketType.OnLineT);
                    }
                }
                break;
            default:
                GTips._instance.ShowInfo(data.msg);
                break;
        }
    }
}
