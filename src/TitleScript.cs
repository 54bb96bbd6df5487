/*
 * Runs the title screen's startup handshake as a per-frame state machine kept in
 * mVerificationState. Initialize starts native country and push-token lookups, a social login and
 * the title music, then sets the state to UserToken. Process then advances one step each frame: it
 * sends the push-token registration once the async results arrive or a 10-second wait runs out,
 * and after that the sign request. The two network callbacks move the state forward, back to a
 * retry, or into a popup-wait state, and the popup button callbacks reset it so a later Process
 * frame tries again. A successful sign reply stores server values, saves local data, shows the
 * title button and starts an auth request; TouchNextScene then switches to the game scene.
 */
using HDDefine;
using HDNetwork;
using HDPopup;
using JallaRo;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Title scene behaviour built on SceneBase, whose overridden hooks (Initialize, Process and the
/// others) are its entry points; the public fields are assigned in the scene.
/// </summary>
public class TitleScript : SceneBase
{
    public UIWidget ScreenRect;

    public GameObject ScreenCheckObject;

    public GameObject ButtonSprite;
    public GameObject ButtonCollider;

    public Transform TitleParent;
    public GameObject TitlePrefabObject;

    /// <summary>
    /// Set on the first Process frame so PopupManager.PopupSetting runs once per instance, after
    /// Initialize rather than inside it.
    /// </summary>
    private bool popupInit;

    public UIButton TitleButton;
    public UILabel LoadingLabel;

    public UI2DSprite TitleObject;

    public GameObject[] TitleLogos;

    /// <summary>
    /// Current step of the startup handshake; Process reads it every frame, and
    /// serverRegistUUIDCallback, serverLoginCallback and NetworkErrorPopupCallback write it.
    /// </summary>
    private HDDefine.VerificationState mVerificationState;
    /// <summary>
    /// Seconds left to wait for the country code, push token and social connection before
    /// registration goes ahead anyway; set to 10 in Initialize and counted down only while the
    /// state is UserToken.
    /// </summary>
    private float waitTime;

    /// <summary>
    /// Counts VocPopup openings from BlockYes so that popup is created at most once.
    /// </summary>
    private int vocCount;

    protected override void Initialize()
    {
        Application.targetFrameRate = 60;

        mVerificationState = HDDefine.VerificationState.None;

        // The result comes back through the callback, possibly later; the flag it sets is one of
        // the three conditions Process waits for in UserToken.
        HDNative.GetCountry((string locale) =>
        {
            DataManager.instance.mCountryCode = locale;
            Debug.LogFormat("C#: GetCountry {0}", locale);

            DataManager.instance.mCountryCodeFlag = true;
        });

        // Same pattern as the country lookup: the callback fills in the token and mGCMInitFlag,
        // and Process polls the flag.
        HDNative.GetPushToken((string token) =>
        {
            Debug.LogFormat("C#: GetPushToken : {0}", token);

            DataManager.instance.mToken = token;

            DataManager.instance.mGCMInitFlag = true;
        });

        // Local data is set up and read before the screen size and the country-based logo choice
        // below, which both go through DataManager.
        DataManager.instance.LocalDataInitialize();
        DataManager.instance.ReadDataFile(false);

        // ScreenSize is stored from the ScreenRect widget and then used right away to size
        // TitleObject.
        DataManager.instance.ScreenSize = new Vector2(ScreenRect.width, ScreenRect.height);

        ScreenCheckObject.SetActive(false);

        // Stretches the title image to the stored screen size; the float-to-int cast truncates, so
        // a width of 1280.6 becomes 1280.
        TitleObject.width = (int)DataManager.instance.ScreenSize.x;
        TitleObject.height = (int)DataManager.instance.ScreenSize.y;

        // The title button and loading label stay hidden until a sign reply with result 0, -2, -4
        // or -7 shows them.
        TitleButton.gameObject.SetActive(false);
        LoadingLabel.gameObject.SetActive(false);

        // Hides every logo first so that exactly one is visible after the switch.
        for (int i = 0; i < TitleLogos.Length; i++)
        {
            TitleLogos[i].SetActive(false);
        }

        // Chooses by the enum m_eCountryCode, not by the string the GetCountry callback writes; KR
        // uses index 0, JP 1, TW and CN share 2, and every other code uses 3, so TitleLogos needs
        // at least four entries.
        switch (DataManager.instance.m_eCountryCode)
        {
            case HDDefine.HDCountryCode.KR:
                TitleLogos[0].SetActive(true);
                break;
            case HDDefine.HDCountryCode.JP:
                TitleLogos[1].SetActive(true);
                break;
            case HDDefine.HDCountryCode.TW:
            case HDDefine.HDCountryCode.CN:
                TitleLogos[2].SetActive(true);
                break;
            default:
                TitleLogos[3].SetActive(true);
                break;
        }

        // Completion of this login is read back through m_bConnectCompleteFlag in the UserToken
        // step.
        TorsaZa.SocialManager.instance.Login(SocialType.GooglePlay);

        waitTime = 10;

        // The sound manager is initialized before the title BGM is played.
        SoundManager.instance.Initialize();
        SoundManager.instance.PlayBGM(eSound.TitleBGM, 1);

        // Set last, so the first Process frame starts waiting only after all the async lookups
        // above have been started.
        mVerificationState = HDDefine.VerificationState.UserToken;

        // The app check is initialized here because its GetCode value is sent in the sign request
        // later.
        Model.HDAppCheck.Init();
    }

    /// <summary>
    /// Runs every frame: one-time popup setup, Android back-key handling, then one step of the
    /// handshake.
    /// </summary>
    protected override void Process()
    {
        if (!popupInit)
        {
            PopupManager.instance.PopupSetting();
            popupInit = true;
        }

        // On Android the Escape key is the back button; a press opens the back-key popup check
        // unless any of the blocking flags is set, in which case it is ignored.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (PopupManager.instance.mBlockFlag == true ||
                    DataManager.instance.mTouchBlockFlag == true ||
                    DataManager.instance.mRebirthingFlag == true ||
                    DataManager.instance.mTutorialCompleteFlag == false ||
                    TutorialManager.instance.mTutorialFlag == true ||
                    DataManager.instance.IsAbusingUser == true)
                {
                    return;
                }

                PopupManager.instance.AndroidBackKeyPopupCheck();
            }
        }

        // States not handled here, such as RegistUUID and Signing, are waiting for a network
        // callback, so the frame does nothing for them.
        switch (mVerificationState)
        {
            case HDDefine.VerificationState.UserToken:
                {
                    // At the 60 fps cap deltaTime is about 0.0167, so if the three flags never all
                    // arrive the wait ends after roughly 600 frames, about 10 seconds.
                    waitTime -= Time.deltaTime;
                    if ((DataManager.instance.mGCMInitFlag == true && DataManager.instance.mCountryCodeFlag == true &&
                         TorsaZa.SocialManager.instance.m_bConnectCompleteFlag == true) || waitTime <= 0)
                    {
                        // Touch is blocked while the registration request is in flight;
                        // serverRegistUUIDCallback releases it.
                        DataManager.instance.TouchBlock(true, true);

                        // The state changes before the request is sent so later frames do not send
                        // it again while the reply is pending.
                        mVerificationState = HDDefine.VerificationState.RegistUUID;
                        NetworkManager.instance.Web_Request(new Web_RegistPushToken(serverRegistUUIDCallback),
                            false);
                    }
                }
                break;

            case HDDefine.VerificationState.RegistGuidePopupWait:
                {
                    // The popup-wait states run every frame, so the null check keeps a single
                    // error popup open; its button calls NetworkErrorPopupCallback, which moves
                    // the state back to a retry.
                    if (PopupManager.instance.GetPopup<SelectPopup>(PopupType.SelectPopup) == null)
                    {
                        SelectPopup popup = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
                        popup.Setting(HDTextLanguage.TextManager.instance.GetText("NetworkErrorTitleText"),
                                      HDTextLanguage.TextManager.instance.GetText("NetworkErrorCommentText"),
                                      true,
                                      NetworkErrorPopupCallback,
                                      null,
                                      false);
                    }
                }
                break;

            case HDDefine.VerificationState.SignTry:
                {
                    // Blocked here and released at the top of serverLoginCallback.
                    DataManager.instance.TouchBlock(true, true);

                    // The query carries the unique ID, action count, last server token, version
                    // and OS, play time, app check code, logger and cash counters; placeholders
                    // {0} to {15} must match the sixteen arguments in the same order.
                    string strCheckServerURL = string.Format("{0}?uuid={1}&action_count={2}&token={3}&appversion={4}&os={5}&playtime={6}&code={7}&logger={8}&nowcash={9}&getcash={10}&usedcash={11}&buycash={12}&ij={13}&sp={14}&purchase_count={15}",
                                                             Common.commonURL + "sign/",
                                                             DataManager.instance.UniqueID,
                                                             DataManager.instance.sActionCount.Value,
                                                             DataManager.instance.mServerConfirmToken,
                                                             Common.Version, Common.DeviceOS,
                                                             DataManager.instance.sTotalPlayLongTime.Value,
                                                             Model.HDAppCheck.GetCode(),
                                                             NativeManager.Logger,
                                                             DataManager.instance.sCash.Value,
                                                             DataManager.instance.sGetTotalMagicStone.Value,
                                                             DataManager.instance.sUseTotalMagicStone.Value,
                                                             DataManager.instance.sBuyTotalMagicStone.Value,
                                                             DataManager.instance.ijCount.Value,
                                                             DataManager.instance.spCount.Value,
                                                             DataManager.instance.pcCount.Value);
                    // The reply arrives in serverLoginCallback as a network code plus the raw
                    // body.
                    NetworkManager.instance.DirectWeb_Request(strCheckServerURL, serverLoginCallback);
                    // Assigned after the request call, so the callback's own state change only
                    // sticks if the callback runs after this assignment.
                    mVerificationState = HDDefine.VerificationState.Signing;
                }
                break;

            case HDDefine.VerificationState.SignGuidePopupWait:
                {
                    // Same single-popup guard as the registration wait; NetworkErrorPopupCallback
                    // maps this state back to SignTry.
                    if (PopupManager.instance.GetPopup<SelectPopup>(PopupType.SelectPopup) == null)
                    {
                        SelectPopup popup = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
                        popup.Setting(HDTextLanguage.TextManager.instance.GetText("NetworkErrorTitleText"),
                                      HDTextLanguage.TextManager.instance.GetText("NetworkErrorCommentText"),
                                      true,
                                      NetworkErrorPopupCallback,
                                      null,
                                      false);
                    }
                }
                break;
        }
    }

    protected override void LateProcess()
    {

    }

    /// <summary>
    /// Registration counts as a success only when the request reports true and UniqueID is
    /// non-empty, since the sign URL is built from that ID; otherwise the error-popup wait follows,
    /// and its button returns to UserToken.
    /// </summary>
    void serverRegistUUIDCallback(bool result)
    {
        DataManager.instance.TouchBlock(false);

        if (result == true && string.IsNullOrEmpty(DataManager.instance.UniqueID) == false)
        {
            mVerificationState = HDDefine.VerificationState.SignTry;
        }
        else
        {
            mVerificationState = HDDefine.VerificationState.RegistGuidePopupWait;
        }
    }

    /// <summary>
    /// Handles the sign reply. NetworkPoor goes straight back to SignTry, so the request is resent
    /// on the next frame, while NotReachable shows an error popup first. On success the JSON
    /// "result" code picks the branch; a body without "result" is retried like a poor network, and
    /// result codes not listed below leave the state at Signing.
    /// </summary>
    void serverLoginCallback(HDNetworkCode netCode, string strResult)
    {
        DataManager.instance.TouchBlock(false);

        switch (netCode)
        {
            case HDNetworkCode.NetworkSuccess:
                {
                    // Numeric fields below are read with ToString and then int.Parse or
                    // long.Parse, so any value that is not an integer string throws.
                    JsonData ServerData = JsonMapper.ToObject(strResult);

                    if (ServerData.Keys.Contains("result"))
                    {
                        switch (int.Parse(ServerData["result"].ToString()))
                        {
                            // 0 is a normal sign-in: it clears the abuse flag, counts one more
                            // action and reports it, stores nickname, server time and the new
                            // token, saves, shows the title button and starts HDAuth.
                            case 0:
                                {
                                    DataManager.instance.IsAbusingUser = false;

                                    // Incremented locally before Web_ActionCount is sent, and
                                    // persisted by the SaveDataFile call below.
                                    DataManager.instance.sActionCount.Value++;
                                    NetworkManager.instance.Web_Request(new Web_ActionCount(null), false);

                                    // Falls back to "empty" when the key is absent or its value is
                                    // null.
                                    DataManager.instance.mNickName = ServerData.Keys.Contains("nick") && ServerData["nick"] != null ? ServerData["nick"].ToString() : "empty";
                                    if (ServerData.Keys.Contains("time"))
                                    {
                                        // Server time seeds HDTime; without a "time" key the clock
                                        // is left as it was.
                                        HDTime.TimeInitialize(long.Parse(ServerData["time"].ToString()));
                                    }

                                    if (ServerData.Keys.Contains("token"))
                                    {
                                        // Stored so it goes out as the token parameter of the next
                                        // sign request.
                                        DataManager.instance.mServerConfirmToken =
                                        ServerData["token"].ToString();
                                    }

                                    // Saved after the counter and token changes above so they
                                    // persist.
                                    DataManager.instance.SaveDataFile();

                                    TitleButton.gameObject.SetActive(true);
                                    LoadingLabel.gameObject.SetActive(true);

                                    if (ServerData.Keys.Contains("days3"))
                                    {
                                        // Each server switch is on only when its value parses to
                                        // 1; 0, 2 or -1 all give false, and a missing key keeps
                                        // the earlier value.
                                        DataManager.instance.ServerUseDays3Flag =
                                            (int.Parse(ServerData["days3"].ToString()) == 1) ? true : false;
                                    }

                                    if (ServerData.Keys.Contains("week"))
                                    {
                                        DataManager.instance.ServerUseWeekFlag =
                                            (int.Parse(ServerData["week"].ToString()) == 1) ? true : false;
                                    }

                                    if (ServerData.Keys.Contains("daily"))
                                    {
                                        DataManager.instance.ServerUseDailyFlag =
                                            (int.Parse(ServerData["daily"].ToString()) == 1) ? true : false;
                                    }

                                    if (ServerData.Keys.Contains("autosell"))
                                    {
                                        DataManager.instance.ServerUseAutoSell =
                                            (int.Parse(ServerData["autosell"].ToString()) == 1) ? true : false;
                                    }

                                    // The auth request starts only after the local data has been
                                    // saved and the switches applied.
                                    HDModel.MonoSingleton<HDModel.HDAuth>.Instance.StartRequest();
                                }
                                break;

                            // -10 marks the user as blocked: IsAbusingUser stays true, which also
                            // makes Process ignore the back key, and the title button and label
                            // are hidden.
                            case -10:
                                {
                                    DataManager.instance.IsAbusingUser = true;

                                    TitleButton.gameObject.SetActive(false);
                                    LoadingLabel.gameObject.SetActive(false);

                                    // Its button goes to BlockYes, which opens the VocPopup once;
                                    // this popup itself is not closed there.
                                    SelectPopup popup = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
                                    popup.Setting(HDTextLanguage.TextManager.instance.GetText("BlockTitleText"),
                                                  HDTextLanguage.TextManager.instance.GetText("BlockCommentText"),
                                                  true,
                                                  BlockYes,
                                                  null,
                                                  false);
                                }
                                break;

                            // -1 hides the button and shows a network error popup whose button
                            // only closes it; the state stays at Signing, so no retry follows from
                            // this branch.
                            case -1:
                                {
                                    TitleButton.gameObject.SetActive(false);
                                    LoadingLabel.gameObject.SetActive(false);

                                    SelectPopup popup = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
                                    popup.Setting(HDTextLanguage.TextManager.instance.GetText("NetworkErrorTitleText"),
                                                  HDTextLanguage.TextManager.instance.GetText("NetworkErrorCommentText"),
                                                  true,
                                                  ErrorCallback,
                                                  null,
                                                  false);
                                }
                                break;

                            // -2 flags abuse: the local abuse counter rises and an abuse report is
                            // pushed, the action count is replaced by the server's "action_count"
                            // instead of being incremented, and the rest follows result 0 except
                            // that the token is not updated.
                            case -2:
                                {
                                    DataManager.instance.sAbusingCount.Value++;

                                    DataManager.instance.IsAbusingUser = false;
                                    Model.Slack slack = new Model.Slack();
                                    slack.PushAbusing(Model.Slack.Channel.Abusing);
                                    
                                    // The server value overwrites the local count, so a local 57
                                    // and a server 50 leave 50.
                                    DataManager.instance.sActionCount.Value = int.Parse(ServerData["action_count"].ToString());
                                    DataManager.instance.mNickName = ServerData["nick"] != null ? ServerData["nick"].ToString() : "empty";
                                    if (ServerData.Keys.Contains("time"))
                                    {
                                        HDTime.TimeInitialize(long.Parse(ServerData["time"].ToString()));
                                    }
                                    DataManager.instance.SaveDataFile();

                                    TitleButton.gameObject.SetActive(true);
                                    LoadingLabel.gameObject.SetActive(true);
                                    
                                    SelectPopup popup = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
                                    // AbusingCheckYes only closes this popup; play can continue
                                    // because the title button is already shown above.
                                    popup.Setting(HDTextLanguage.TextManager.instance.GetText("AbusingTitleText"),
                                                  HDTextLanguage.TextManager.instance.GetText("AbusingCommentText"),
                                                  true, AbusingCheckYes, null, true);


                                    if (ServerData.Keys.Contains("days3"))
                                    {
                                        DataManager.instance.ServerUseDays3Flag =
                                            (int.Parse(ServerData["days3"].ToString()) == 1) ? true : false;
                                    }

                                    if (ServerData.Keys.Contains("week"))
                                    {
                                        DataManager.instance.ServerUseWeekFlag =
                                            (int.Parse(ServerData["week"].ToString()) == 1) ? true : false;
                                    }

                                    if (ServerData.Keys.Contains("daily"))
                                    {
                                        DataManager.instance.ServerUseDailyFlag =
                                            (int.Parse(ServerData["daily"].ToString()) == 1) ? true : false;
                                    }

                                    if (ServerData.Keys.Contains("autosell"))
                                    {
                                        DataManager.instance.ServerUseAutoSell =
                                            (int.Parse(ServerData["autosell"].ToString()) == 1) ? true : false;
                                    }

                                    HDModel.MonoSingleton<HDModel.HDAuth>.Instance.StartRequest();
                                }
                                break;

                            // -4 reports a sign token error in a text popup but still shows the
                            // title button and stores nickname and time; the token, action count
                            // and server switches are left unchanged and HDAuth is not started.
                            case -4:
                                {
                                    PopupManager.instance.CreateTextPopup(HDTextLanguage.TextManager.instance.GetText("SignTokenErrorText"), false, PopupAddType.Overlap);

                                    TitleButton.gameObject.SetActive(true);
                                    LoadingLabel.gameObject.SetActive(true);

                                    DataManager.instance.mNickName = ServerData["nick"] != null ? ServerData["nick"].ToString() : "empty";
                                    if (ServerData.Keys.Contains("time"))
                                    {
                                        HDTime.TimeInitialize(long.Parse(ServerData["time"].ToString()));
                                    }
                                    DataManager.instance.SaveDataFile();
                                }
                                break;

                            // -5 hides the button and shows the emergency notice; EmergencyYes
                            // closes it and opens an external page only for KR.
                            case -5:
                                {
                                    TitleButton.gameObject.SetActive(false);
                                    LoadingLabel.gameObject.SetActive(false);

                                    SelectPopup popup = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
                                    popup.Setting(HDTextLanguage.TextManager.instance.GetText("EmergencyCheckTitleText"),
                                                    HDTextLanguage.TextManager.instance.GetText("EmergencyCheckText"),
                                                    true, EmergencyYes, null, false);
                                }
                                break;

                            // -6 is a forced update: the button stays hidden and the popup's only
                            // action is NeedUpdateYes.
                            case -6:
                                {
                                    TitleButton.gameObject.SetActive(false);
                                    LoadingLabel.gameObject.SetActive(false);
                                    Debug.Log("need update force (can not play)");
                                    SelectPopup popup = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
                                    popup.Setting(HDTextLanguage.TextManager.instance.GetText("NeedUpdateTitleText"),
                                                    HDTextLanguage.TextManager.instance.GetText("NeedUpdateCommentText"),
                                                    true, NeedUpdateYes, null, false);
                                }
                                break;
                            // -7 is an optional update: the popup offers NeedUpdateYes and
                            // NeedUpdateNo, and sign-in proceeds exactly like result 0 behind it.
                            case -7:
                                Debug.Log("need update (can play)");
                                SelectPopup popup1 = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
                                popup1.Setting(HDTextLanguage.TextManager.instance.GetText("NeedUpdateTitleText"),
                                                HDTextLanguage.TextManager.instance.GetText("NeedUpdateCommentText"),
                                                false, NeedUpdateYes, NeedUpdateNo, false);

                                // Set isAbusingUser to false and proceed
                                DataManager.instance.IsAbusingUser = false;

                                DataManager.instance.sActionCount.Value++;
                                NetworkManager.instance.Web_Request(new Web_ActionCount(null), false);

                                DataManager.instance.mNickName = ServerData["nick"] != null ? ServerData["nick"].ToString() : "empty";
                                if (ServerData.Keys.Contains("time"))
                                {
                                    HDTime.TimeInitialize(long.Parse(ServerData["time"].ToString()));
                                }

                                if (ServerData.Keys.Contains("token"))
                                {
                                    DataManager.instance.mServerConfirmToken =
                                    ServerData["token"].ToString();
                                }

                                DataManager.instance.SaveDataFile();

                                TitleButton.gameObject.SetActive(true);
                                LoadingLabel.gameObject.SetActive(true);

                                if (ServerData.Keys.Contains("days3"))
                                {
                                    DataManager.instance.ServerUseDays3Flag =
                                        (int.Parse(ServerData["days3"].ToString()) == 1) ? true : false;
                                }

                                if (ServerData.Keys.Contains("week"))
                                {
                                    DataManager.instance.ServerUseWeekFlag =
                                        (int.Parse(ServerData["week"].ToString()) == 1) ? true : false;
                                }

                                if (ServerData.Keys.Contains("daily"))
                                {
                                    DataManager.instance.ServerUseDailyFlag =
                                        (int.Parse(ServerData["daily"].ToString()) == 1) ? true : false;
                                }

                                if (ServerData.Keys.Contains("autosell"))
                                {
                                    DataManager.instance.ServerUseAutoSell =
                                        (int.Parse(ServerData["autosell"].ToString()) == 1) ? true : false;
                                }

                                HDModel.MonoSingleton<HDModel.HDAuth>.Instance.StartRequest();
                                break;
                        }
                    }
                    else
                    {
                        // A reply with no "result" key is resent on the next Process frame.
                        mVerificationState = HDDefine.VerificationState.SignTry;
                    }
                }
                break;

            case HDNetworkCode.NetworkPoor:
                {
                    // Retries at once, with no popup and no delay beyond the next frame.
                    mVerificationState = HDDefine.VerificationState.SignTry;
                }
                break;

            case HDNetworkCode.NotReachable:
                // The retry waits for the error popup's button.
                mVerificationState = HDDefine.VerificationState.SignGuidePopupWait;
                break;
        }
    }

    /// <summary>
    /// Maps the current state back to the step to retry: registration failures restart at UserToken
    /// and sign failures at SignTry. waitTime is not reset, so if the earlier wait timed out,
    /// registration is resent on the next frame; in any other state the popup stays open.
    /// </summary>
    void NetworkErrorPopupCallback()
    {
        switch (mVerificationState)
        {
            case HDDefine.VerificationState.RegistUUID:
            case HDDefine.VerificationState.RegistGuidePopupWait:
                {
                    PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);

                    mVerificationState = HDDefine.VerificationState.UserToken;
                }
                break;

            case HDDefine.VerificationState.Signing:
            case HDDefine.VerificationState.SignGuidePopupWait:
                {
                    PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);

                    mVerificationState = HDDefine.VerificationState.SignTry;
                }
                break;
        }
    }

    protected override void AwakeInitialize()
    {

    }

    protected override void EnableProcess()
    {

    }

    protected override void DisableProcess()
    {

    }

    /// <summary>
    /// Loops forever, one step per frame, pulsing ButtonSprite: in each 1.5-unit phase x grows from
    /// 1.0 to 1.1 while y shrinks from 1.1 to 1.0, then the reverse. It ends only when the
    /// coroutine is stopped or its host object goes away.
    /// </summary>
    IEnumerator TouchSpriteAnimationStart()
    {
        float lateTime = 0.0f;
        bool isActiveFlag = true;

        ButtonSprite.SetActive(false);
        ButtonCollider.SetActive(false);

        float percent = 0;

        ButtonSprite.SetActive(true);
        ButtonCollider.SetActive(true);

        while (true)
        {
            // Advances by fixedDeltaTime per rendered frame, not by real frame time, so a phase
            // lasts 1.5 / fixedDeltaTime frames; with fixedDeltaTime 0.02 that is 75 frames.
            lateTime += Time.fixedDeltaTime;

            if (isActiveFlag)
            {
                percent = lateTime / 1.5f;
                // For example, lateTime 0.75 gives percent 0.5 and a scale of (1.05, 1.05, 0).
                ButtonSprite.transform.localScale = new Vector3(1.0f + percent * 0.1f, 1.1f - 0.1f * percent, 0.0f);

                if (lateTime >= 1.5f)
                {
                    isActiveFlag = false;
                    lateTime = 0.0f;

                    // Snaps to the exact end values so the overshoot of the last step does not
                    // carry into the next phase.
                    ButtonSprite.transform.localScale = new Vector3(1.1f, 1.0f, 0.0f);
                }
            }
            else
            {
                percent = lateTime / 1.5f;
                ButtonSprite.transform.localScale = new Vector3(1.1f - percent * 0.1f, 1.0f + 0.1f * percent, 0.0f);

                if (lateTime >= 1.5f)
                {
                    isActiveFlag = true;
                    lateTime = 0.0f;

                    ButtonSprite.transform.localScale = new Vector3(1.0f, 1.1f, 0.0f);
                }
            }

            yield return null;
        }
    }

    public void TouchNextScene()
    {
        HDSceneManager.instance.SceneChange(SceneType.Game, true);
    }


    /// <summary>
    /// The block popup stays open, so vocCount keeps repeated presses from stacking VocPopups.
    /// </summary>
    void BlockYes()
    {
        if (vocCount == 0)
        {
            PopupManager.instance.CreatePopup<VocPopup>(PopupType.VocPopup);
            vocCount += 1;
        }
    }


    /// <summary>
    /// Only closes the abuse notice; the abuse counter and report were already handled in
    /// serverLoginCallback.
    /// </summary>
    void AbusingCheckYes()
    {
        PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);
    }

    void EmergencyYes()
    {
        if (DataManager.instance.m_eCountryCode == HDDefine.HDCountryCode.KR)
        {
            Application.OpenURL("http://community.example/");
        }
        PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);
    }

    /// <summary>
    /// Closes the popup before opening the update link.
    /// </summary>
    void NeedUpdateYes()
    {
        PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);

        Application.OpenURL("market://details?id=com.syvezo1853.stealerd");
    }

    /// <summary>
    /// Declines the optional update of result -7; sign-in has already gone ahead in that branch.
    /// </summary>
    void NeedUpdateNo()
    {
        PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);
    }

    /// <summary>
    /// Closes the -1 error popup without changing mVerificationState.
    /// </summary>
    void ErrorCallback()
    {
        PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);
    }

    /// <summary>
    /// Logs only whether a code arrived, never the code itself.
    /// </summary>
    void GotAuthCode(string ServerAuthCode)
    {
        UnityEngine.Debug.Log("SyvezoGames : GotAuthCode: " + (string.IsNullOrEmpty(ServerAuthCode) ? "none" : "received"));

    }
}
