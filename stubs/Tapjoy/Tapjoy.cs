// Stand-in for the Tapjoy ad and offer service, which holds the gem balance: a balance in memory
// that starts at 0 with each run of the game. The service connects on its own, once, on its first
// frame. Every call answers through Tapjoy's events. The offer wall earns nothing. A placement's
// request makes it ready; showing it fires shown, and it is dismissed on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public static event Action OnConnectSuccess, OnConnectFailure, OnVideoStart, OnVideoComplete, OnOffersResponse;
        public static event Action<string> OnVideoError, OnOffersResponseFailure;
        public static event Action<int> OnViewWillOpen, OnViewWillClose, OnViewDidOpen, OnViewDidClose;
        public static event Action<string, int> OnGetCurrencyBalanceResponse, OnSpendCurrencyResponse, OnAwardCurrencyResponse, OnEarnedCurrency;
        public static event Action<string> OnGetCurrencyBalanceResponseFailure, OnSpendCurrencyResponseFailure, OnAwardCurrencyResponseFailure;

        const string currency = "red gem";

        public static void GetCurrencyBalance()
        {
            OnGetCurrencyBalanceResponse?.Invoke(currency, TapjoyService.Instance.balance);
        }
        public static void SpendCurrency(int amount)
        {
            TapjoyService s = TapjoyService.Instance;
            if (amount > s.balance) { OnSpendCurrencyResponseFailure?.Invoke("Balance too low"); return; }
            s.balance -= amount;
            OnSpendCurrencyResponse?.Invoke(currency, s.balance);
        }
        public static void AwardCurrency(int amount)
        {
            TapjoyService.Instance.balance += amount;
            OnAwardCurrencyResponse?.Invoke(currency, TapjoyService.Instance.balance);
        }
        internal static void Connect() { OnConnectSuccess?.Invoke(); }
        public static void ShowOffers()
        {
            Headless.Record("offer wall");
            OnOffersResponse?.Invoke();
        }
    }

    public class TJActionRequest
    {
        public string requestID;
        public void Completed() { }
    }

    public class TJPlacement
    {
        public static event Action<TJPlacement> OnRequestSuccess, OnContentReady, OnContentShow, OnContentDismiss;
        public static event Action<TJPlacement, string> OnRequestFailure;
        public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
        public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

        readonly string name;
        bool ready;
        TJPlacement(string name) { this.name = name; }

        public static TJPlacement CreatePlacement(string name) { return new TJPlacement(name); }
        public string GetName() { return name; }
        public bool IsContentAvailable() { return ready; }
        public bool IsContentReady() { return ready; }
        public void RequestContent()
        {
            ready = true;
            OnRequestSuccess?.Invoke(this);
            OnContentReady?.Invoke(this);
        }
        public void ShowContent()
        {
            if (!ready) return;
            ready = false;
            Headless.Record("placement " + name);
            OnContentShow?.Invoke(this);
            TapjoyService.Instance.dismissNext.Add(this);
        }
        internal void Dismiss() { OnContentDismiss?.Invoke(this); }
    }

    /// <summary>The service's state for one run of the game: the balance and the content on show.</summary>
    internal class TapjoyService : MonoBehaviour
    {
        internal int balance;
        internal readonly List<TJPlacement> dismissNext = new List<TJPlacement>();
        static TapjoyService inst;

        internal static TapjoyService Instance
        {
            get
            {
                if (inst == null)
                {
                    inst = new GameObject("~Tapjoy").AddComponent<TapjoyService>();
                    DontDestroyOnLoad(inst);
                }
                return inst;
            }
        }

        void Start() { Tapjoy.Connect(); }

        void Update()
        {
            TJPlacement[] shown = dismissNext.ToArray();
            dismissNext.Clear();
            foreach (TJPlacement p in shown) p.Dismiss();
        }
    }
}
