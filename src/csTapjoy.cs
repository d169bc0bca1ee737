/*
 * Connects the Tapjoy SDK's callbacks to the game's gem count. OnEnable subscribes the handlers to
 * the static Tapjoy and TJPlacement events and OnDisable removes them, so callbacks reach this
 * object only while it is enabled. The public methods forward requests to Tapjoy, and the results
 * come back later through the currency handlers. Those handlers copy the reported balance into
 * csData.Inst.Gem and push it to the lobby or, failing that, the shop. A successful connection
 * asks for the balance and requests content for one placement, and isConnect records how the last
 * balance request ended.
 */
using UnityEngine;

using TapjoyUnity;

/// <summary>
/// Sets up Tapjoy callbacks and calls Tapjoy methods/events.
/// </summary>
public class csTapjoy : MonoBehaviour
{
    #region Member Variables

    /// <summary>
    /// Stays 0 until a balance reply arrives, becomes 1 after a successful one and -1 after a
    /// failed one. Later replies overwrite it, and only the two balance handlers change it.
    /// </summary>
    public int isConnect = 0;

    /// <summary>
    /// Created once in HandleOnConnectSuccess and reused on later connections.
    /// </summary>
    private TJPlacement Insufficient_Currency = null;

    static csTapjoy inst;
    /// <summary>
    /// Same lazy lookup as csStatistic.Inst: a null cache triggers a scene search, and the result
    /// can be null.
    /// </summary>
    public static csTapjoy Inst
    {
        get
        {
            // instance가 없는 경우에 접근하려 하면 Hierarchy view에서 찾아서 연결해줍니다.
            if (inst == null)
                inst = FindObjectOfType(typeof(csTapjoy)) as csTapjoy;
            return inst;
        }
    }

    #endregion

    #region Unity lifecycle methods

    /// <summary>
    /// The subscriptions are made in OnEnable and removed in OnDisable, so a re-enabled object
    /// listens again.
    /// </summary>
    private void OnEnable()
    {
        // Add any listeners to Tapjoy events here.
        Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
        Tapjoy.OnConnectFailure += HandleOnConnectFailure;
        Tapjoy.OnVideoStart += HandleOnVideoStart;
        Tapjoy.OnVideoError += HandleOnVideoError;
        Tapjoy.OnVideoComplete += HandleOnVideoComplete;
        Tapjoy.OnViewWillOpen += HandleOnViewWillOpen;
        Tapjoy.OnViewWillClose += HandleOnViewWillClose;
        Tapjoy.OnViewDidOpen += HandleOnViewDidOpen;
        Tapjoy.OnViewDidClose += HandleOnViewDidClose;
        Tapjoy.OnEarnedCurrency += HandleOnEarnedCurrency;
        Tapjoy.OnOffersResponse += HandleOnOffersResponse;
        Tapjoy.OnOffersResponseFailure += HandleOnOffersResponseFailure;

        Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
        Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
        Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
        Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
        Tapjoy.OnAwardCurrencyResponse += HandleAwardCurrencyResponse;
        Tapjoy.OnAwardCurrencyResponseFailure += HandleAwardCurrencyResponseFailure;

        // OnEarnedCurrency gets a second handler here. Both run on each event, and only
        // HandleEarnedCurrency acts on it.
        Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;

        TJPlacement.OnRequestSuccess += this.HandleOnPlacementRequestSuccess;
        TJPlacement.OnRequestFailure += this.HandleOnPlacementRequestFailure;
        TJPlacement.OnContentReady += this.HandleOnPlacementContentReady;
        TJPlacement.OnContentShow += this.HandleOnPlacementContentShow;
        TJPlacement.OnContentDismiss += this.HandleOnPlacementContentDismiss;
    }

    /// <summary>
    /// The events are static, so a handler left subscribed would keep calling this component after
    /// it is disabled. Any new subscription in OnEnable needs a matching removal here.
    /// </summary>
    private void OnDisable()
    {
        TJPlacement.OnContentDismiss -= this.HandleOnPlacementContentDismiss;
        TJPlacement.OnContentReady -= this.HandleOnPlacementContentReady;
        TJPlacement.OnContentShow -= this.HandleOnPlacementContentShow;
        TJPlacement.OnRequestFailure -= this.HandleOnPlacementRequestFailure;
        TJPlacement.OnRequestSuccess -= this.HandleOnPlacementRequestSuccess;

        // Remove listeners
        Tapjoy.OnConnectSuccess -= HandleOnConnectSuccess;
        Tapjoy.OnConnectFailure -= HandleOnConnectFailure;
        Tapjoy.OnVideoStart -= HandleOnVideoStart;
        Tapjoy.OnVideoError -= HandleOnVideoError;
        Tapjoy.OnVideoComplete -= HandleOnVideoComplete;
        Tapjoy.OnViewWillOpen -= HandleOnViewWillOpen;
        Tapjoy.OnViewWillClose -= HandleOnViewWillClose;
        Tapjoy.OnViewDidOpen -= HandleOnViewDidOpen;
        Tapjoy.OnViewDidClose -= HandleOnViewDidClose;
        Tapjoy.OnEarnedCurrency -= HandleOnEarnedCurrency;
        Tapjoy.OnOffersResponse -= HandleOnOffersResponse;
        Tapjoy.OnOffersResponseFailure -= HandleOnOffersResponseFailure;

        Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
        Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
        Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
        Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
        Tapjoy.OnAwardCurrencyResponse -= HandleAwardCurrencyResponse;
        Tapjoy.OnAwardCurrencyResponseFailure -= HandleAwardCurrencyResponseFailure;

        Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
    }

