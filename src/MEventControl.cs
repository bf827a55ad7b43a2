/*
 * Global event buses for network replies and view changes: each static field holds an MEvent or
 * MEvent<T> that keeps an ordered list of handlers. Subscribe adds a handler unless an equal
 * delegate is already present and returns a handle whose Release removes it; BroadCastEvent calls
 * the handlers in the order they were added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyProjectSpace.MySpace
{
    /// <summary>
    /// Global events: one static event object per name. A handler is subscribed once, and
    /// releasing the returned handle unsubscribes it. A broadcast calls a copy of the handler
    /// list, so a handler may unsubscribe itself while it runs.
    /// </summary>
    public class MEventControl
    {
        //网络返回
        public static MEvent<string> MPage = new MEvent<string>();
        public static MEvent<string> MAnswerInfo = new MEvent<string>();
        public static MEvent<string> MAnswerFinish = new MEvent<string>();
        public static MEvent<string> Msubmit = new MEvent<string>();
        public static MEvent<string> MsubmitNew = new MEvent<string>();
        public static MEvent<string> MRegiset = new MEvent<string>();
        public static MEvent<string> MBind = new MEvent<string>();
        public static MEvent<string> MBindTwo = new MEvent<string>();
        public static MEvent<string> MUnBind = new MEvent<string>();
        public static MEvent<string> MConsecutive = new MEvent<string>();
        public static MEvent<string> MWithDrawList = new MEvent<string>();
        public static MEvent<string> MWithDrawGetInfo = new MEvent<string>();
        public static MEvent<string> MWithDrawRequest = new MEvent<string>();
        public static MEvent<string> MLogout = new MEvent<string>();
        public static MEvent<string> MVideoFinish = new MEvent<string>();
        public static MEvent<string> MVideoFinishTeShu = new MEvent<string>();
        public static MEvent<string> MChatNews = new MEvent<string>();
        public static MEvent<string> MChatChat = new MEvent<string>();
        public static MEvent<string> MApiBack_One = new MEvent<string>();

        //界面
        public static MEvent<int> MAgreeXy = new MEvent<int>();
        public static MEvent<int> MShowAnswerView = new MEvent<int>();
        public static MEvent<bool> MShowAnswerRightEffetButtonCanTouch = new MEvent<bool>();
        public static MEvent<GameObject> MEndPosChange = new MEvent<GameObject>();
        public static MEvent<Vector3> MSuspendPos = new MEvent<Vector3>();
        public static MEvent<string> MUpdateMoney = new MEvent<string>();
        public static MEvent MToChooseAgain = new MEvent();
        public static MEvent MNewUserHint = new MEvent();
        public static MEvent MRequestNextQuestion = new MEvent();
        public static MEvent MRequestAnswerViewInfo = new MEvent();
        public static MEvent MTiShiVideoFinsh = new MEvent();
        public static MEvent MLianDuiVideoFinsh = new MEvent();
        public static MEvent MHongBaoVideoFinsh = new MEvent();
        public static MEvent MShowAnswerRightEffet = new MEvent();
        public static MEvent MSuspendEffet = new MEvent();
        public static MEvent MRefeshView = new MEvent();
    }

    /// <summary>
    /// Subscription handle.
    /// </summary>
    public class MEventHandle
    {
        /// <summary>
        /// Holds the removal that Subscribe builds, so the handle needs no reference to the event
        /// or the handler.
        /// </summary>
        private readonly Action release;

        public MEventHandle(Action release)
        {
            this.release = release;
        }

        /// <summary>
        /// A second call finds nothing to remove and changes nothing, since List.Remove just
        /// returns false.
        /// </summary>
        public void Release()
        {
            release();
        }
    }

    public class MEvent
    {
        private readonly List<Action> handlers = new List<Action>();

        public MEventHandle Subscribe(Action handler)
        {
            // Duplicates are judged by delegate equality: the same method on the same target
            // counts as already present, so a second Subscribe adds nothing yet returns another
            // handle, and releasing either handle removes the single shared entry. Two separately
            // created lambdas are distinct and are both added.
            if (!handlers.Contains(handler))
            {
                handlers.Add(handler);
            }
            return new MEventHandle(() => handlers.Remove(handler));
        }

        /// <summary>
        /// The handle is discarded and the list is private, so a handler added this way stays
        /// subscribed for the life of the event.
        /// </summary>
        public void AddEventHandler(Action handler)
        {
            Subscribe(handler);
        }

        public void BroadCastEvent()
        {
            // Because the loop runs over a snapshot, a handler subscribed during a broadcast first
            // runs on the next one, and a handler released by an earlier handler still runs this
            // time. An exception from a handler stops the ones after it.
            foreach (Action handler in handlers.ToArray())
            {
                handler();
            }
        }
    }

    /// <summary>
    /// Same rules as MEvent, with one argument passed unchanged to every handler.
    /// </summary>
    public class MEvent<T>
    {
        private readonly List<Action<T>> handlers = new List<Action<T>>();

        public MEventHandle Subscribe(Action<T> handler)
        {
            if (!handlers.Contains(handler))
            {
                handlers.Add(handler);
            }
            return new MEventHandle(() => handlers.Remove(handler));
        }

        public void AddEventHandler(Action<T> handler)
        {
            Subscribe(handler);
        }

        public void BroadCastEvent(T arg)
        {
            foreach (Action<T> handler in handlers.ToArray())
            {
                handler(arg);
            }
        }
    }
}
