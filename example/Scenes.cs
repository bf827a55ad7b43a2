// The engine's part of the game: builds the "Loading" and "Main" scenes and the assets, as the scene files and Resources would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Must run before EngineHost.LoadScene, since scenes are loaded by the names registered here.
    /// Only Sound_1, Sound_2 and Sound_5 exist, so MAudioManager.PlaySound(3) finds no clip and
    /// plays nothing.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("Loading", BuildLoading);
        EngineHost.RegisterScene("Main", BuildMain);
        foreach (int n in new[] { 1, 2, 5 })
        {
            EngineHost.RegisterAsset("Audio/Sound_" + n, new AudioClip { name = "Sound_" + n });
        }
        // Each popup becomes a prefab at UIView_Perfabs/ plus its view name; the three red packet
        // kinds share one script and differ only in title.
        ViewPrefab(UIViewName.ToReceiveRedPacket, "答题红包", typeof(PopAnswerRightRedPacket));
        ViewPrefab(UIViewName.ToReceiveRedPacket_TianJiang, "天降红包", typeof(PopAnswerRightRedPacket));
        ViewPrefab(UIViewName.ToReceiveRedPacket_ZaiXian, "在线任务红包", typeof(PopAnswerRightRedPacket));
        ViewPrefab(UIViewName.NewUserReward, "新人奖励", typeof(PopNewUserReward));
        ViewPrefab(UIViewName.UserRewardPage, "连对红包奖励", typeof(PopUserReward));
        ViewPrefab(UIViewName.NewUserHint, "答对题目领红包,点击正确答案", typeof(PopNewUserHint));
        ViewPrefab(UIViewName.WrongAnswer, "答错了", typeof(PopCommon));
        ViewPrefab(UIViewName.WithDraw, "提现", typeof(PopCommon));
        ViewPrefab(UIViewName.ZhuXiao, "注销账号", typeof(PopCommon));
        ViewPrefab(UIViewName.RedPacketFullView, "红包群", typeof(PopCommon));
        // The barrage prefab: a 200 by 60 image with an empty Text child for the message.
        EngineHost.BuildPrefab("UIView_Perfabs/BarragePer", () =>
        {
            GameObject go = UI("BarragePer", null, 0, 0, 200, 60);
            go.AddComponent<Image>().sprite = Blank("barrage_bg");
            Label("Text", go.transform, 0, 0, "");
            return go;
        });
    }

    /// <summary>
    /// Every UI object gets a RectTransform of size w by h. SetParent with worldPositionStays
    /// false, followed by setting localPosition, makes x, y relative to the parent; with a null
    /// parent the object is a scene root.
    /// </summary>
    static GameObject UI(string name, Transform parent, float x, float y, float w, float h)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rt = (RectTransform)go.transform;
        rt.sizeDelta = new Vector2(w, h);
        if (parent != null)
        {
            rt.SetParent(parent, false);
        }
        rt.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Labels are always 400 by 60, centred at x, y inside the parent.
    /// </summary>
    static Text Label(string name, Transform parent, float x, float y, string text)
    {
        Text t = UI(name, parent, x, y, 400, 60).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A button whose click calls target.method(arg), as a wired OnClick in the inspector.</summary>
    static Button Btn(string name, Transform parent, float x, float y, string text, UnityEngine.Object target, string method, object arg = null)
    {
        GameObject go = UI(name, parent, x, y, 200, 100);
        go.AddComponent<Image>().sprite = Blank("btn_bg");
        Button b = go.AddComponent<Button>();
        // The listener form is chosen by whether arg is null, not by its value: a boxed 0, as Tab0
        // passes, is non-null and still takes the argument form, so ChangeMainShowView receives 0.
        // A null target adds no listener.
        if (target != null && arg == null) b.onClick.AddPersistentListener(target, method);
        if (target != null && arg != null) b.onClick.AddPersistentListener(target, method, arg);
        // A null text leaves the button with no Text child, as for Combo and the two switches.
        if (text != null) Label("Text", go.transform, 0, 0, text);
        return b;
    }

    static Sprite Blank(string name)
    {
        // Each call makes a fresh 4 by 4 texture pivoted at its centre; only the name differs
        // between sprites.
        Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    static Transform Canvas()
    {
        // Each scene gets its own camera along with the canvas; the canvas root is placed at the
        // screen centre with the screen's size, and overlay mode draws it over the camera view.
        new GameObject("Main Camera").AddComponent<Camera>();
        GameObject go = UI("Canvas", null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
        go.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        return go.transform;
    }

    static void Tips(Transform canvas)
    {
        // GTips is a zero-size holder; the tip panel starts hidden and is handed to GTips through
        // MaingTip.
        GameObject go = UI("GTips", canvas, 0, 0, 0, 0);
        GameObject tip = UI("Tip", go.transform, 0, 0, 600, 80);
        tip.AddComponent<Image>().sprite = Blank("tip_bg");
        Label("Text", tip.transform, 0, 0, "");
        tip.SetActive(false);
        go.AddComponent<GTips>().MaingTip = tip;
    }

    static void ViewPrefab(string name, string title, Type script)
    {
        EngineHost.BuildPrefab("UIView_Perfabs/" + name, () =>
        {
            // Every popup is screen-sized, with a Title label at y 300 and an empty Reward label
            // at y 100.
            GameObject go = UI(name, null, 0, 0, Screen.width, Screen.height);
            go.AddComponent<Image>().sprite = Blank("pop_bg");
            Label("Title", go.transform, 0, 300, title);
            Text reward = Label("Reward", go.transform, 0, 100, "");
            // AddComponent(Type) returns a plain Component, so the is-checks decide which field
            // gets the Reward label; PopCommon views leave it unassigned.
            Component s = go.AddComponent(script);
            if (s is PopAnswerRightRedPacket) ((PopAnswerRightRedPacket)s).BonusText = reward;
            // Only red packet popups get a Get button, wired to Btn_Get; every popup gets Close,
            // wired to Btn_Close. These are the two names Program's close and get commands look
            // for.
            if (s is PopAnswerRightRedPacket) Btn("Get", go.transform, 0, -150, "领取", s, "Btn_Get");
            if (s is PopNewUserReward) ((PopNewUserReward)s).RewardText = reward;
            if (s is PopUserReward) ((PopUserReward)s).RewardText = reward;
            Btn("Close", go.transform, 0, -300, "关闭", s, "Btn_Close");
            return go;
        });
    }

    static void BuildLoading()
    {
        // The LoadingGame script sits on its own root object outside the canvas and receives the
        // button and toggle clicks. Object names give the paths Program taps, such as
        // Canvas/VxBtnNode and Canvas/Toggle.
        Transform canvas = Canvas();
        UI("Background", canvas, 0, 0, Screen.width, Screen.height).AddComponent<Image>().sprite = Blank("loading_bg");
        GameObject slider = UI("LoadingSlider", canvas, 0, -600, 800, 40);
        slider.AddComponent<Slider>();
        LoadingGame loading = new GameObject("LoadingGame").AddComponent<LoadingGame>();
        Button vx = Btn("VxBtnNode", canvas, 0, -500, "微信登录", loading, "SendVXBind");
        Button yk = Btn("YkBtnNode", canvas, 0, -650, "游客登录", loading, "BtnGo");
        GameObject toggleGo = UI("Toggle", canvas, -300, -800, 60, 60);
        Toggle toggle = toggleGo.AddComponent<Toggle>();
        // A change to the toggle's value calls ChangeToogle by name on the loading script.
        toggle.onValueChanged.AddPersistentListener(loading, "ChangeToogle");
        Label("Label", toggleGo.transform, 300, 0, "我已阅读并同意用户协议和隐私政策");
        loading.VxBtnNode = vx.gameObject;
        loading.YkBtnNode = yk.gameObject;
        loading.LoadingSlider = slider;
        loading.toggle = toggle;
        Tips(canvas);
        new GameObject("MADManager").AddComponent<MADManager>();
    }

    static GameObject AnswerButton(string name, Transform parent, float y, MGameManager manager, int which, Sprite normal)
    {
        // which is the argument AorB_ButtonOnClick receives: 1 for ABtn, 2 for BBtn. The button's
        // image is then replaced with the manager's normal sprite.
        Button b = Btn(name, parent, 0, y, "", manager, "AorB_ButtonOnClick", which);
        b.GetComponent<Image>().sprite = normal;
        GameObject hand = UI("hand", b.transform, 150, -40, 80, 80);
        hand.AddComponent<Image>().sprite = Blank("guide_hand");
        hand.AddComponent<Animation>();
        // The guide hand under each answer button starts hidden.
        hand.SetActive(false);
        return b.gameObject;
    }

    static void BuildMain()
    {
        Transform canvas = Canvas();
        // MGameManager lives on its own root object and is created first, because every view below
        // hands its parts to it through fields.
        MGameManager m = new GameObject("GameManager").AddComponent<MGameManager>();
        m.NormalSprite = Blank("btn_normal");
        m.RightlSprite = Blank("btn_right");
        m.WronglSprite = Blank("btn_wrong");
        m.GraySprite = Blank("btn_gray");

        // Canvas/DragBg is the object Program's drag command moves across; its TouchMarker child
        // goes into the iiiii field.
        GameObject bg = UI("DragBg", canvas, 0, 0, 1400, 2400);
        bg.AddComponent<Image>().sprite = Blank("map_bg");
        DragBg drag = bg.AddComponent<DragBg>();
        drag.iiiii = UI("TouchMarker", bg.transform, 0, 0, 40, 40).AddComponent<Image>();
        drag.mCanvas = canvas.GetComponent<Canvas>();

        // OneView is the answer page; its child names form the paths in Program's tap table, such
        // as Canvas/OneView/ABtn.
        GameObject one = UI("OneView", canvas, 0, 0, Screen.width, Screen.height);
        m.OneView = one.AddComponent<Image>();
        m.Money_EffectText = Label("Money", one.transform, -350, 850, "0.00元").gameObject;
        m.Topic_Text = Label("Topic", one.transform, 0, 400, "");
        // A sits 100 above the page centre and B sits 100 below it.
        m.Button_ABtn = AnswerButton("ABtn", one.transform, 100, m, 1, m.NormalSprite);
        m.Button_BBtn = AnswerButton("BBtn", one.transform, -100, m, 2, m.NormalSprite);
        m.HintText = Label("HintText", one.transform, 0, 700, "");
        m.CurrentTmText = Label("CurrentTm", one.transform, -300, 550, "");
        m.CorrectCountTmText = Label("CorrectCount", one.transform, 300, 550, "");
        // Combo has no text of its own; its tip labels, its progress slider and an SText label
        // that starts hidden are all its children.
        Button combo = Btn("Combo", one.transform, 227, -157, null, m, "Btn_LianDuiRedPacket");
        m.ComboNode = combo.gameObject;
        m.ConsecutiveTipsText = Label("ConsecutiveTips", combo.transform, 0, 80, "");
        m.ConsecutiveTipsDownText = Label("ConsecutiveTipsDown", combo.transform, 0, -80, "");
        m.ConsecutiveRateSlider = UI("ConsecutiveRate", combo.transform, 0, -120, 200, 20).AddComponent<Slider>();
        Label("SText", combo.transform, 0, 0, "可领取").gameObject.SetActive(false);
        Btn("HintBtn", one.transform, -300, -400, "提示", m, "Btn_ShowHint");
        Button withdraw = Btn("WithdrawBtn", one.transform, 400, 850, "提现", m, "Btn_ShowTx");
        // Hand and Light are children of the withdraw button, so they move and hide with it.
        m.Hand_AnimatorNode = UI("Hand", withdraw.transform, 60, -60, 60, 60);
        m.Hand_AnimatorNode.AddComponent<Image>().sprite = Blank("hand");
        m.BtnLight_AnimatorNode = UI("Light", withdraw.transform, 0, 0, 220, 120);
        m.BtnLight_AnimatorNode.AddComponent<Image>().sprite = Blank("light");
        m.SuspendFatherNode = UI("SuspendFather", one.transform, 0, 0, 0, 0);
        // The floating red packet template is built with no Resources path and kept in
        // SuspendNode; clicking a copy calls Btn_Click on that copy's own SuspendRedPacket.
        m.SuspendNode = EngineHost.BuildPrefab(null, () =>
        {
            GameObject go = UI("SuspendNode", null, 0, 0, 120, 120);
            go.AddComponent<Image>().sprite = Blank("red_packet");
            SuspendRedPacket s = go.AddComponent<SuspendRedPacket>();
            s.CoinText = Label("Coin", go.transform, 0, -70, "");
            go.AddComponent<Button>().onClick.AddPersistentListener(s, "Btn_Click");
            return go;
        });
        // A full-screen Guide mask over the answer page, with a small Highlight child assigned to
        // the guidance controller.
        m.rectGuidanceControllerImage = UI("Guide", one.transform, 0, 0, Screen.width, Screen.height);
        m.rectGuidanceControllerImage.AddComponent<Image>().sprite = Blank("guide_mask");
        m.rectGuidanceController = m.rectGuidanceControllerImage.AddComponent<RectGuidanceController>();
        GameObject highlight = UI("Highlight", m.rectGuidanceControllerImage.transform, 0, 0, 10, 10);
        highlight.AddComponent<Image>().sprite = Blank("guide_highlight");
        m.rectGuidanceController.Highlight = (RectTransform)highlight.transform;
        m.aiteImg = UI("IdolNotice", one.transform, 0, 620, 900, 80);
        m.aiteImg.AddComponent<Image>().sprite = Blank("idol_notice");
        Label("Text", m.aiteImg.transform, 0, 0, "爱豆通知:答题越多,红包越多");

        // TwoView and ThreeView are hidden at the end of this block, so OneView is the page shown
        // first.
        GameObject two = UI("TwoView", canvas, 0, 0, Screen.width, Screen.height);
        m.TwoView = two.AddComponent<Image>();
        m.RedPacketGroupMoney_EffectText = Label("GroupMoney", two.transform, -350, 850, "0.00元").gameObject;

        GameObject three = UI("ThreeView", canvas, 0, 0, Screen.width, Screen.height);
        m.ThreeView = three.AddComponent<Image>();
        MyView my = three.AddComponent<MyView>();
        my.openSp = Blank("switch_on");
        my.closeSp = Blank("switch_off");
        // Each switch is a button without text, with a Knob child 30 to the right. The sound
        // switch also gets On and Off labels at x -50 and 50, added to the button through the
        // knob's parent; the push switch gets none.
        my.yinxiaoBtn = UI("Knob", Btn("SoundSwitch", three.transform, 300, 400, null, my, "Btn_yinXiaoChange").transform, 30, 0, 50, 50);
        my.yinxiaoBtn.AddComponent<Image>();
        my.kaiText = Label("On", my.yinxiaoBtn.transform.parent, -50, 0, "开").gameObject;
        my.guanText = Label("Off", my.yinxiaoBtn.transform.parent, 50, 0, "关").gameObject;
        my.tuisongBtn = UI("Knob", Btn("PushSwitch", three.transform, 300, 250, null, my, "Btn_tuiSongChange").transform, 30, 0, 50, 50);
        my.tuisongBtn.AddComponent<Image>();
        my.spHeader = UI("Avatar", three.transform, -300, 700, 160, 160);
        my.spHeader.AddComponent<CircleImage>();
        my.Name = Label("Name", three.transform, 0, 730, "");
        my.IDText = Label("ID", three.transform, 0, 670, "");
        // These button names are the Canvas/ThreeView paths in Program's tap table; each button
        // calls its MyView method by name.
        Btn("ZhuXiaoBtn", three.transform, 0, 100, "注销账号", my, "Btn_SHowZhuXIao");
        Btn("AgreementBtn", three.transform, 0, -50, "用户协议", my, "Btn_SHowYHXy");
        Btn("PrivacyBtn", three.transform, 0, -200, "隐私政策", my, "Btn_SHowYSXy");
        Btn("KeFuBtn", three.transform, 0, -350, "联系客服", my, "Btn_SHowKeFu");
        Btn("QuitBtn", three.transform, 0, -500, "退出游戏", my, "Btn_QuitGame");
        two.SetActive(false);
        three.SetActive(false);

        GameObject menu = UI("BottomMenu", canvas, 0, -900, Screen.width, 120);
        m.BottomMenu = menu.AddComponent<Image>();
        m.BottomBtn = new List<Button>();
        string[] tabs = { "答题", "红包群", "我的" };
        for (int i = 0; i < tabs.Length; i++)
        {
            // Tabs sit at x = -360 + 360 * i, which gives -360, 0 and 360. Each passes its index i
            // to ChangeMainShowView, and Program's "tab N" taps TabN.
            m.BottomBtn.Add(Btn("Tab" + i, menu.transform, -360 + 360 * i, 0, tabs[i], m, "ChangeMainShowView", i));
        }

        GameObject effect = UI("AnswerRightEffect", canvas, 0, 0, 0, 0);
        AnswerRightEffect e = effect.AddComponent<AnswerRightEffect>();
        e.range = 1;
        e.timeToBoom = 0.5f;
        e.timeToStop = 0.1f;
        e.timeToCollect = 0.5f;
        // The effect's Coin image serves as its prefab and StartPos as its start point, both
        // children of the effect holder; the end point is the money label built above.
        e.prefab = UI("Coin", effect.transform, 0, 0, 60, 60).AddComponent<Image>();
        e.prefab.sprite = Blank("coin");
        e.startPosG = UI("StartPos", effect.transform, 0, 0, 0, 0);
        e.endPos = m.Money_EffectText;

        GameObject barrage = UI("Barrage", canvas, 0, 0, 0, 0);
        barrage.AddComponent<BarrageComponent>().BarragNodeFarther = barrage;
        // Tips are created last, so they become the canvas's last child, which a Screen Space
        // Overlay canvas draws above the earlier views.
        Tips(canvas);
    }
}
