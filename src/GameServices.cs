/*
 * Wraps the game's online services in one Unity component: GameSparks device authentication and
 * account calls, save and content-database queries, leaderboard, achievement and analytics events,
 * in-app purchases through IAPManager, Facebook login, name lookup and sharing, and a rate-the-app
 * popup. Each public call sends one asynchronous request, and its callback turns the reply into a
 * RESPONSE code passed to the single mMessageHandler delegate, sometimes with the shared mGsData
 * object. Start wires the GameSparks callbacks, initializes the purchase manager and Facebook, and
 * starts device authentication, which sets mDeviceId and mInitialized. Query replies write their
 * downloaded JSON into mGsData, so a listener reads the field that matches the code it received.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Api;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.Api.Requests;
using Facebook.Unity;
using LitJson;

public class GameServices : MonoBehaviour {
    /// <summary>
    /// Result codes delivered to mMessageHandler, mostly in success/failure pairs per operation.
    /// Members are numbered consecutively from NULL = 0, so inserting one in the middle renumbers
    /// every later member wherever the codes are handled as integers.
    /// </summary>
    public enum RESPONSE {
        NULL = 0,
        AUTH_SUCCESS,
        AUTH_USER_INVALID,
        AUTH_PASS_INVALID,
        REG_SUCCESS,
        REG_FAILED,
        LOGIN_SUCCESS,
        LOGIN_FAILED,
        STORE_PLAYER_SUCCESS,
        STORE_PLAYER_FAILED,
        PLAYER_QUERY_SUCCESS,
        PLAYER_QUERY_FAILED,
        AIRCRAFTDB_QUERY_SUCCESS,
        AIRCRAFTDB_QUERY_FAILED,
        MISSIONDB_QUERY_SUCCESS,
        MISSIONDB_QUERY_FAILED,
        PURCHDB_QUERY_SUCCESS,
        PURCHDB_QUERY_FAILED,
        ANALYTICS_SUCCESS,
        ANALYTICS_FAILED,
        NEW_SCORE_SUCCESS,
        NEW_SCORE_FAILED,
        GET_SCORES_SUCCESS,
        GET_SCORES_FAILED,
        PURCHASE_SUCCESS,
        PURCHASE_FAILED,
        ACHIEVEMENT_SUCCESS,
        ACHIEVEMENT_FAILED,
        FB_LOGIN_SUCCESS,
        FB_LOGIN_FAILED,
        TIME_QUERY_SUCCESS,
        TIME_QUERY_FAILED,
        CUSTOMER_SERVICE_NULL,
        CUSTOMER_SERVICE_AVAIL
    }

    /// <summary>
    /// Signature listeners implement; data is null for codes that carry no payload, and for the
    /// rest it is the shared mGsData instance rather than a fresh copy.
    /// </summary>
    public delegate void MessageHandler(GameServices.RESPONSE resp, GameServicesData data = null);
    /// <summary>
    /// Single public delegate that every reply goes through; with no listener assigned,
    /// SendResponse drops the reply silently.
    /// </summary>
    public MessageHandler mMessageHandler;
    private IAPManager mIapManager;

    /// <summary>
    /// Shared result buffer created in Start; each successful query overwrites only its own field,
    /// so values from earlier replies stay in place until replaced.
    /// </summary>
    public GameServicesData mGsData;
    public string mDeviceId;
    /// <summary>
    /// Handed to the rate popup in ShowRateUs; being public, this and androidAppUrl can be changed
    /// in the Inspector.
    /// </summary>
    public string appleId = "itms-apps://itunes.apple.com/idAPPLE_APP_ID?mt=8";
    public string androidAppUrl = "market://details?id=ANDROID_APP_ID";

    /// <summary>
    /// Set only by a successful device authentication; OnGameSparksAvailable checks it so a
    /// reconnect does not authenticate again once a user id is known.
    /// </summary>
    private bool mInitialized;

    private string mFbName;

    /// <summary>
    /// Plain holder of everything the service hands back; listeners read it when a success code
    /// arrives with it.
    /// </summary>
    public class GameServicesData {
        public string profileJson;              //json encoded savegame data
        /// <summary>
        /// A property missing from the save query keeps the previous value here (0 on a fresh
        /// instance).
        /// </summary>
        public int profileVersion;              //version of the profile saved in db.  used to determine if a save is needed at login
        public string aircraftDbJson;           //downloaded json of new aircraft db
        public string purchaseDbJson;           //downloaded json of new purchase db
        public string missionDbJson;            //downloaded json of new mission db
        public string customerServiceJson;      //downloaded json of customer service queries
        public string fbAccessToken;            //access token from facebook on login and token refresh
        public long serverDateTime;             //current ms date/time
        public string deviceId;

        public PurchasablesInfo lastPurchasedItem;  //Last item local player attempted to purchase
        public string jsonResponse;                 //response json from game server
        public string json;
        public string errorMsg;
    }

    private static GameServices _instance;
    /// <summary>
    /// Returns the instance Start assigned, or falls back to a scene search when accessed before
    /// Start has run; yields null if no GameServices object exists in the scene.
    /// </summary>
    public static GameServices Instance {
        get {
            if (_instance == null) {
                _instance = (GameServices)FindObjectOfType(typeof(GameServices));
            }
            return _instance;
        }
    }

    /// <summary>
    /// Order matters: mGsData must exist before any callback fires, and the GameSparks callbacks
    /// are registered before authentication so an availability change during startup is not missed.
    /// </summary>
    private void Start() {
        _instance = this;
        mIapManager = IAPManager.Instance;

        mGsData = new GameServicesData();

        //Register our callbacks
        GSMessageHandler._AllMessages = HandleGSMessageReceived;
        // When GameSparks becomes available later, OnGameSparksAvailable starts device
        // authentication instead of this method.
        GS.GameSparksAvailable = OnGameSparksAvailable;

        mIapManager.Initialize();

        // Facebook setup finishes asynchronously; OnInitComplete then refreshes the token and
        // sends the Begin Game analytics event.
        FB.Init(OnInitComplete, OnHideUnity, null);
        
        // Covers the case where the connection is already up at startup; otherwise authentication
        // waits for OnGameSparksAvailable.
        if (GS.Available) {
            DeviceAuthAsync();
        }
    }

    public bool IsInitialized() {
        return mInitialized;
    }

    private void OnInitComplete() {
        // The refresh runs asynchronously; the current token, if any, is stored right away below,
        // and OnRefreshTokenComplete may replace it with the refreshed one.
        FB.Mobile.RefreshCurrentAccessToken(OnRefreshTokenComplete);
        if (AccessToken.CurrentAccessToken != null) {
            mGsData.fbAccessToken = AccessToken.CurrentAccessToken.ToString();
        }

        // The Begin Game analytics event therefore goes out only after Facebook initialization
        // completes.
        StoreBeginGame();
    }

    private void OnRefreshTokenComplete(IAccessTokenRefreshResult res) {
        // A refreshed token is stored only when both a current token and a token in the result
        // exist; otherwise the value set in OnInitComplete stays.
        if (AccessToken.CurrentAccessToken != null && res != null && res.AccessToken != null) {
            mGsData.fbAccessToken = res.AccessToken.ToString();
        }
    }

    private void OnHideUnity(bool isGameShown) {

    }

    private void OnGameSparksAvailable(bool isReady) {
        // Only a ready signal before the first successful authentication triggers a request; a
        // failed authentication leaves mInitialized false, so the next ready signal tries again.
        if (isReady && !mInitialized) {
            DeviceAuthAsync();
        }
    }

    void HandleGSMessageReceived(GameSparks.Api.Messages.GSMessage message) {
        Debug.Log(message);
    }

    /// <summary>
    /// Central dispatch for all reply callbacks; a null check keeps replies from throwing when
    /// nothing is listening.
    /// </summary>
    private void SendResponse(RESPONSE resp, GameServicesData data = null) {
        if (mMessageHandler != null) {
            mMessageHandler(resp, data);
        }
    }

    public void DeviceAuthAsync() {
        new DeviceAuthenticationRequest().Send(OnDeviceAuthResponse);
    }

    /// <summary>
    /// Every authentication error is reported as AUTH_USER_INVALID; the error JSON is only written
    /// to the log.
    /// </summary>
    private void OnDeviceAuthResponse(AuthenticationResponse response) {
        if (response.HasErrors) {
            Debug.Log(response.JSONString);
            SendResponse(RESPONSE.AUTH_USER_INVALID);
            return;
        }
        // The GameSparks user id becomes the device id later sent with both customer-service
        // requests.
        mDeviceId = response.JSONData["userId"].ToString();

        mInitialized = true;
        SendResponse(RESPONSE.AUTH_SUCCESS);
    }

    public void CreateAccountAsync(string username, string password, string displayName) {
        new RegistrationRequest().SetUserName(username).SetPassword(password).SetDisplayName(displayName).Send(OnCreateAccountResponse);
    }

    

    private void OnCreateAccountResponse(RegistrationResponse response) {
        if (response.HasErrors) {
            SendResponse(RESPONSE.REG_FAILED);
        } else {
            SendResponse(RESPONSE.REG_SUCCESS);
        }
        
    }

    public void LoginAsync(string username, string password) {
        new AuthenticationRequest().SetUserName(username).SetPassword(password).Send(OnLoginResponse);
    }

    private void OnLoginResponse(AuthenticationResponse response) {
        if (response.HasErrors) {
            SendResponse(RESPONSE.LOGIN_FAILED);
        } else {
            SendResponse(RESPONSE.LOGIN_SUCCESS);
        }
    }

    /// <summary>
    /// The version travels with the save data so the stored profile carries the number that later
    /// comes back in profileVersion.
    /// </summary>
    public void PushSaveDataAsync(string jsonData, int version) {
        new LogEventRequest_STORE_PLAYER().Set_VERSION(version).Set_PLAYER_DATA(jsonData).Send(OnStorePlayerResponse);
    }

    private void OnStorePlayerResponse(LogEventResponse response) {
        if (response.HasErrors) {
            SendResponse(RESPONSE.STORE_PLAYER_FAILED);
        } else {
            SendResponse(RESPONSE.STORE_PLAYER_SUCCESS);
        }
    }

    public void PullPurchDataAsync() {
        // Only the first two dot-separated parts of the app version select the purchase data; for
        // version 1.4.2 the server receives 1_4. The version string needs at least one dot for
        // ver[1] to exist.
        var ver = Application.version.Split(new char[] { '.' });      //first 2 octets are significant
        new LogEventRequest_PURCHASABLE_VERSION_QUERY().Set_version(ver[0] + "_" + ver[1]).Send(OnPullPurchDataResponse);
    }

    private void OnPullPurchDataResponse(LogEventResponse response) {
        if (response.HasErrors) {
            SendResponse(RESPONSE.PURCHDB_QUERY_FAILED);
            return;
        }

        // The server script's payload is reparsed with LitJson to reach the named entry inside it.
        GSData scriptData = response.JSONData["scriptData"] as GSData;
        JsonData jd = JsonMapper.ToObject(scriptData.JSON);

        // A null purchData entry is reported as a failed query rather than stored.
        if (jd["purchData"] == null) {
            SendResponse(RESPONSE.PURCHDB_QUERY_FAILED);
            return;
        }
        
        // The entry is stored back as a JSON string; listeners deserialize it themselves from
        // purchaseDbJson.
        mGsData.purchaseDbJson = JsonMapper.ToJson(jd["purchData"]);
        SendResponse(RESPONSE.PURCHDB_QUERY_SUCCESS, mGsData);
    }

    public void PullMissionDataAsync() {
        // Same version selection as PullPurchDataAsync: version 2.0.5 asks for the 2_0 mission
        // data.
        var ver = Application.version.Split(new char[] { '.' });      //first 2 octets are significant
        new LogEventRequest_MISSIONS_VERSION_QUERY().Set_version(ver[0] + "_" + ver[1]).Send(OnPullMissionDataResponse);
    }

    /// <summary>
    /// Reply handled by OnPullSaveDataResponse, which fills profileJson and profileVersion.
    /// </summary>
    public void PullPlayerDataAsync() {
        new LogEventRequest_PLAYER_DATA_QUERY().Send(OnPullSaveDataResponse);
    }

    public void GetTimeAsync() {
        new LogEventRequest_QUERY_DATETIME().Send(OnGetTimeResponse);
    }

    /// <summary>
    /// Fills serverDateTime from the dateTime entry of the server script's data; a missing entry or
    /// a request error gives TIME_QUERY_FAILED and leaves the previous value.
    /// </summary>
    void OnGetTimeResponse(LogEventResponse response)
    {
        if (response.HasErrors)
        {
            SendResponse(RESPONSE.TIME_QUERY_FAILED);
            return;
        }
        GSData scriptData = response.JSONData["scriptData"] as GSData;
        JsonData jd = JsonMapper.ToObject(scriptData.JSON);

        if (jd["dateTime"] == null)
        {
            SendResponse(RESPONSE.TIME_QUERY_FAILED);
            return;
        }

        jd.ReadLong(ref mGsData.serverDateTime, "dateTime");

        SendResponse(RESPONSE.TIME_QUERY_SUCCESS, mGsData);
    }

    /// <summary>
    /// Does nothing when the downloadable is already in the ready state, so neither the new
    /// callback is set nor is it invoked in that case. A null callback keeps any callback already
    /// set on the downloadable.
    /// </summary>
    public void GetDownloadable(GSDownloadable downloadable, GSDownloadable.OnComplete callback = null) {
        if (downloadable.GetStatus() == GSDownloadable.STATUS.GS_READY) {
            return;
        }

        if (callback != null) {
            downloadable.SetCallback(callback);
        }
        // Resolution and download run as coroutines on this component, so disabling or destroying
        // it stops them.
        StartCoroutine(ResolveDownloadableUrl(downloadable));
    }

    private IEnumerator ResolveDownloadableUrl(GSDownloadable downloadable) { 
        // The status is set before sending so the polling loop below waits until the
        // downloadable's own response handler changes it.
        downloadable.SetStatus(GSDownloadable.STATUS.GS_RESOLVING_URL);
        new GetDownloadableRequest().SetShortCode(downloadable.GetShortCode()).Send((downloadable.OnDownloadableUrlResponse));
        //Wait until the url is resolved or an error occurs.
        while (downloadable.GetStatus() == GSDownloadable.STATUS.GS_RESOLVING_URL)
            yield return null;

        //If our status is not ready for download we ran into an error.
        if (downloadable.GetStatus() != GSDownloadable.STATUS.GS_RESOLVED_URL) {
            // Any status other than resolved after the wait, such as an error state, reports
            // failure through the downloadable's callback and skips the download.
            downloadable.CallCallback(false);
            yield break;
        }

        //Download the downloadable!
        StartCoroutine(downloadable.Download());
        yield return null;
    }

    void OnDownloadableResponse(GetDownloadableResponse response) {
        if (response.HasErrors) {
            return;
        }

        //start another coroutine to download bundle
        StartCoroutine(DownloadFile(response.Url));
    }

    /// <summary>
    /// Waits on the WWW request until it finishes before reading the asset bundle from it.
    /// </summary>
    IEnumerator DownloadFile(string urlPath) {
        WWW www = new WWW(urlPath);

        yield return www;
        AssetBundle bundle;
        bundle = www.assetBundle;

        yield break;
    }

    /// <summary>
    /// Same pattern as the purchase reply: a request error or a null missionData entry fails,
    /// otherwise the entry is stored as JSON in missionDbJson.
    /// </summary>
    private void OnPullMissionDataResponse(LogEventResponse response) {
        if (response.HasErrors) {
            SendResponse(RESPONSE.MISSIONDB_QUERY_FAILED);
            return;
        }

        GSData scriptData = response.JSONData["scriptData"] as GSData;
        JsonData jd = JsonMapper.ToObject(scriptData.JSON);

        if (jd["missionData"] == null) {
            SendResponse(RESPONSE.MISSIONDB_QUERY_FAILED);
            return;
        }

        mGsData.missionDbJson = JsonMapper.ToJson(jd["missionData"]);

        SendResponse(RESPONSE.MISSIONDB_QUERY_SUCCESS, mGsData);
    }

    /// <summary>
    /// playerData is copied as a string, not re-serialized, so profileJson holds exactly what the
    /// server stored through PushSaveDataAsync.
    /// </summary>
    private void OnPullSaveDataResponse(LogEventResponse response) {
        if (response.HasErrors) {
            SendResponse(RESPONSE.PLAYER_QUERY_FAILED);
            return;
        }

        GSData scriptData = response.JSONData["scriptData"] as GSData;
        JsonData jd = JsonMapper.ToObject(scriptData.JSON);

        if (jd["playerData"] == null) {
            SendResponse(RESPONSE.PLAYER_QUERY_FAILED);
            return;
        }

        //Save this string out
        jd.ReadString(ref mGsData.profileJson, "playerData");

        // The version key is optional; without it the check skips the read and profileVersion
        // keeps its earlier value.
        if (jd.Keys.Contains("version")) {
            jd.ReadInt(ref mGsData.profileVersion, "version");
        }

        SendResponse(RESPONSE.PLAYER_QUERY_SUCCESS, mGsData);
    }

    /// <summary>
    /// Version 3.1.0 requests the 3_1 aircraft data; the reply fills aircraftDbJson.
    /// </summary>
    public void PullAircraftDataAsync() {
        var ver = Application.version.Split(new char[] { '.' });      //first 2 octets are significant
        new LogEventRequest_AIRCRAFT_VERSION_QUERY().Set_version(ver[0] + "_" + ver[1]).Send(OnPullAircraftDataResponse);
    }

    private void OnPullAircraftDataResponse(LogEventResponse response) {
        if (response.HasErrors) {
            SendResponse(RESPONSE.AIRCRAFTDB_QUERY_FAILED);
            return;
        }

        GSData scriptData = response.JSONData["scriptData"] as GSData;
        JsonData jd = JsonMapper.ToObject(scriptData.JSON);

        if (jd["aircraftData"] == null) {
            SendResponse(RESPONSE.AIRCRAFTDB_QUERY_FAILED);
            return;
        }
        
        mGsData.aircraftDbJson = JsonMapper.ToJson(jd["aircraftData"]);
        SendResponse(RESPONSE.AIRCRAFTDB_QUERY_SUCCESS, mGsData);
    }

    /// <summary>
    /// Sends one score event; the reply only says whether it was accepted.
    /// </summary>
    public void SubmitNewScore(int score) {
        new LogEventRequest_LEVEL1_SCORE().Set_SCORE(score).Send(OnNewScoreResponse);
    }

    private void OnNewScoreResponse(LogEventResponse response) {
        if (response.HasErrors) {
            SendResponse(RESPONSE.NEW_SCORE_FAILED);
        } else {
            SendResponse(RESPONSE.NEW_SCORE_SUCCESS);
        }
    }

    public void GetScores() {
        // Asks for up to 10 entries, but OnGetScoresResponse passes no entries on, only the
        // success or failure code.
        new LeaderboardDataRequest_LEVEL1_LEADERBOARD().SetEntryCount(10).Send(OnGetScoresResponse);
    }

    /// <summary>
    /// Both customer-service requests send mDeviceId, which is only set after device authentication
    /// succeeds.
    /// </summary>
    public void ServiceRequestAck() {
        new LogEventRequest_CUSTOMER_SERVICE_ACK().Set_deviceId(mDeviceId).Send(OnCustomerServiceAckResponse);
    }

    public void ServiceRequestCheck() {
        new LogEventRequest_CUSTOMER_SERVICE().Set_deviceId(mDeviceId).Send(OnCustomerServiceResponse);
    }

    private void OnCustomerServiceResponse(LogEventResponse response) {
        if (response.HasErrors) {
            SendResponse(RESPONSE.ACHIEVEMENT_FAILED);
            return;
        }

        GSData scriptData = response.JSONData["scriptData"] as GSData;
        JsonData jd = JsonMapper.ToObject(scriptData.JSON);

        // A null customerService entry means nothing is waiting and gives CUSTOMER_SERVICE_NULL
        // rather than a failure.
        if (jd["customerService"] == null) {
            SendResponse(RESPONSE.CUSTOMER_SERVICE_NULL);
            return;
        }
        mGsData.customerServiceJson = JsonMapper.ToJson(jd["customerService"]);
        // No data object is passed with this code; listeners read mGsData.customerServiceJson
        // directly.
        SendResponse(RESPONSE.CUSTOMER_SERVICE_AVAIL);
    }

    private void OnCustomerServiceAckResponse(LogEventResponse response) {
    }

    private void OnGetScoresResponse(LeaderboardDataResponse_LEVEL1_LEADERBOARD response) {
        if (response.HasErrors) {
            SendResponse(RESPONSE.GET_SCORES_FAILED);
        } else {
            SendResponse(RESPONSE.GET_SCORES_SUCCESS);
        }
    }

    /// <summary>
    /// Passes straight through to IAPManager; the outcome arrives through the given callback, not
    /// through mMessageHandler.
    /// </summary>
    public void RestorePurchases(IAPManager.OnRestorePurchasesComplete callback) {
        mIapManager.RestorePurchases(callback);
    }

    /// <summary>
    /// Returns false without starting anything when the purchase manager is not ready; true only
    /// means BuyProduct was called, not that the purchase finished.
    /// </summary>
    public bool PurchaseItem(uint itemUuid) {
        if (!mIapManager.IsReadyToPurchase()) {
            return false;
        }

        mIapManager.BuyProduct(itemUuid);
        return true;
    }

    public void AchievementA() {
        new LogEventRequest_AWARD_ACH1().Send(OnAchievementResponse);
    }

    private void OnAchievementResponse(LogEventResponse response) {
        if (response.HasErrors) {
            SendResponse(RESPONSE.ACHIEVEMENT_FAILED);
        } else {
            SendResponse(RESPONSE.ACHIEVEMENT_SUCCESS);
        }
    }

    /// <summary>
    /// Returns silently when Facebook is not initialized; the name arrives later through
    /// NameCallBack, so callers poll FbHasName.
    /// </summary>
    public void FbGetNameAsync() {
        if (!FB.IsInitialized) {
            return;
        }
        FB.API("me?fields=name", HttpMethod.GET, NameCallBack);
    }

    /// <summary>
    /// Stays false until a name lookup succeeds, since NameCallBack ignores failed or incomplete
    /// results.
    /// </summary>
    public bool FbHasName() {
        return (!string.IsNullOrEmpty(mFbName));
    }

    public string FbGetName() {
        return mFbName;
    }

    private void NameCallBack(IGraphResult result) {
        // Any error, a missing result dictionary or a missing name key leaves mFbName unchanged.
        if (result == null || !String.IsNullOrEmpty(result.Error) || result.ResultDictionary == null || !result.ResultDictionary.ContainsKey("name")) {
            return;
        }
        var name = result.ResultDictionary["name"].ToString();
        mFbName = name;
        Debug.Log("fbName: " + name);
    }

    /// <summary>
    /// Failure details go into mGsData.errorMsg, but the FB_LOGIN_FAILED code is sent without the
    /// data object, so listeners read the field directly.
    /// </summary>
    public void FbLoginAsync() {
        if (!FB.IsInitialized) {
            mGsData.errorMsg = "Fb is not initialized.";
            SendResponse(RESPONSE.FB_LOGIN_FAILED);
            return;
        }
        Debug.Log("calling login publish permissions");
        // Login asks for publish_actions, the same permission FbIsLoggedIn checks.
        FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, OnFbLoginResult);  
    }

    public void FbLogout() {
        FB.LogOut();
    }

    /// <summary>
    /// A Facebook session alone is not enough: true only when the current token includes
    /// publish_actions, so a login without that permission reports false.
    /// </summary>
    public bool FbIsLoggedIn() {
        bool permissions = false;
        if (!FB.IsLoggedIn) {
            return false;
        }
        
        
        // Reached only when FB.IsLoggedIn is true, where a current access token is expected to
        // exist.
        foreach (string perm in AccessToken.CurrentAccessToken.Permissions) {
            if (perm == "publish_actions") {
                permissions = true;
                break;
            }
        }
        return permissions;
    }

    /// <summary>
    /// Appends the rank number and .html to a fixed page path, so rankId 3 shares the page named
    /// rank3.html.
    /// </summary>
    public void FbShareRankUpPost(int rankId) {
        FbSharePost("http://files.flightgame.example/facebook/ranks/rank" + rankId + ".html");
    }

    public void FbShareMissionResults(string missionUuid) {
        FbSharePost("http://files.flightgame.example/facebook/missions/mission" + missionUuid + ".html");
    }

    /// <summary>
    /// new Uri throws UriFormatException for a malformed link before anything is shared; every
    /// other FeedShare argument is empty or null.
    /// </summary>
    public void FbSharePost(string link) {
        Debug.Log("calling feedshare: " + link);
        FB.FeedShare(String.Empty,
        new Uri(link),
        String.Empty,
        String.Empty,
        String.Empty,
        null,
        String.Empty,
        OnFbSharePostResponse);
    }

    private void OnFbSharePostResponse(IResult result) {
        Debug.Log(result.RawResult);
    }

    /// <summary>
    /// A null result returns before either login code is sent, so listeners get no reply in that
    /// case.
    /// </summary>
    private void OnFbLoginResult(IResult result) {
        Debug.Log("FB Result: " + (result == null ? "null" : result.GetType().Name));
        // Branches are checked in order: an error wins over cancellation, and only a non-empty raw
        // result with neither counts as success.
        if (result == null) { return; }
        Debug.Log("FB Result 2: " + (String.IsNullOrEmpty(result.RawResult) ? "empty" : "received"));
        // Some platforms return the empty string instead of null.
        if (!String.IsNullOrEmpty(result.Error)) {
            mGsData.errorMsg = "Error Response:\n" + result.Error;
        } else if (result.Cancelled) {
            mGsData.errorMsg = "Cancelled Response:\n" + result.RawResult;
        } else if (!String.IsNullOrEmpty(result.RawResult)) {
            // errorMsg is also written on success, holding the raw response text.
            mGsData.errorMsg = "Success Response:\n" + result.RawResult;
            SendResponse(RESPONSE.FB_LOGIN_SUCCESS);
            return;
        } else {
            mGsData.errorMsg = "Empty Response\n";
        }
        SendResponse(RESPONSE.FB_LOGIN_FAILED);
    }

    /// <summary>
    /// Each button's choice is forwarded through MsgRateResponse.Send, not through mMessageHandler.
    /// </summary>
    public void ShowRateUs() {
        MNRateUsPopup popup = new MNRateUsPopup("Like this game?", "Please rate to support our game!", "Rate App", "No, Thanks", "Later");
        popup.SetAppleId(appleId);
        popup.SetAndroidAppUrl(androidAppUrl);
        popup.AddDeclineListener(OnRateDeclined);
        popup.AddRemindListener(OnRateLater);
        popup.AddRateUsListener(OnRateAccepted);
        // Dismissing the popup counts the same as choosing Later.
        popup.AddDismissListener(OnRateLater);
        popup.Show();
    }

    private void OnRateDeclined() {
        MsgRateResponse.Send(MsgRateResponse.RESPONSE.R_DECLINED);
    }
    private void OnRateAccepted() {
        MsgRateResponse.Send(MsgRateResponse.RESPONSE.R_ACCEPTED);
    }

    private void OnRateLater() {
        MsgRateResponse.Send(MsgRateResponse.RESPONSE.R_LATER);
    }

    /// <summary>
    /// Every Store method sends one analytics event named by its key; the key and attribute strings
    /// are sent verbatim, so renaming one changes what gets recorded for that event.
    /// </summary>
    public void StoreBeginGame() {
        new AnalyticsRequest().SetKey("Begin Game").Send(OnAnalyticsResponse);
    }

    public void StoreFirstTimeStartup() {
        new AnalyticsRequest().SetKey("First Time Startup").Send(OnAnalyticsResponse);
    }

    /// <summary>
    /// Each attribute is a key-value pair in the event data; the same pattern repeats in the Store
    /// methods below.
    /// </summary>
    public void StoreBuyDrops(int numDrops, int silver, int gold, int totStars) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("Amount", numDrops);
        data.AddNumber("Silver", silver);
        data.AddNumber("Gold", gold);
        data.AddNumber("Total Stars", totStars);
        new AnalyticsRequest().SetKey("Add Drops").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreOpenCrate(int spot, int silver, int gold, int totStars, uint uuid) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("Spot", spot);
        data.AddNumber("Uuid", uuid);
        data.AddNumber("Silver", silver);
        data.AddNumber("Gold", gold);
        data.AddNumber("Total Stars", totStars);
        new AnalyticsRequest().SetKey("Open Crate").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreBuyGold(int amount) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("Amount", amount);
        new AnalyticsRequest().SetKey("Buy Gold").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreBuyPlane(uint uuid, string planeName, int silver, int gold, int totStars) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("Uuid", uuid);
        data.AddString("Plane Name", planeName);
        data.AddNumber("Silver", silver);
        data.AddNumber("Gold", gold);
        data.AddNumber("Total Stars", totStars);
        new AnalyticsRequest().SetKey("Buy Plane").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreBuyUpgrade(uint uuid, string planeName, string upgradeName, bool useGold, int silver, int gold, int totStars ) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("Uuid", uuid);
        data.AddString("Plane Name", planeName);
        data.AddString("Upgrade Name", upgradeName);
        data.AddBoolean("Used Gold", useGold);
        data.AddNumber("Profile Silver", silver);
        data.AddNumber("Profile Gold", gold);
        data.AddNumber("Total Stars", totStars);
        new AnalyticsRequest().SetKey("Buy Upgrade").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreWatchAd(int silver, int drops, int pct, int profSilver, int profGold, int totStars) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("Silver Award", silver);
        data.AddNumber("Drop Award", drops);
        data.AddNumber("Pct Award", pct);
        data.AddNumber("Profile Silver", profSilver);
        data.AddNumber("Profile Gold", profGold);
        data.AddNumber("Total Stars", totStars);
        new AnalyticsRequest().SetKey("Watch Scramble Bonus").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreBuyScrambleBonus(int qty, int silver, int gold, int totStars) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("Scramble Qty", qty);
        data.AddNumber("Silver", silver);
        data.AddNumber("Gold", gold);
        data.AddNumber("Total Stars", totStars);
        new AnalyticsRequest().SetKey("Buy Scramble Reward").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreBuyMission(string uuid, string mission, int region, int seq, int silver, int gold, int totStars) {
        GSRequestData data = new GSRequestData();
        data.AddString("Uuid", uuid);
        data.AddString("Mission Name", mission);
        data.AddNumber("Region", region);
        data.AddNumber("Seq", seq);
        data.AddNumber("Profile Silver", silver);
        data.AddNumber("Profile Gold", gold);
        data.AddNumber("Total Stars", totStars);
        new AnalyticsRequest().SetKey("Buy Mission").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreUnlockedPlane(uint planeUuid) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("PlaneUuid", planeUuid);
        new AnalyticsRequest().SetKey("Unlocked Plane").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreStartedMission(int region, int mission, int totStars) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("RegionId", region);
        data.AddNumber("MissionId", mission);
        data.AddNumber("Total Stars", totStars);
        new AnalyticsRequest().SetKey("Started Mission").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreStartedScramble(int region, int mission) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("RegionId", region);
        data.AddNumber("MissionId", mission);
        new AnalyticsRequest().SetKey("Started Scramble").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreBuyScramble(string uuid, string name, int silver, int gold, int totStars)
    {
        GSRequestData data = new GSRequestData();
        data.AddString("Uuid", uuid);
        data.AddString("Mission", name);
        data.AddNumber("Silver", silver);
        data.AddNumber("Gold", gold);
        data.AddNumber("Total Stars", totStars);
        new AnalyticsRequest().SetKey("Buy Scramble").SetData(data).Send(OnAnalyticsResponse);
    }
    /// <summary>
    /// reasonFail defaults to -1 and is always sent, so events from callers that omit it carry -1
    /// under ReasonFail.
    /// </summary>
    public void StoreFailedMission(int region, int mission, float timeInMission, int silver, int gold, bool star1, bool star2, bool star3, bool star4, bool star5, int totStars, int reasonFail = -1) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("RegionId", region);
        data.AddNumber("MissionId", mission);
        data.AddNumber("TimeInMission", timeInMission);
        data.AddNumber("Silver", silver);
        data.AddNumber("Gold", gold);
        data.AddBoolean("Stars1", star1);
        data.AddBoolean("Stars2", star2);
        data.AddBoolean("Stars3", star3);
        data.AddBoolean("Stars4", star4);
        data.AddBoolean("Stars5", star5);
        data.AddNumber("Total Stars", totStars);
        data.AddNumber("ReasonFail", reasonFail);
        new AnalyticsRequest().SetKey("Mission Failed").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreCompletedMission(int region, int mission, float timeInMission, int numStars, int slvEarned, int silver, int gold, bool star1, bool star2, bool star3, bool star4, bool star5, int totStars) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("RegionId", region);
        data.AddNumber("MissionId", mission);
        data.AddNumber("TimeInMission", timeInMission);
        data.AddNumber("Silver", silver);
        data.AddNumber("Gold", gold);
        data.AddNumber("SilverEarned", slvEarned);
        data.AddNumber("StarsEarned", numStars);
        data.AddBoolean("Stars1", star1);
        data.AddBoolean("Stars2", star2);
        data.AddBoolean("Stars3", star3);
        data.AddBoolean("Stars4", star4);
        data.AddBoolean("Stars5", star5);
        data.AddNumber("Total Stars", totStars);
        new AnalyticsRequest().SetKey("Completed Mission").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreDailyReward(int rewardId, int reward) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("Reward Id", rewardId);
        data.AddNumber("Reward", reward);
        new AnalyticsRequest().SetKey("Daily Reward").SetData(data).Send(OnAnalyticsResponse);
    }

    public void StoreCompletedScramble(int region, int mission, float timeInMission, int earnings) {
        GSRequestData data = new GSRequestData();
        data.AddNumber("RegionId", region);
        data.AddNumber("MissionId", mission);
        data.AddNumber("TimeInMission", timeInMission);
        data.AddNumber("Earnings", earnings);
        new AnalyticsRequest().SetKey("Completed Scramble").SetData(data).Send(OnAnalyticsResponse);
    }

    /// <summary>
    /// Shared by all analytics events, so a listener sees ANALYTICS_SUCCESS or ANALYTICS_FAILED
    /// without learning which event it was.
    /// </summary>
    private void OnAnalyticsResponse(AnalyticsResponse response) {
        if (response.HasErrors) {
            SendResponse(RESPONSE.ANALYTICS_FAILED);
        } else {
            SendResponse(RESPONSE.ANALYTICS_SUCCESS);
        }
    }
}
