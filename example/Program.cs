// The start: does the engine's part (scenes, frames in simulated time, the player's input) and plays the game on typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AnswerServer;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Step passed to every EngineHost.Frame and Run call here; TapTime of 0.5 s divided by 1/30 s
    /// is 15 steps of this size.
    /// </summary>
    const float FrameTime = 1f / 30;
    // Half a second of frames after each tap: the replies arrive and the buttons slide back.
    const float TapTime = 0.5f;

    // The taps: a command, and the object the player taps.
    static readonly Dictionary<string, string> Taps = new Dictionary<string, string>
    {
        { "wechat", "Canvas/VxBtnNode" }, { "guest", "Canvas/YkBtnNode" }, { "consent", "Canvas/Toggle" },
        { "a", "Canvas/OneView/ABtn" }, { "b", "Canvas/OneView/BBtn" }, { "hint", "Canvas/OneView/HintBtn" },
        { "combo", "Canvas/OneView/Combo" }, { "withdraw", "Canvas/OneView/WithdrawBtn" },
        { "tab", "Canvas/BottomMenu/Tab" }, { "packet", "Canvas/OneView/SuspendFather/sp" },
        { "sound", "Canvas/ThreeView/SoundSwitch" }, { "push", "Canvas/ThreeView/PushSwitch" },
        { "cancel-account", "Canvas/ThreeView/ZhuXiaoBtn" }, { "agreement", "Canvas/ThreeView/AgreementBtn" },
        { "privacy", "Canvas/ThreeView/PrivacyBtn" }, { "service", "Canvas/ThreeView/KeFuBtn" },
        { "quit-game", "Canvas/ThreeView/QuitBtn" },
    };

    /// <summary>
    /// Printed after any command Run does not know, so a typo shows the command list instead of
    /// being skipped.
    /// </summary>
    const string Help = "commands: wechat | guest | consent | a | b | hint | combo | withdraw | tab 0|1|2 | packet N | close | get\n"
        + "  | sound | push | cancel-account | agreement | privacy | service | quit-game (mine page)\n"
        + "  | wait SECONDS | drag X1 Y1 X2 Y2 | wheel DELTA | click X Y | touch X Y | pinch D1 D2 (--android) | screen | quit";

    static int Main(string[] args)
    {
        // Default place for saved player prefs, in the temp folder so it persists across runs;
        // "--prefs PATH" replaces it.
        string prefs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "answerhero-playerprefs.txt");
        string device = null;
        bool android = args.Contains("--android");
        // Consent is set from the arguments before any scene is built; without "--no-consent" the
        // user counts as having agreed.
        TGCenterSdk.Api.TGCenter.UserAgreed = !args.Contains("--no-consent");
        // Stops one short of the end so args[i + 1] always exists; a flag given last with no value
        // is ignored, and a repeated flag keeps its last value.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--device") device = args[i + 1];
            if (args[i] == "--prefs") prefs = args[i + 1];
        }

        ApiServer server = null;
        // A local ApiServer is started only when ANSWER_API_DOMAIN is unset, and its domain is
        // then written into that variable; a domain set from outside is used as is, and no server
        // is started or disposed.
        if (Environment.GetEnvironmentVariable("ANSWER_API_DOMAIN") == null)
        {
            server = new ApiServer();
            server.Start();
            Environment.SetEnvironmentVariable("ANSWER_API_DOMAIN", server.Domain);
            Console.WriteLine("server stand-in on " + server.Domain);
        }

        // Host settings are applied before the scenes are registered and "Loading" is loaded, so
        // the first scene is built with the chosen prefs file, device id and platform.
        EngineHost.Reset();
        EngineHost.SetPlayerPrefsFile(prefs);
        if (device != null) EngineHost.SetDeviceId(device);
        if (android) EngineHost.SetPlatform(RuntimePlatform.Android);
        // The WeChat sign-in callback hands the received code to the net manager's Bind with a
        // second argument of 0.
        EngineHost.OnWechatSignIn = code => MNetManager.GetInstance().Bind(code, 0);
        Scenes.Register();
        EngineHost.LoadScene("Loading");
        // One frame runs before the first screen print so the loaded scene has updated once.
        EngineHost.Frame(FrameTime);
        PrintScreen();

        string line;
        // Input ends on a quit request from the game, the end of standard input, or the "quit"
        // word below.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse; a blank line or one whose first word starts with "#" is
            // skipped without echo or screen print, so command scripts can carry comments.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit") break;
            // The screen is printed after every echoed command, even one that only showed the
            // help.
            if (!Run(words)) Console.WriteLine(Help);
            PrintScreen();
        }
        if (server != null) server.Dispose();
        return 0;
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static bool Run(string[] w)
    {
        // Looked up on every command but only used by drag.
        GameObject bg = EngineHost.FindAny("Canvas/DragBg");
        switch (w[0])
        {
            case "screen":
                return true;
            case "wait":
                EngineHost.Run(F(w[1]), FrameTime);
                return true;
            case "close":
                TapTopView("Close");
                return true;
            case "get":
                TapTopView("Get");
                return true;
            case "drag":
                Vector2 from = new Vector2(F(w[1]), F(w[2])), to = new Vector2(F(w[3]), F(w[4]));
                // Six evenly spaced points, i / 5 running 0, 0.2 ... 1: "drag 0 0 100 0" gives x =
                // 0, 20, 40, 60, 80, 100.
                EngineHost.Drag(bg, FrameTime, Enumerable.Range(0, 6).Select(i => from + (to - from) * (i / 5f)).ToArray());
                return true;
            case "wheel":
                EngineHost.SetScroll(F(w[1]));
                EngineHost.Frame(FrameTime);
                return true;
            case "click":
                // Puts the mouse at the point with the button down, then runs one frame so the
                // game can read it.
                EngineHost.SetMouse(new Vector2(F(w[1]), F(w[2])), true);
                EngineHost.Frame(FrameTime);
                return true;
            case "touch":
                EngineHost.SetTouches(new Touch { position = new Vector2(F(w[1]), F(w[2])), phase = TouchPhase.Began });
                EngineHost.Frame(FrameTime);
                return true;
            case "pinch":
                Pinch(F(w[1]), F(w[2]));
                return true;
        }
        string path;
        if (!Taps.TryGetValue(w[0], out path)) return false;
        // Tab and packet take an index: "tab 2" taps Canvas/BottomMenu/Tab2, and "packet" with no
        // index taps .../sp0.
        if (w[0] == "tab" || w[0] == "packet") path += w.Length > 1 ? w[1] : "0";
        GameObject target = EngineHost.FindAny(path);
        // A missing or inactive object, or a click the host refuses, only prints a note; TapTime
        // still elapses either way.
        if (target == null || !target.activeInHierarchy || !EngineHost.Click(target))
        {
            Console.WriteLine("nothing to tap: " + path + " is not on the screen");
        }
        EngineHost.Run(TapTime, FrameTime);
        return true;
    }

    /// <summary>Taps a button of the top view: its close button, or the claim button of a red packet popup.</summary>
    static void TapTopView(string button)
    {
        // Find with a plain name looks only at the top view's direct children, which matches the
        // Close and Get buttons that Scenes.ViewPrefab adds.
        GameObject top = MUIViewManager.GetInstance().Get_CurrentShowUI();
        Transform target = top == null ? null : top.transform.Find(button);
        if (target == null)
        {
            Console.WriteLine("no open view has a " + button + " button");
            return;
        }
        EngineHost.Click(target.gameObject);
        EngineHost.Run(TapTime, FrameTime);
    }

    /// <summary>Two fingers around the screen centre, from distance d1 to d2 over five frames, then lifted.</summary>
    static void Pinch(float d1, float d2)
    {
        Vector2 c = new Vector2(Screen.width / 2f, Screen.height / 2f);
        // Seven frames: Began at i = 0, Moved for 1 to 5, Ended at 6, with Math.Min holding the
        // last two at d2. For "pinch 100 300", d runs 100, 140, 180, 220, 260, 300, 300, each
        // finger d / 2 left or right of centre.
        for (int i = 0; i <= 6; i++)
        {
            float d = d1 + (d2 - d1) * Math.Min(i, 5) / 5f;
            TouchPhase phase = i == 0 ? TouchPhase.Began : (i == 6 ? TouchPhase.Ended : TouchPhase.Moved);
            EngineHost.SetTouches(new Touch { fingerId = 0, position = c - new Vector2(d / 2, 0), phase = phase },
                new Touch { fingerId = 1, position = c + new Vector2(d / 2, 0), phase = phase });
            EngineHost.Frame(FrameTime);
        }
    }

    static void PrintScreen()
    {
        // Simulated time to one decimal in invariant culture, then the host's description of the
        // scene.
        Console.WriteLine("---- screen t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + "s ----");
        Console.Write(EngineHost.Describe());
        Console.WriteLine("----");
    }
}
