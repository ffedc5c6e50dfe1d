// Stand-in for the Heyzap ad network SDK: nothing is fetched or shown. Fetch makes one ad available; Show
// uses it up, reports "show", and after HZAdSlot.ShowFrames frames (counted even while timeScale is 0)
// reports "incentivized_result_complete" (rewarded ads only) and "hide" to the display listener.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        public static readonly HZAdSlot Slot = new HZAdSlot("interstitial", null);
        public static void Fetch() => Slot.available = true;
        public static bool IsAvailable() => Slot.available;
        public static void Show() => Slot.Show();
        public static void SetDisplayListener(AdDisplayListener listener) => Slot.listener = listener == null ? null : new Action<string, string>(listener);
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        public static readonly HZAdSlot Slot = new HZAdSlot("incentivized", "incentivized_result_complete");
        public static void Fetch() => Slot.available = true;
        public static bool IsAvailable() => Slot.available;
        public static void Show() => Slot.Show();
        public static void SetDisplayListener(AdDisplayListener listener) => Slot.listener = listener == null ? null : new Action<string, string>(listener);
    }

    // State of one ad kind, readable by tests: available, showing, shown (count).
    public sealed class HZAdSlot
    {
        public static int ShowFrames = 30;
        public bool available, showing;
        public int shown;
        internal Action<string, string> listener;
        readonly string kind, result;

        internal HZAdSlot(string kind, string result) { this.kind = kind; this.result = result; }

        internal void Show()
        {
            if (!available || showing) return;
            available = false; showing = true; shown++;
            Debug.Log("[ad stand-in] " + kind + " ad shown");
            Say("show");
            if (ShowFrames <= 0) Close(); else HZAdRunner.After(ShowFrames, this);
        }

        internal void Close()
        {
            showing = false;
            Debug.Log("[ad stand-in] " + kind + " ad closed");
            if (result != null) Say(result);
            Say("hide");
        }

        void Say(string state) => listener?.Invoke(state, "default");
    }

    // Hidden frame counter for open ads; kept across scene loads, made again on next use if destroyed.
    internal class HZAdRunner : MonoBehaviour
    {
        static HZAdRunner inst;
        static readonly List<KeyValuePair<int, HZAdSlot>> open = new List<KeyValuePair<int, HZAdSlot>>();

        internal static void After(int frames, HZAdSlot slot)
        {
            if (inst == null)
            {
                foreach (var o in open) o.Value.showing = false;
                open.Clear();
                var go = new GameObject("[HeyzapAds]");
                DontDestroyOnLoad(go);
                inst = go.AddComponent<HZAdRunner>();
            }
            open.Add(new KeyValuePair<int, HZAdSlot>(frames, slot));
        }

        void Update()
        {
            var now = open.ToArray();
            open.Clear();
            foreach (var o in now)
                if (o.Key <= 1) o.Value.Close(); else open.Add(new KeyValuePair<int, HZAdSlot>(o.Key - 1, o.Value));
        }
    }
}