    #endregion
    #region Tapjoy call methods

    /// <summary>
    /// Shows the offer.
    /// </summary>
    public void ShowOffer()
    {
        Tapjoy.ShowOffers();
    }

    /// <summary>
    /// Gets the currency balance.
    /// </summary>
    public void GetCurrencyBalance()
    {
        // Returns nothing; the balance arrives through HandleGetCurrencyBalanceResponse or its
        // failure handler.
        Tapjoy.GetCurrencyBalance();
    }

    /// <summary>
    /// Spends the currency.
    /// </summary>
    /// <param name="c">C.</param>
    public void SpendCurrency(int c)
    {
        // The new balance comes back through HandleSpendCurrencyResponse. A failed spend reaches a
        // handler that changes nothing, so csData.Inst.Gem keeps its old value.
        Tapjoy.SpendCurrency(c);
    }

    /// <summary>
    /// Awards the currency.
    /// </summary>
    /// <param name="c">C.</param>
    public void AwardCurrency(int c)
    {
        // The result arrives through HandleAwardCurrencyResponse, which displays the difference
        // and stores the new balance.
        Tapjoy.AwardCurrency(c);
    }

    #endregion
    #region Tapjoy callback methods

    /// <summary>
    /// The reported balance replaces the stored gem count instead of adding to it. The lobby gets
    /// the update when it exists, and the shop only when there is no lobby.
    /// </summary>
    void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
    {
        csData.Inst.Gem = balance;

        if (csLobbyManager.Inst)
            csLobbyManager.Inst.GemUpdate(balance);
        else if (csShop.Inst)
            csShop.Inst.GemUpdate(balance);

        isConnect = 1;
    }

    void HandleGetCurrencyBalanceResponseFailure(string error)
    {
        isConnect = -1;
    }

    void HandleSpendCurrencyResponse(string currencyName, int balance)
    {
        csData.Inst.Gem = balance;
        

        if (csLobbyManager.Inst)
            csLobbyManager.Inst.GemUpdate(balance);
        else if (csShop.Inst)
            csShop.Inst.GemUpdate(balance);
    }

    void HandleSpendCurrencyResponseFailure(string error)
    {
    }

    /// <summary>
    /// The award shown is computed before Gem is overwritten: with Gem 100 and a reported balance
    /// of 130, the display shows 30. Swapping these steps would display 0 every time.
    /// </summary>
    void HandleAwardCurrencyResponse(string currencyName, int balance)
    {
        if (csLobbyManager.Inst)
            csLobbyManager.Inst.DisplayAward(balance - csData.Inst.Gem);
        else if (csBattleStat.Inst)
            csBattleStat.Inst.DisplayAward(balance - csData.Inst.Gem);

        csData.Inst.Gem = balance;

        if (csLobbyManager.Inst)
            csLobbyManager.Inst.GemUpdate(balance);
        else if (csShop.Inst)
            csShop.Inst.GemUpdate(balance);
    }

    void HandleAwardCurrencyResponseFailure(string error)
    {
    }

    /// <summary>
    /// The balance reply arrives later through HandleGetCurrencyBalanceResponse, so Gem is not yet
    /// updated when the earned amount is displayed.
    /// </summary>
    void HandleEarnedCurrency(string currencyName, int amount)
    {
        GetCurrencyBalance();

        if (csLobbyManager.Inst)
            csLobbyManager.Inst.DisplayAward(amount);
        else if (csBattleStat.Inst)
            csBattleStat.Inst.DisplayAward(amount);
    }

    void HandleOnOffersResponseFailure(string error)
    {
    }

    void HandleOnOffersResponse()
    {
    }

    void HandleOnEarnedCurrency(string currencyName, int amount)
    {
    }

    /// <summary>
    /// Any closed Tapjoy view triggers a balance request, so currency earned inside it reaches the
    /// game.
    /// </summary>
    void HandleOnViewDidClose(int type)
    {
        GetCurrencyBalance();
    }

    void HandleOnViewWillClose(int type)
    {
    }

    void HandleOnViewDidOpen(int type)
    {
    }

    void HandleOnViewWillOpen(int type)
    {
    }

    void HandleOnVideoComplete()
    {
    }

    void HandleOnVideoError(string error)
    {
    }

    void HandleOnVideoStart()
    {
    }

    /// <summary>
    /// Each successful connection requests the balance. The null check keeps a single placement
    /// across reconnections, and the second check skips the content request if creation returned
    /// null.
    /// </summary>
    void HandleOnConnectSuccess()
    {
        GetCurrencyBalance();


        // This is a example of a pre-placement created through the dashboard
        if (Insufficient_Currency == null)
        {
            Insufficient_Currency = TJPlacement.CreatePlacement("Insufficient Currency");
        }

        if (Insufficient_Currency != null)
        {
            Insufficient_Currency.RequestContent();
        }
    }

    void HandleOnConnectFailure()
    {
    }

    void HandleOnPlacementRequestSuccess(TJPlacement placement)
    {
    }

    void HandleOnPlacementRequestFailure(TJPlacement placement, string error)
    {
    }

    void HandleOnPlacementContentReady(TJPlacement placement)
    {
    }

    void HandleOnPlacementContentShow(TJPlacement placement)
    {
    }

    void HandleOnPlacementContentDismiss(TJPlacement placement)
    {
    }

    #endregion
}
