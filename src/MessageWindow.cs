/*
 * Runs the game's popup layer. Each window, banner or hint is built from a prefab as a child of
 * this object, kept in its own private field, and removed by destroying that object and clearing
 * the field. Most Show methods return early while their window already exists and call Hide to
 * drop the plain message window. They then place the new object at y 1136 and chain two iTween
 * moves, first to y -40 and then to y 0, with each leg naming the next handler by string. Closing
 * is either an immediate Destroy or a mirrored two-leg tween to y 1400 followed by Destroy, and
 * most close paths end in CloseDialog. Update counts frames for the stage target, training and
 * splash banners and starts their close when the count runs out.
 */
using UnityEngine;

using System;

/// <summary>
/// Every window this component creates is parented to its transform, so moving, scaling, disabling
/// or destroying this object carries all open popups with it.
/// </summary>
public class MessageWindow : MonoBehaviour
{
    /// <summary>
    /// Local z values for the popup kinds. Each Show and each tween keeps a window at its
    /// constant's z while only y changes. Several kinds share a value: the review, setting and
    /// diamond purchase windows all use -40, and the boost purchase and out-of-moves windows both
    /// use -18.
    /// </summary>
    private const int MESSAGE_WINDOW_Z_ORDER_BOOST_PURCHASE = -18;
    /// <summary>
    /// General z used by the miik, daily spin and friend request windows. It is also the z at which
    /// the stage target and splash banners settle after sliding in, although they are created and
    /// closed at -16.
    /// </summary>
    private const int MESSAGE_WINDOW_Z_ORDER = -20;
    private const int MESSAGE_WINDOW_Z_SETTING_WINDOW = -40;
    /// <summary>
    /// Used when the stage target banner and the splash time banner are created and when they
    /// close; both settle at the general -20 between those points.
    /// </summary>
    private const int MESSAGE_WINDOW_Z_ORDER_1 = -16;
    private const int MESSAGE_WINDOW_Z_ORDER_REVIEW = -40;
    private const int MESSAGE_WINDOW_Z_ORDER_PAUSE = -38;
    private const int MESSAGE_WINDOW_Z_ORDER_7 = -17;
    private const int MESSAGE_WINDOW_Z_ORDER_PURCHASE_BOOSTER = -39;
    /// <summary>
    /// z for the stage play dialog during its two-leg close.
    /// </summary>
    private const int MESSAGE_WINDOW_Z_ORDER_8 = -18;
    private const int MESSAGE_WINDOW_Z_ORDER_MESSAGE = -45;
    private const int MESSAGE_WINDOW_Z_ORDER_9 = -19;
    private const int MESSAGE_WINDOW_Z_ORDER_12 = -22;
    /// <summary>
    /// Shared by ShowWarning and ShowMessage, which place their window straight at this depth with
    /// no slide.
    /// </summary>
    private const int MESSAGE_WINDOW_Z_ORDER_WARNING_WINDOW = -45;
    private const int MESSAGE_WINDOW_Z_ORDER_PURCHASE_LIFE = -42;
    private const int MESSAGE_WINDOW_Z_ORDER_PURCHASE_CORNS = -29;
    private const int MESSAGE_WINDOW_Z_ORDER_EMAIL = -16;
    private const int MESSAGE_WINDOW_Z_ORDER_FIRSTPURCHASE = -16;
    private const int MESSAGE_WINDOW_Z_ORDER_FACEBOOKMESSAGE = -16;
    /// <summary>
    /// z of the training hint windows; OnTrainingInComplete1 moves a training window to the general
    /// -20 instead.
    /// </summary>
    private const int MESSAGE_WINDOW_Z_ORDER_WARNING = -30;
    private const int MESSAGE_WINDOW_Z_ORDER_PURCHASE_COINS = -26;
    private const int MESSAGE_WINDOW_Z_ORDER_PURCHASE_DIAMONDS = -40;
    private const int MESSAGE_WINDOW_Z_ORDER_ENCYCLOPIA = -30;
    private const int MESSAGE_WINDOW_Z_ORDER_BOOST_UNLOCK = -28;
    private const int MESSAGE_WINDOW_Z_ORDER_BOOST_TRAINING = -21;
    private const int MESSAGE_WINDOW_Z_ORDER_BOSS_SELECTOR = -15;
    private const int MESSAGE_WINDOW_Z_ORDER_TOUCH_TO_USE = -14;
    private const int MESSAGE_WINDOW_Z_ORDER_OUT_MOVES = -18;
    private const int MESSAGE_WINDOW_Z_ORDER_TRAINING = -26;
    private const int MESSAGE_WINDOW_Z_DAILY_BONUS = -22;
    private const int MESSAGE_WINDOW_Z_ORDER_BONUS_FLASH = -33;
    private const int MESSAGE_WINDOW_Z_ORDER_FIRST_PURCHASE_SLASH = -33;
    private const int MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE = -16;
    private const int MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE_SLASH = -33;
    private const int MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_BUY_BOOSTER = -34;
    private const int MESSAGE_WINDOW_Z_ORDER_ENEMY_DESC = -34;
    /// <summary>
    /// Used only by ShowNewEnemyWindow, and far below every other value here, while
    /// ShowEnemyDescWindow uses -34 for the same prefab.
    /// </summary>
    private const int MESSAGE_WINDOW_Z_ORDER_NEW_ENEMY = -80;
    private const int MESSAGE_WINDOW_Z_ORDER_ARMY_DESC = -34;
    private const int MESSAGE_WINDOW_Z_ORDER_HERO_ROOM = -34;
    private const int MESSAGE_WINDOW_Z_ORDER_ARMY_ROOM = -34;
    private const int MESSAGE_WINDOW_Z_ORDER_REVIVE = -34;
    private const int MESSAGE_WINDOW_Z_ORDER_STAGE_FAILED = -34;
    private const int MESSAGE_WINDOW_Z_ORDER_STAGE_VICTORY = -35;
    private const int MESSAGE_WINDOW_Z_ORDER_TRAINING_1 = -35;
    private const int MESSAGE_WINDOW_Z_ORDER_TRAINING_2 = -35;
    private const int MESSAGE_WINDOW_Z_ORDER_NEW_HERO = -35;
    private const int MESSAGE_WINDOW_Z_ORDER_NEW_LEVEL = -36;

    /// <summary>
    /// Codes that Type reports for the last window that recorded one. ShowWarning stores 3. The
    /// friend request, stage failed and purchase windows store 4. ShowMessage stores whatever the
    /// caller passes. Windows that set no code leave the previous value in place.
    /// </summary>
    public const int MESSAGE_WINDOW_NEW_GAME_CONFIRM = 1;
    public const int MESSAGE_WINDOW_BUY_CORNS_CONFIRM = 2;
    public const int MESSAGE_WINDOW_WARNING = 3;

    public const int MESSAGE_WINDOW_PRUCHASE_CORNS = 4;
    public const int MESSAGE_WINDOW_PURCHASE_IN_GAME = 5;
    public const int MESSAGE_WINDOW_CUSTOMER_REVIEW = 6;
    public const int MESSAGE_WINDOW_EXIT_GAME_CONFIRM = 7;
    public const int MESSAGE_WINDOW_QUIT_GAME = 8;
    
    /// <summary>
    /// Frame count for the shared banner timer in Update. A banner closes when the counter passes
    /// this value, so it stays for 56 updates after the count is reset.
    /// </summary>
    public const int BANNER_FRAME_MAX = 55;
	
	/// <summary>
	/// Prefix of the PlayerPrefs keys that mark a stage as trained; the stage number is appended to
	/// it, giving one key per stage.
	/// </summary>
	private const string STAGE_TRAINED_RECORD_PREFIX = "StageTrainedRecordPrefix";

    /// <summary>
    /// Values stored in friendAppRequestType by ShowFriendAppRequest and branched on in
    /// ConfirmFriendAppRequest.
    /// </summary>
    public const int FRIEND_APP_REQUEST_TYPE_NONE = 0;
    public const int FRIEND_APP_REQUEST_TYPE_LIFE = 1;
    public const int FRIEND_APP_REQUEST_TYPE_LIFE_CONFIRM = 2;
    
    /// <summary>
    /// Bonus kinds accepted by ShowBonusFlashWindow, each choosing one icon sprite; any other value
    /// keeps the prefab's icon.
    /// </summary>
    public const int BONUS_TYPE_COINS = 1;
    public const int BONUS_TYPE_DIAMOND = 2;
    public const int BONUS_TYPE_PROP1 = 3;
    public const int BONUS_TYPE_PROP2 = 4;
    public const int BONUS_TYPE_PROP3 = 5;
    public const int BONUS_TYPE_PROP4 = 6;
    
    /// <summary>
    /// Public fields of a MonoBehaviour are serialized, so these prefabs are set on the component
    /// in the editor. A Show method whose prefab is unset passes null to Instantiate and does not
    /// produce a window.
    /// </summary>
    public GameObject messageWindowPrefab;
    public GameObject warningWindowPrefab;
    public GameObject purchaseDiamondsWindowPrefab;
    /// <summary>
    /// Source of ShowEncyclopediaWindow; the field name is used as it stands.
    /// </summary>
    public GameObject encyclopendiaWindowPrefab;
    public GameObject lifePurchaseWindowPrefab;
    public GameObject stageFailedWindowPrefab;
    public GameObject friendAppRequestWindowPrefab;
    public GameObject settingWindowPrefab;
    public GameObject miikWindowPrefab;
    public GameObject dailySpinWindowPrefab;


    public GameObject stageTargetBannerPrefab;
    public GameObject splashTimeBannerPrefab;
    public GameObject pauseWindowPrefab;
    public GameObject reviewWindowPrefab;
    public GameObject purchaseBoosterWindowPrefab;
    public GameObject trainingBoosterPrefab;
    public GameObject boostPurchasePrefab;
    public GameObject emailWindowPrefab;
    public GameObject firstPurchaseWindowPrefab;
    public GameObject fMessageWindowPrefab;
    public GameObject trainingWindowPrefab;
    public GameObject trainingWindowExPrefab;
    public GameObject boostUnlockMessagePrefab;
    public GameObject boostTrainingPrefab;
    public GameObject bossStageSelectorWindowPrefab;
    public GameObject touchToUseWindowPrefab;
    public GameObject OutMovesWindowPrefab;
    public GameObject dailyBonusWindowPrefab;
    public GameObject bonusFlashWindowPrefab;
    public GameObject firstPurchaseFlashWindowPrefab;
    public GameObject christmasPurchaseWindowPrefab;
    public GameObject christmasPurchaseFlashWindowPrefab;
    public GameObject buyBoosterWindowPrefab;
    /// <summary>
    /// Instantiated by ShowEnemyDescWindow, ShowNewEnemyWindow and ShowArmyDescWindow alike; the
    /// three differ only in field, z and the setter they call on EnemyDescWindow.
    /// </summary>
    public GameObject enemyDescWindowPrefab;
    public GameObject armyDescWindowPrefab;
    public GameObject heroRoomWindowPrefab;
    public GameObject baseWindowPrefab;
    public GameObject armyRoomWindowPrefab;
    public GameObject reviveWindowPrefab;
    public GameObject stageVictoryWindowPrefab;
    public GameObject trainingWindow1Prefab;
    public GameObject trainingWindow2Prefab;
    public GameObject newHeroWindowPrefab;
    public GameObject newLevelWindowPrefab;

    /// <summary>
    /// Shared dialog slot that CloseDialog slides out and destroys, and that ShowWarning and
    /// ShowMessage destroy at once; a null value makes CloseDialog do nothing.
    /// </summary>
    private GameObject _dialog;
    /// <summary>
    /// One field per window kind. Non-null means that window exists and blocks a second Show of the
    /// same kind. This stays true during a close animation, because the field is cleared only when
    /// the object is destroyed.
    /// </summary>
    private GameObject _diamondPurchaseWindow;
    private GameObject _encyclopediaWindow;
    private GameObject _lifePurchaseWindow;
    private GameObject _stageFailedWindow;
    /// <summary>
    /// Target of the CloseStagePlayDialog chain and of OnInComplete11.
    /// </summary>
    private GameObject _stagePlayDialog;
    private GameObject _friendAppRequestWindow;
    private GameObject _backupDialog;
    private GameObject _settingWindow;
    private GameObject _miikWindow;
    private GameObject _dailySpinWindow;
    private GameObject _stageTargetBanner;
    private GameObject _splashTimeBannerObject;
    private GameObject _pauseWindow;
    private GameObject _reviewWindow;
    private GameObject _boostPurchaseWindow;
    private GameObject _purchaseBoosterWindow;
    private GameObject _trainingBoosterWindow;
    private GameObject _emailWindow;
    private GameObject _firstPurchaseWindow;
    private GameObject _fMessageWindow;
    private GameObject _trainingWindow;
    private GameObject _boostUnlockMessageWindow;
    private GameObject _boostTrainingWindow;
    private GameObject _bossStageSelectorWindow;
    private GameObject _touchToUseWindow;
    private GameObject _outMovesWindow;
    private GameObject _dailyBonusWindow;
    private GameObject _bonusFlashWindow;
    private GameObject _firstPurchaseFlashWindow;
    private GameObject _christmasPurchaseWindow;
    private GameObject _christmasPurchaseFlashWindow;
    private GameObject _buyBoosterWindow;
    /// <summary>
    /// Shared by the enemy description and new enemy windows, so only one of the two can be open at
    /// a time and either Close method removes whichever is open.
    /// </summary>
    private GameObject _enemyDescWindow;
    private GameObject _armyDescWindow;
    private GameObject _heroRoomWindow;
    private GameObject _baseWindow;
    private GameObject _ArmyRoomWindow;
    private GameObject _reviveWindow;
    private GameObject _stageVictoryWindow;
    private GameObject _trainingWindow1;
    private GameObject _trainingWindow2;
    private GameObject _newHeroWindow;
    private GameObject _newLevelWindow;

    /// <summary>
    /// Plain message or warning window created by ShowWarning or ShowMessage, destroyed by Hide and
    /// tested by IsMessageWindowOn.
    /// </summary>
    private GameObject _window;
    private GameObject _purchaseWindow;
    /// <summary>
    /// Duration in seconds of each tween leg, so a two-leg open or close takes 0.4 s.
    /// </summary>
    private float tweenTime = 0.2f;

    /// <summary>
    /// Overshoot distance. Windows pass 40 units below center on the way in and drop 40 units
    /// before rising on the way out.
    /// </summary>
    private float boundValue = 40.0f;
    private int bonus;
    /// <summary>
    /// Value returned by Type; it is only overwritten, never cleared, so it keeps the code of the
    /// last window that set one.
    /// </summary>
    private int _type;
    /// <summary>
    /// Set by OnSplashTimeBannerInComplete2 and cleared by Update when the splash count passes 27.
    /// </summary>
    private bool _splashTimeBanner;
    /// <summary>
    /// Per-frame counter for the splash banner; it restarts at 0 each time the banner finishes
    /// sliding in.
    /// </summary>
    private int _splashTimeTannerIndex;
    /// <summary>
    /// y target kept from the last training banner call, read by OnTrainingInComplete1.
    /// </summary>
    private int trainingTargetPos;
    private int magicStepIndex;
    /// <summary>
    /// Set only in Start and returned by GetInstance.
    /// </summary>
    private static MessageWindow _instance;

    /// <summary>
    /// Index of the last boost purchase window, 1 until ShowBoostPurchaseWindow is first called.
    /// </summary>
    private int _backBoostIndex = 1;
    private int purchaseBoosterIndex = 1;
    /// <summary>
    /// Whether the last training banner closes itself. It also decides whether Update closes the
    /// training banner when the shared count runs out.
    /// </summary>
    private bool _timedFlag;
    /// <summary>
    /// True between showing a training banner and the first CloseTrainingBanner that gets past its
    /// guards.
    /// </summary>
    private bool _trainingBannerShow;
    /// <summary>
    /// Enables the shared banner count in Update; set when a stage target banner finishes arriving
    /// or a timed training banner is shown.
    /// </summary>
    private bool _showBanner;
    /// <summary>
    /// Frames counted since the shared banner count started; compared with BANNER_FRAME_MAX.
    /// </summary>
    private int _bannerIndex;
    /// <summary>
    /// Kind of the last friend request shown, 0 until ShowFriendAppRequest runs; read by
    /// ConfirmFriendAppRequest.
    /// </summary>
    private int friendAppRequestType;

    /// <summary>
    /// Friend id from the last ShowFriendAppRequest, used when ConfirmFriendAppRequest gives a
    /// life.
    /// </summary>
    private string friendId;
    /// <summary>
    /// Kept across calls, so a request shown with a null message reuses the previous request's
    /// text.
    /// </summary>
    private string appRequestMessage;

    void Start()
    {
        // Because _instance is assigned here, GetInstance returns null until this component's
        // Start has run, for example during another script's Awake. If two instances exist, the
        // one whose Start runs last is returned.
        _instance = this;
    }

    void Update()
    {
        // Frame-counted, not timed. With BANNER_FRAME_MAX 55 the close starts on the 56th Update
        // after the reset, about 0.93 s at 60 fps and about 1.87 s at 30 fps.
        if (_showBanner) {
            _bannerIndex++;
            if (_bannerIndex > BANNER_FRAME_MAX) {
                // Clearing the flag first stops further counting, so each close below is started
                // once per count.
                _showBanner = false;		
                // CloseStageTargetBanner returns at once when no stage banner exists. That lets
                // the same counter serve a timed training banner shown on its own.
                CloseStageTargetBanner();
                // _timedFlag holds the timed argument of the most recent ShowTrainingBanner or
                // ShowTrainingBannerEx call.
                if (_timedFlag) {
                    CloseTrainingBanner();
                }
            }
        }
        // Same pattern with a fixed limit: the splash banner begins its slide-out on the 28th
        // Update after its count was reset.
        if (_splashTimeBanner) {
            _splashTimeTannerIndex++;
            if (_splashTimeTannerIndex > 27) {
                _splashTimeBanner = false;		
                // CloseSplashTimeBanner tweens the banner out and, when that finishes, notifies
                // GameEngine.
                CloseSplashTimeBanner();
            }
        }
            

    }

    /// <summary>
    /// Returns the component registered in Start, or null before that.
    /// </summary>
    public static MessageWindow GetInstance()
    {
        return _instance;
    }
    /// <summary>
    /// Replaces any message window with a warning showing the given text and records
    /// MESSAGE_WINDOW_WARNING in Type. The window appears in place at once, without a tween.
    /// </summary>
    public void ShowWarning(string message)
    {
        // Hide runs first so the _window field can be reused for the new warning without leaving
        // the old object behind.
        Hide();
        if (_dialog != null)
        {
            // _dialog is destroyed immediately here instead of being slid out through CloseDialog.
            Destroy(_dialog);
            _dialog = null;
        }

        // Instantiate returns Object, so the cast is needed before transform can be reached. The
        // result goes into _window, which Hide and IsMessageWindowOn read.
        _window = Instantiate(warningWindowPrefab) as GameObject;
        // Assigning parent keeps the object's world scale, so the local scale is reset next to
        // stop the parent's scale from resizing the prefab.
        _window.transform.parent = transform;
        _window.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        _window.transform.localPosition = new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_WARNING_WINDOW);

        // FindChild looks only at direct children by name. If the prefab has no child named
        // Message-Label it returns null and the GetComponent call throws.
        UILabel messageLabel = _window.transform.FindChild("Message-Label").GetComponent(typeof(UILabel)) as UILabel;
        messageLabel.text = message;

        _type = MESSAGE_WINDOW_WARNING;
    }

    /// <summary>
    /// Same steps as ShowWarning but built from messageWindowPrefab. It stores the caller's type
    /// code, which Type returns until another window overwrites it.
    /// </summary>
    public void ShowMessage(string title, string message, int type)
    {
        Hide();
        if (_dialog != null)
        {
            Destroy(_dialog);
            _dialog = null;
        }

        _window = Instantiate(messageWindowPrefab) as GameObject;
        _window.transform.parent = transform;
        _window.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        _window.transform.localPosition = new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_WARNING_WINDOW);

        UILabel messageLabel = _window.transform.FindChild("Message-Label").GetComponent(typeof(UILabel)) as UILabel;
        messageLabel.text = message;

        _type = type;
    }

    /// <summary>
    /// Starts the stage play dialog's close chain: 40 units down, then OnOutComplete11 lifts it to
    /// 1136 and OnOutComplete12 destroys it. Without a dialog nothing happens.
    /// </summary>
    public void CloseStagePlayDialog() {
        if (_stagePlayDialog != null) {
            // iTween calls the onComplete method by name on onCompleteTarget, so the string must
            // match a method of this component exactly. A renamed handler breaks the chain without
            // a compile error. islocal makes positions relative to this object.
            iTween.MoveTo(_stagePlayDialog, iTween.Hash(
                "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_8),
                "time", tweenTime,
                "islocal", true,
                "onComplete", "OnOutComplete11",
                "onCompleteTarget", this.gameObject
            ));
        }
    }

    void OnOutComplete11() {
        // Second leg of the close, from 40 below center up to 1136, taking another tweenTime.
        iTween.MoveTo(_stagePlayDialog, iTween.Hash(
            "position", new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_8),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnOutComplete12",
            "onCompleteTarget", this.gameObject
        ));
    }

    void OnOutComplete12() {
        // The null check lets the final step pass without error if the field was cleared while the
        // tweens were running.
        if (_stagePlayDialog != null) {
            Destroy(_stagePlayDialog);
            _stagePlayDialog = null;
        }
    }

    public void ShowStagePlayDialog() {
    }
    
    /// <summary>
    /// Moves the stage play dialog to center at z -9. Unlike the other handlers it names no
    /// follow-up, so the chain ends here.
    /// </summary>
    public void OnInComplete11() {
        iTween.MoveTo(_stagePlayDialog, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, -9.0f),
            "time", tweenTime,
            "islocal", true
            ));
    }
    
    public void ShowGamePassDialog() {
    }
    
    public void AddBonus() {
    }
    
    /// <summary>
    /// Reached when the stage pass slide finishes; it only calls AddBonus.
    /// </summary>
    void OnStagePassInComplete1() {
        AddBonus();
    }
    
    /// <summary>
    /// Moves _dialog to center at z -8 and then hands off to OnStagePassInComplete1.
    /// </summary>
    void OnStagePassInComplete() {
        iTween.MoveTo(_dialog, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, -8.0f),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnStagePassInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    public void ShowStagePass(int s) {
    }
    
    /// <summary>
    /// Settles _dialog at center at z -8 with no further callback.
    /// </summary>
    void OnInComplete1() {
        iTween.MoveTo(_dialog, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, -8.0f),
            "time", tweenTime,
            "islocal", true
        ));
    }
    
    public void ShowPauseDialog() {
    }
    
    public void ShowStepUp() {
    }
    
    public void ShowTimeUp() {
    }
    
    /// <summary>
    /// Shared close for _dialog, called at the end of most window close paths. If _dialog exists it
    /// drops 40 units, OnOutComplete1 sends it to y 1136 and OnOutComplete2 destroys it. With no
    /// _dialog the call does nothing, which is why Close methods can call it unconditionally.
    /// </summary>
    public void CloseDialog() {
        if (_dialog != null) {
            iTween.MoveTo(_dialog, iTween.Hash(
                "position", new Vector3(0.0f, -this.boundValue, -8.0f),
                "time", tweenTime,
                "islocal", true,
                "onComplete", "OnOutComplete1",
                "onCompleteTarget", this.gameObject
            ));
        }
    }

    void OnOutComplete1() {
        Debug.Log("OnOutComplete1 enter");
        // Leaves upward to 1136, the start height of new windows, whereas the per-window closes
        // leave to 1400.
        iTween.MoveTo(_dialog, iTween.Hash(
            "position", new Vector3(0.0f, 1136.0f, -8.0f),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnOutComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnOutComplete2() {
        Debug.Log("OnOutComplete2 enter");
        // Destroys the dialog only if it still exists when the second leg ends.
        if (_dialog != null) {
            Debug.Log("OnOutComplete2 destroy dialog");
            Destroy(_dialog);
            _dialog = null;
        }
    }
    
    /// <summary>
    /// Animated close: the window drops 40 units, OnCloseBoostPurchaseWindowComplete1 lifts it to
    /// 1400 and Complete2 destroys it. The tween target is read from the field without a check, so
    /// call this only while the window is open.
    /// </summary>
    public void CloseBoostPurchaseWindow() {
        iTween.MoveTo(_boostPurchaseWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_BOOST_PURCHASE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnCloseBoostPurchaseWindowComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }

    void OnCloseBoostPurchaseWindowComplete1() {
        // Rises to 1400, above the 1136 start height, so the window is fully off the top before it
        // is destroyed.
        iTween.MoveTo(_boostPurchaseWindow, iTween.Hash(
            "position", new Vector3(0.0f, 1400.0f, MESSAGE_WINDOW_Z_ORDER_BOOST_PURCHASE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnCloseBoostPurchaseWindowComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    /// <summary>
    /// Runs 0.4 s after the close began. Until then _boostPurchaseWindow is still set and
    /// ShowBoostPurchaseWindow keeps returning early.
    /// </summary>
    void OnCloseBoostPurchaseWindowComplete2() {
        if (_boostPurchaseWindow != null) {
            Destroy(_boostPurchaseWindow);
            _boostPurchaseWindow = null;
        }

        this.CloseDialog();
    }

    /// <summary>
    /// Index passed to the most recent ShowBoostPurchaseWindow that got past its guard; 1 before
    /// any call and unchanged when the window closes.
    /// </summary>
    public int BackBoostIndex {
        get {
            return _backBoostIndex;
        }
    }
    
    /// <summary>
    /// Opens the purchase window for one boost. Calls while the window exists, including during its
    /// close animation, are ignored without changing BackBoostIndex.
    /// </summary>
    public void ShowBoostPurchaseWindow(int boostIndex) {
        if (_boostPurchaseWindow != null) {
            return;
        }

        this.Hide();
        
        // Stored before the window is built and kept after it closes.
        _backBoostIndex = boostIndex;
        
        _boostPurchaseWindow = Instantiate(boostPurchasePrefab) as GameObject;
        _boostPurchaseWindow.transform.parent = transform;
        _boostPurchaseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Starts above the visible area at y 1136, the same height every slide-in here starts
        // from.
        _boostPurchaseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_BOOST_PURCHASE);
        
        // The prefab must have direct children named boostIcon and price-Label, or FindChild
        // returns null and GetComponent throws.
        UISprite boostIconSprite = _boostPurchaseWindow.transform.FindChild("boostIcon").GetComponent(typeof(UISprite)) as UISprite;
        UILabel priceLabel = _boostPurchaseWindow.transform.FindChild("price-Label").GetComponent(typeof(UILabel)) as UILabel;
        
        // Indexes 1 to 5 pick sprite props1 to props5 and a fixed price; for example, 3 gives
        // props3 and the text "32". Any other index leaves the prefab's icon and price text as
        // they are.
        switch (boostIndex) {
            case 1:
                boostIconSprite.spriteName = "props1";
                // Concatenating with an empty string turns the number into the label text "15".
                priceLabel.text = "" + 15;
                break;
            case 2:
                boostIconSprite.spriteName = "props2";
                priceLabel.text = "" + 24;
                break;
            case 3:
                boostIconSprite.spriteName = "props3";
                priceLabel.text = "" + 32;
                break;
            case 4:
                boostIconSprite.spriteName = "props4";
                priceLabel.text = "" + 28;
                break;
            case 5:
                boostIconSprite.spriteName = "props5";
                priceLabel.text = "" + 40;
                break;
            
        }

        // The first leg overshoots to y -40. OnBoostPurchaseWindowInComplete1 then settles the
        // window at 0, giving a small bounce over 0.4 s in total.
        iTween.MoveTo(_boostPurchaseWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_BOOST_PURCHASE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnBoostPurchaseWindowInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnBoostPurchaseWindowInComplete1() {
        Debug.Log("OnOutComplete1 enter");
        // Second leg of the open: from the -40 overshoot back up to center.
        iTween.MoveTo(_boostPurchaseWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_BOOST_PURCHASE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnBoostPurchaseWindowInComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    /// <summary>
    /// End of the open chain; it exists because the second leg names it as its callback, and it has
    /// no further work.
    /// </summary>
    void OnBoostPurchaseWindowInComplete2() {
    }
    
    /// <summary>
    /// Animated close for the review window, with the same drop-rise-destroy legs as the boost
    /// purchase window and no null check on the field.
    /// </summary>
    public void CloseReviewWindow() {
        iTween.MoveTo(_reviewWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_REVIEW),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnCloseReviewWindowComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }

    void OnCloseReviewWindowComplete1() {
        iTween.MoveTo(_reviewWindow, iTween.Hash(
            "position", new Vector3(0.0f, 1400.0f, MESSAGE_WINDOW_Z_ORDER_REVIEW),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnCloseReviewWindowComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    /// <summary>
    /// Destroys the review window once it is off screen, then runs the shared dialog close.
    /// </summary>
    void OnCloseReviewWindowComplete2() {
        if (_reviewWindow != null) {
            Destroy(_reviewWindow);
            _reviewWindow = null;
        }

        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the review window in; a second call while it exists, or while it is still closing, is
    /// ignored.
    /// </summary>
    public void ShowReviewWindow() {
        if (_reviewWindow != null) {
            return;
        }

        this.Hide();
        
        _reviewWindow = Instantiate(reviewWindowPrefab) as GameObject;
        _reviewWindow.transform.parent = transform;
        _reviewWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _reviewWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_REVIEW);

        iTween.MoveTo(_reviewWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_REVIEW),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnReviewWindowInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnReviewWindowInComplete1() {
        Debug.Log("OnOutComplete1 enter");
        iTween.MoveTo(_reviewWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_REVIEW),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnReviewWindowInComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnReviewWindowInComplete2() {
    }
    
    /// <summary>
    /// Animated close for the pause window. The game resumes only in OnClosePauseWindowComplete2,
    /// so it stays paused for the 0.4 s slide-out.
    /// </summary>
    public void ClosePauseWindow() {
        iTween.MoveTo(_pauseWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_PAUSE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnClosePauseWindowComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnClosePauseWindowComplete1() {
        iTween.MoveTo(_pauseWindow, iTween.Hash(
            "position", new Vector3(0.0f, 1400.0f, MESSAGE_WINDOW_Z_ORDER_PAUSE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnClosePauseWindowComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    /// <summary>
    /// Runs when the pause window has left the screen.
    /// </summary>
    void OnClosePauseWindowComplete2() {
        if (_pauseWindow != null) {
            Destroy(_pauseWindow);
            _pauseWindow = null;
        }

        this.CloseDialog();
        // Resumes the game that ShowPauseWindow paused, so a pause opened here ends only through
        // ClosePauseWindow reaching this step.
        GameEngine.GetInstance().GameResume();     
    }
    
    /// <summary>
    /// Pauses the game and then slides the pause window in. The early return means a second call
    /// while the window exists neither pauses again nor creates another window.
    /// </summary>
    public void ShowPauseWindow() {
        if (_pauseWindow != null) {
            return;
        }
        this.Hide();
        // GamePause runs before the window is built, so the game is stopped during the whole
        // slide-in.
        GameEngine.GetInstance().GamePause();

        _pauseWindow = Instantiate(pauseWindowPrefab) as GameObject;
        _pauseWindow.transform.parent = transform;
        _pauseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _pauseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_PAUSE);
        
        iTween.MoveTo(_pauseWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_PAUSE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnPauseWindowInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnPauseWindowInComplete1() {
        iTween.MoveTo(_pauseWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_PAUSE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnPauseWindowInComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnPauseWindowInComplete2() {
    }
    
    /// <summary>
    /// Started by Update when the splash count passes 27. It reads the banner field without a null
    /// check.
    /// </summary>
    public void CloseSplashTimeBanner() {
        iTween.MoveTo(_splashTimeBannerObject, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_1),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnCloseSplashTimeBannerComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnCloseSplashTimeBannerComplete1() {
        iTween.MoveTo(_splashTimeBannerObject, iTween.Hash(
            "position", new Vector3(0.0f, 1400.0f, MESSAGE_WINDOW_Z_ORDER_1),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnCloseSplashTimeBannerComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    /// <summary>
    /// Last step of the splash banner: the object is destroyed, the shared dialog close runs, and
    /// GameEngine is notified.
    /// </summary>
    void OnCloseSplashTimeBannerComplete2() {
        if (_splashTimeBannerObject != null) {
            Destroy(_splashTimeBannerObject);
            _splashTimeBannerObject = null;
        }
        
        this.CloseDialog();
        
        
        // Sent only after the banner has left and been destroyed, about 0.4 s after the close
        // began.
        GameEngine.GetInstance().NotifySplashTimeStart();
    }
    
    /// <summary>
    /// Plays a sound and slides the splash banner in. When the slide ends the 28-frame count
    /// starts, and the close path notifies GameEngine. A call while the banner exists does nothing,
    /// so neither the sound nor the notification repeats.
    /// </summary>
    public void ShowSplashTimeBanner() {
        if (_splashTimeBannerObject != null) {
            return;
        }

        this.Hide();
        
        MusicManager.GetInstance().PlaySE(10, 100, 2);
        
        _splashTimeBannerObject = Instantiate(splashTimeBannerPrefab) as GameObject;
        _splashTimeBannerObject.transform.parent = transform;
        _splashTimeBannerObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _splashTimeBannerObject.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_1);
        
        iTween.MoveTo(_splashTimeBannerObject, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_1),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnSplashTimeBannerInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnSplashTimeBannerInComplete1() {
        // Settles at the general z of -20 rather than the -16 it was created with; the close
        // tweens move it back to -16.
        iTween.MoveTo(_splashTimeBannerObject, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnSplashTimeBannerInComplete2",
            "onCompleteTarget", this.gameObject
            ));

    }
    
    /// <summary>
    /// Arms the count read by Update. Resetting the index here means the count starts only once the
    /// banner has fully arrived.
    /// </summary>
    void OnSplashTimeBannerInComplete2() {
         _splashTimeBanner = true;
        _splashTimeTannerIndex = 0;
    }

    /// <summary>
    /// True from the moment a training banner is created until CloseTrainingBanner destroys it.
    /// </summary>
    public bool IsShowTrainingBanner() {
		return _trainingWindow != null;
    }
    	
    /// <summary>
    /// Places a training hint from the Ex prefab directly at (targetX, targetY), with no slide-in.
    /// If timed is true the shared banner count starts at once and Update closes the hint about 56
    /// frames later; otherwise it stays until CloseTrainingBanner is called. A call while a
    /// training banner exists is ignored.
    /// </summary>
    public void ShowTrainingBannerEx(string text, bool timed, int targetX, int targetY) {
        if (_trainingWindow != null) {
            return;
        }
        // CloseTrainingBanner checks this flag, so it is set before anything else is built.
        _trainingBannerShow = true;
        this.Hide();
        
        Debug.Log("ShowTrainingBannerEx  enter");
        
        _timedFlag = timed;
        // Only the y target is kept; OnTrainingInComplete1 pairs it with an x of 0.
        trainingTargetPos = targetY;
        
        _trainingWindow = Instantiate(trainingWindowExPrefab) as GameObject;
        _trainingWindow.transform.parent = transform;
        _trainingWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // This placement is replaced a few steps later by the target position, so the banner never
        // appears at 1136.
        _trainingWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_TRAINING);
        
        // The prefab needs a direct child named message holding a UILabel.
        UILabel messageLabel = _trainingWindow.transform.FindChild("message").GetComponent(typeof(UILabel)) as UILabel;
        messageLabel.text = text;
        
        _trainingWindow.transform.localPosition = new Vector3(targetX, targetY, MESSAGE_WINDOW_Z_ORDER_TRAINING);
        // Called directly instead of as a tween callback, so a timed banner starts counting on the
        // frame it appears.
        OnTrainingInComplete2();
    }
    
    /// <summary>
    /// Same behaviour as ShowTrainingBannerEx but built from trainingWindowPrefab. Both methods
    /// fill _trainingWindow, so only one training banner of either kind exists at a time.
    /// </summary>
    public void ShowTrainingBanner(string text, bool timed, int targetX, int targetY) {
        if (_trainingWindow != null) {
            return;
        }
        _trainingBannerShow = true;
        this.Hide();
        
        _timedFlag = timed;
        trainingTargetPos = targetY;
        
        _trainingWindow = Instantiate(trainingWindowPrefab) as GameObject;
        _trainingWindow.transform.parent = transform;
        _trainingWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _trainingWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_TRAINING);
        
        UILabel messageLabel = _trainingWindow.transform.FindChild("message").GetComponent(typeof(UILabel)) as UILabel;
        messageLabel.text = text;
        
        _trainingWindow.transform.localPosition = new Vector3(targetX, targetY, MESSAGE_WINDOW_Z_ORDER_TRAINING);
        OnTrainingInComplete2();
    }
        
    /// <summary>
    /// Slides the training window to x 0 at the stored trainingTargetPos and z -20, then arms the
    /// count through OnTrainingInComplete2.
    /// </summary>
    void OnTrainingInComplete1() {
        Debug.Log("OnOutComplete1 enter");
        iTween.MoveTo(_trainingWindow, iTween.Hash(
            "position", new Vector3(0.0f, trainingTargetPos, MESSAGE_WINDOW_Z_ORDER),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnTrainingInComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    /// <summary>
    /// Reuses the stage target banner countdown. When the count runs out Update calls
    /// CloseStageTargetBanner and, for a timed banner, CloseTrainingBanner.
    /// </summary>
    void OnTrainingInComplete2() {
        // With timed false this does nothing, so the banner has no automatic close and must be
        // closed by CloseTrainingBanner.
        if (_timedFlag) {
            _showBanner = true;
            _bannerIndex = 0;
        }
    }
    
    /// <summary>
    /// Removes the training hint at once, without animation, and lets GameEngine continue through
    /// CheckTrainingPending. Update calls this when a timed banner's count ends, and other callers
    /// may also call it; the two guards make any later call return before CheckTrainingPending, so
    /// the engine is told once per banner.
    /// </summary>
    public void CloseTrainingBanner() {
        if (_trainingWindow == null) {
            return;
        }

        // _trainingBannerShow is cleared on the first pass, so this second guard stops any further
        // call for the same banner from reaching CheckTrainingPending.
        if (!_trainingBannerShow) {
            return;
        }
        _trainingBannerShow = false;
        if (_trainingWindow != null) {
            Destroy(_trainingWindow);
            _trainingWindow = null;
        }
        
        this.CloseDialog();
        
        // Called after the banner is destroyed and CloseDialog has run, so IsShowTrainingBanner
        // already returns false if the engine checks it.
        GameEngine.GetInstance().CheckTrainingPending();
    }    
    
    /// <summary>
    /// Moves the stage target banner, not the training window, up to 1400 and then calls
    /// OnCloseTrainingComplete2.
    /// </summary>
    void OnCloseTrainingComplete1() {
        iTween.MoveTo(_stageTargetBanner, iTween.Hash(
            "position", new Vector3(0.0f, 1400.0f, MESSAGE_WINDOW_Z_ORDER_1),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnCloseTrainingComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    /// <summary>
    /// Destroys the stage target banner and, like CloseTrainingBanner, ends with
    /// CheckTrainingPending.
    /// </summary>
    void OnCloseTrainingComplete2() {
        if (_stageTargetBanner != null) {
            Destroy(_stageTargetBanner);
            _stageTargetBanner = null;
        }
        
        this.CloseDialog();

        GameEngine.GetInstance().CheckTrainingPending();
    }    
    
    public void CheckNextTrainingStepForStage4() {
    }
    
    public void CheckNextTrainingStepForStage3() {
    }
        
    public void CheckNextTrainingStep() {
    }

    /// <summary>
    /// Starts the animated close of the stage target banner: drop 40 units, rise to 1400, destroy.
    /// OnCloseBannerComplete2 then informs GameBottomBannerView and GameEngine. Returns at once
    /// when no banner exists, which the shared count in Update relies on.
    /// </summary>
    public void CloseStageTargetBanner() {
        if (_stageTargetBanner == null) {
            return;
        }
        
        iTween.MoveTo(_stageTargetBanner, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_1),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnCloseBannerComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnCloseBannerComplete1() {
        // Rises to 1400 at z -16, after the banner had settled at -20.
        iTween.MoveTo(_stageTargetBanner, iTween.Hash(
            "position", new Vector3(0.0f, 1400.0f, MESSAGE_WINDOW_Z_ORDER_1),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnCloseBannerComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnCloseBannerComplete2() {
        if (_stageTargetBanner != null) {
            Destroy(_stageTargetBanner);
            _stageTargetBanner = null;
        }
        
        // These follow-up calls run only after the banner object has been destroyed, so whatever
        // they start begins once the banner has left the screen.
        this.CloseDialog();
        GameBottomBannerView.GetInstance().CheckBoostHint();
        GameEngine.GetInstance().StartupViewWindowMove();
    }
    
    /// <summary>
    /// Reads this stage's key; for example, t = 3 reads "StageTrainedRecordPrefix3". A missing key
    /// yields the default 0, and any stored value other than 1 also counts as not trained.
    /// </summary>
    public bool  IsStageTrained(int t) {
        int v = PlayerPrefs.GetInt(STAGE_TRAINED_RECORD_PREFIX + t, 0);
        return (v == 1);
    }
    
    /// <summary>
    /// Writes 1 under the same key. Save then flushes PlayerPrefs to storage at once instead of
    /// waiting for the application to quit.
    /// </summary>
    public void  SetStageTrained(int t) {
        PlayerPrefs.SetInt(STAGE_TRAINED_RECORD_PREFIX + t, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Builds the stage goal text from StageManager's current mode and slides the banner in. After
    /// the slide, OnBannerInComplete2 starts the frame count that Update uses to close it. A call
    /// while a banner exists is ignored.
    /// </summary>
    public void ShowStageTargetBanner() {
        if (_stageTargetBanner != null) {
            return;
        }

        this.Hide();
        
        _stageTargetBanner = Instantiate(stageTargetBannerPrefab) as GameObject;
        _stageTargetBanner.transform.parent = transform;
        _stageTargetBanner.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _stageTargetBanner.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_1);
        
        // The prefab needs a direct child named Label holding a UILabel.
        UILabel messageLabel = _stageTargetBanner.transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
        
        // Each mode sets its goal line, and every mode except boss adds a moves line only when
        // StageMoves is above 0. For example, score mode with TargetScore 5000 and 20 moves gives
        // "Reach 5000 score." with "You have 20 moves" on a second line; with 0 moves only the
        // first line is shown. A mode not listed leaves the prefab's text.
        switch (StageManager.GetInstance().StageMode) {
            case StageManager.STAGE_MODE_SCORE:
                messageLabel.text = "Reach " + StageManager.GetInstance().TargetScore + " score.";
                if (StageManager.GetInstance().StageMoves > 0) {
                    messageLabel.text += "\nYou have " + StageManager.GetInstance().StageMoves + " moves";
                }
                break;
            case StageManager.STAGE_MODE_MUD_CLEAR:
                messageLabel.text = "Clear all the mud";
                if (StageManager.GetInstance().StageMoves > 0) {
                    messageLabel.text += "\nYou have " + StageManager.GetInstance().StageMoves + " moves";
                }
                break;
            case StageManager.STAGE_MODE_GATHER:
                messageLabel.text = "Gather required puddings";
                if (StageManager.GetInstance().StageMoves > 0) {
                    messageLabel.text += "\nYou have " + StageManager.GetInstance().StageMoves + " moves";
                }
                break;                  
            case StageManager.STAGE_MODE_BOSS:
                // Boss stages never show the moves line, whatever StageMoves holds.
                messageLabel.text = "Beat the boss!";
                break;
            case StageManager.STAGE_MODE_DIAMOND:
                // For example, TargetDiamondNum 4 gives "Bring 4 MagicBeans to the bottom."
                messageLabel.text = "Bring " + StageManager.GetInstance().TargetDiamondNum + " MagicBeans to the bottom.";
                if (StageManager.GetInstance().StageMoves > 0) {
                    messageLabel.text += "\nYou have " + StageManager.GetInstance().StageMoves + " moves";
                }
                break;                  
            case StageManager.STAGE_MODE_MUSHROOM:
                messageLabel.text = "Clear all mushrooms";
                if (StageManager.GetInstance().StageMoves > 0) {
                    messageLabel.text += "\nYou have " + StageManager.GetInstance().StageMoves + " moves";
                }
                break;
            case StageManager.STAGE_MODE_ENEMY:
                messageLabel.text = "Clear all monsters";
                if (StageManager.GetInstance().StageMoves > 0) {
                    messageLabel.text += "\nYou have " + StageManager.GetInstance().StageMoves + " moves";
                }
                break;
            case StageManager.STAGE_MODE_EGG:
                messageLabel.text = "Collect birds";
                if (StageManager.GetInstance().StageMoves > 0) {
                    messageLabel.text += "\nYou have " + StageManager.GetInstance().StageMoves + " moves";
                }
                break;
            case StageManager.STAGE_MODE_FLOWER:
                messageLabel.text = "Grow your conch";
                if (StageManager.GetInstance().StageMoves > 0) {
                    messageLabel.text += "\nYou have " + StageManager.GetInstance().StageMoves + " moves";
                }
                break;
            case StageManager.STAGE_MODE_PIG:
                messageLabel.text = "Catch pigs which eat your puddings";
                if (StageManager.GetInstance().StageMoves > 0) {
                    messageLabel.text += "\nYou have " + StageManager.GetInstance().StageMoves + " moves";
                }
                break;
            case StageManager.STAGE_MODE_RESCUE:
                messageLabel.text = "Rescue trapped puddings!";
                if (StageManager.GetInstance().StageMoves > 0) {
                    messageLabel.text += "\nYou have " + StageManager.GetInstance().StageMoves + " moves";
                }
                break;
            case StageManager.STAGE_MODE_RESCUE_FROM_MUD:
                messageLabel.text = "Rescue muddy puddings!";
                if (StageManager.GetInstance().StageMoves > 0) {
                    messageLabel.text += "\nYou have " + StageManager.GetInstance().StageMoves + " moves";
                }
                break;
            case StageManager.STAGE_MODE_COLOR_SQE:
                messageLabel.text = "Fullfill colored puddings!";
                if (StageManager.GetInstance().StageMoves > 0) {
                    messageLabel.text += "\nYou have " + StageManager.GetInstance().StageMoves + " moves";
                }
                break;
        }
        
        // Same two-leg entry as the other windows, starting from 1136 at z -16.
        iTween.MoveTo(_stageTargetBanner, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_1),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnBannerInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnBannerInComplete1() {
        // Settles at z -20 while creation and close use -16, the same as the splash banner.
        iTween.MoveTo(_stageTargetBanner, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnBannerInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnBannerInComplete2() {
        // Starts the count from 0, so the banner stays for 56 frames after it has fully arrived.
        _showBanner = true;
        _bannerIndex = 0;
    }

    /// <summary>
    /// Destroys the setting window immediately, with no slide-out, then calls CloseDialog. When the
    /// window is absent only CloseDialog runs.
    /// </summary>
    public void CloseSettingWindow() {
        if (_settingWindow != null) {
            Destroy(_settingWindow);
            _settingWindow = null;
        }

        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the setting window in at z -40; ignored while one exists.
    /// </summary>
    public void ShowSettingWindow() {
        if (_settingWindow != null) {
            return;
        }

        this.Hide();
        
        _settingWindow = Instantiate(settingWindowPrefab) as GameObject;
        _settingWindow.transform.parent = transform;
        _settingWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _settingWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_SETTING_WINDOW);
        
        iTween.MoveTo(_settingWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_SETTING_WINDOW),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnSettingWindowInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnSettingWindowInComplete1() {
        Debug.Log("OnOutComplete1 enter");
        iTween.MoveTo(_settingWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_SETTING_WINDOW),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnSettingWindowInComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnSettingWindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the miik window, followed by the shared dialog close.
    /// </summary>
    public void CloseMiikWindow() {
        if (_miikWindow != null) {
            Destroy(_miikWindow);
            _miikWindow = null;
        }

        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the miik window in at the general z of -20; ignored while one exists.
    /// </summary>
    public void ShowMiikWindow() {
        if (_miikWindow != null) {
            return;
        }

        this.Hide();
        
        _miikWindow = Instantiate(miikWindowPrefab) as GameObject;
        _miikWindow.transform.parent = transform;
        _miikWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _miikWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER);
        
        iTween.MoveTo(_miikWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnMiikWindowInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnMiikWindowInComplete1() {
        Debug.Log("OnOutComplete1 enter");
        iTween.MoveTo(_miikWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnMiikWindowInComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnMiikWindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the daily spin window, followed by the shared dialog close.
    /// </summary>
    public void CloseDailySpinWindow() {
        if (_dailySpinWindow != null) {
            Destroy(_dailySpinWindow);
            _dailySpinWindow = null;
        }

        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the daily spin window in at z -20; ignored while one exists.
    /// </summary>
    public void ShowDailySpinWindow() {
        if (_dailySpinWindow != null) {
            return;
        }

        this.Hide();
        
        _dailySpinWindow = Instantiate(dailySpinWindowPrefab) as GameObject;
        _dailySpinWindow.transform.parent = transform;
        _dailySpinWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _dailySpinWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER);
        
        iTween.MoveTo(_dailySpinWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnDailySpinWindowInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnDailySpinWindowInComplete1() {
        Debug.Log("OnOutComplete1 enter");
        iTween.MoveTo(_dailySpinWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnDailySpinWindowInComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnDailySpinWindowInComplete2() {
    }
    
    /// <summary>
    /// Acts on the type and friend id stored by the last ShowFriendAppRequest. Only the life type
    /// does anything, giving a life to that friend through FacebookLeaderboardPannel. NONE,
    /// LIFE_CONFIRM and any unknown value do nothing, and before any request is shown the type is
    /// 0, so the call does nothing.
    /// </summary>
    public void ConfirmFriendAppRequest() {
        switch (friendAppRequestType) {
            case FRIEND_APP_REQUEST_TYPE_NONE:
                break;
            case FRIEND_APP_REQUEST_TYPE_LIFE:
                FacebookLeaderboardPannel.GetInstance().GiveFriendLife(friendId);
                break;
            case FRIEND_APP_REQUEST_TYPE_LIFE_CONFIRM:
                break;
        }
    }
    
    /// <summary>
    /// Destroys the friend request window at once. The stored friendId and request type stay, so
    /// ConfirmFriendAppRequest still acts on them afterwards.
    /// </summary>
    public void CloseFriendAppRequest() {
        if (_friendAppRequestWindow != null) {
            Destroy(_friendAppRequestWindow);
            _friendAppRequestWindow = null;
        }

        this.CloseDialog();
    }
    
    /// <summary>
    /// Shows an incoming friend request with name, message and profile picture, and records its id
    /// and type for ConfirmFriendAppRequest. A call while a request window exists is ignored and
    /// changes none of the stored values.
    /// </summary>
    public void ShowFriendAppRequest(string fid, string friendName, string message, int requestType) {
        if (_friendAppRequestWindow != null) {
            return;
        }

        this.Hide();
        
        // A null message keeps the text of the previous request. Before any message has been
        // given, the label is set to null.
        if (message != null) {
            appRequestMessage = message;
        }
        // Stored even though the window may fail to build later; ConfirmFriendAppRequest uses this
        // value.
        friendId = fid;

        Debug.Log("ShowFriendAppRequest  request type=" + requestType);
        
        // With no name given, the name is looked up from the id.
        if (friendName == null) {
            friendName = FacebookLeaderboardPannel.GetInstance().GetFriendNameByFacebookId(fid);
        }

        _friendAppRequestWindow = Instantiate(friendAppRequestWindowPrefab) as GameObject;
        _friendAppRequestWindow.transform.parent = transform;
        _friendAppRequestWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _friendAppRequestWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER);
        
        // The prefab needs direct children FriendName-Label, Message-Label and
        // FriendProfile-Texture, or FindChild returns null and the next call throws.
        UILabel nameLabel = _friendAppRequestWindow.transform.FindChild("FriendName-Label").GetComponent(typeof(UILabel)) as UILabel;
        UILabel messageLabel = _friendAppRequestWindow.transform.FindChild("Message-Label").GetComponent(typeof(UILabel)) as UILabel;
        UITexture friendTex = _friendAppRequestWindow.transform.FindChild("FriendProfile-Texture").GetComponent(typeof(UITexture)) as UITexture;
        
        nameLabel.text = friendName;
        messageLabel.text = appRequestMessage;
        
        Texture2D p = UserProfileImageManager.GetInstance().GetProfile(fid);
        // UnityEngine.Object converts to false when null or destroyed, so a missing profile
        // picture falls back to the player's default material.
        if (p) {
            // A new material is created for each request window that has a profile picture.
            friendTex.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            friendTex.material.mainTexture = p;
        } else {
            friendTex.material = FacebookPlayer.GetInstance()._playerMDefault;
        }
        
        // Records code 4 in Type, the same code the purchase windows use.
        _type = MESSAGE_WINDOW_PRUCHASE_CORNS;
        
        // Set after the window is built; ConfirmFriendAppRequest reads it.
        friendAppRequestType = requestType;
        
        iTween.MoveTo(_friendAppRequestWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnFriendAppRequestInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnFriendAppRequestInComplete1() {
        Debug.Log("OnOutComplete1 enter");
        iTween.MoveTo(_friendAppRequestWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnFriendAppRequestInComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnFriendAppRequestInComplete2() {
    }
    
    /// <summary>
    /// Destroys the stage failed window at once, then runs the shared dialog close.
    /// </summary>
    public void StageFailedClose() {
        if (_stageFailedWindow != null) {
            Destroy(_stageFailedWindow);
            _stageFailedWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Shows the stage failed window unless it, or the out-of-moves window, is already open.
    /// ShowOutMovesWindow makes the mirror check, so at most one of the two exists at a time.
    /// </summary>
    public void StageFailed(bool userExit = false) {
        if (_stageFailedWindow != null) {
            return;
        }

        if (_outMovesWindow != null) {
            return;
        }

        this.Hide();
        
        _stageFailedWindow = Instantiate(stageFailedWindowPrefab) as GameObject;
        _stageFailedWindow.transform.parent = transform;
        _stageFailedWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _stageFailedWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_STAGE_FAILED);
        
        // Records code 4 in Type, like the purchase windows.
        _type = MESSAGE_WINDOW_PRUCHASE_CORNS;
        
        iTween.MoveTo(_stageFailedWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_STAGE_FAILED),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnStageFailedInComplete",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    /// <summary>
    /// Second leg of the failed window's entry; when it settles, OnStageFailedOutComplete runs the
    /// failure bookkeeping.
    /// </summary>
    void OnStageFailedInComplete() {
        iTween.MoveTo(_stageFailedWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_STAGE_FAILED),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnStageFailedOutComplete",
            "onCompleteTarget", this.gameObject
        ));
    }

    /// <summary>
    /// Runs once the failed window is in place. LifeManager is told of the failure, and the
    /// first-fail hint is considered only after that notification.
    /// </summary>
    void OnStageFailedOutComplete() {
        LifeManager.GetInstance().NotifyStageFailed();

        // The hint appears only on the first failure and only while its trained flag is unset.
        if (LifeManager.GetInstance().IsFirstFailling() 
        && !LifeManager.GetInstance().IsFirstFailedTrained()) {
            // timed = true, so the hint closes itself once the banner countdown runs out.
            this.ShowTrainingBannerEx("You Failed! Don't worry! You will not lose you life in the first one hour!", 
                true, 
                0, 
                0);
            // Marked right after the hint is requested, so later failures skip this branch.
            LifeManager.GetInstance().SetFirstFailedTrained();
        }
    }
    
    /// <summary>
    /// Destroys the booster purchase window at once; PurchaseBoosterIndex keeps its value.
    /// </summary>
    public void ClosePurchaseBooster() {
        if (_purchaseBoosterWindow != null) {
            Destroy(_purchaseBoosterWindow);
            _purchaseBoosterWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Last index accepted by ShowPurchaseBooster, 1 before any call; not reset when the window
    /// closes.
    /// </summary>
    public int PurchaseBoosterIndex {
        get {
            return purchaseBoosterIndex;
        }
    }
    
    /// <summary>
    /// Opens the booster shop entry for one index. Calls while the window exists are ignored.
    /// </summary>
    public void ShowPurchaseBooster(int boostIndex) {
        if (_purchaseBoosterWindow != null) {
            return;
        }
        
        this.Hide();
        
        _purchaseBoosterWindow = Instantiate(purchaseBoosterWindowPrefab) as GameObject;
        _purchaseBoosterWindow.transform.parent = transform;
        _purchaseBoosterWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _purchaseBoosterWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_PURCHASE_BOOSTER);
        
        // Stored after the early return, so a call ignored because the window is open leaves the
        // index unchanged.
        purchaseBoosterIndex = boostIndex;
        
        UISprite boostIconSprite = _purchaseBoosterWindow.transform.FindChild("boostIcon").GetComponent(typeof(UISprite)) as UISprite;
        UILabel descLabel = _purchaseBoosterWindow.transform.FindChild("descLabel").GetComponent(typeof(UILabel)) as UILabel;
        UILabel buttonTextLabel = _purchaseBoosterWindow.transform.FindChild("ButtonTextLabel").GetComponent(typeof(UILabel)) as UILabel;
        
        // Indexes 1 to 5 set icon, description and price text; for example, 4 gives sprite props3
        // and "Buy For 180". The sprite names do not follow the index: 2 uses props22 and 3 uses
        // props2. Other indexes keep the prefab's contents.
        switch (boostIndex) {
            case 1:
                boostIconSprite.spriteName = "props1";
                descLabel.text = "Harvest a single fruit.";
                buttonTextLabel.text = "Buy For " + 150;
                break;
            case 2:
                boostIconSprite.spriteName = "props22";
                descLabel.text = "Add three random power spirit.";
                buttonTextLabel.text = "Buy For " + 210;
                break;
            case 3:
                boostIconSprite.spriteName = "props2";
                descLabel.text = "Harvest a whole row of puddings.";
                buttonTextLabel.text = "Buy For " + 270;
                break;
            case 4:
                boostIconSprite.spriteName = "props3";
                descLabel.text = "Increase all puddings' output by one.";
                buttonTextLabel.text = "Buy For " + 180;
                break;
            case 5:
                boostIconSprite.spriteName = "props4";
                descLabel.text = "Harvest all puddings with a same kind.";
                buttonTextLabel.text = "Buy For " + 360;
                break;
            
        }
        
        // Code 4 again, shared with the other purchase windows.
        _type = MESSAGE_WINDOW_PRUCHASE_CORNS;
        
        // The callback strings here and in the next handler must match those method names exactly,
        // including their spelling.
        iTween.MoveTo(_purchaseBoosterWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_PURCHASE_BOOSTER),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnurchaseBoosterInComplete",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnurchaseBoosterInComplete() {
        Debug.Log("OnOutComplete1 enter");
        iTween.MoveTo(_purchaseBoosterWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_PURCHASE_BOOSTER),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnurchaseBoosterOutComplete",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnurchaseBoosterOutComplete() {
    }
    
    /// <summary>
    /// Destroys the booster training window at once, then runs the shared dialog close.
    /// </summary>
    public void CloseTrainingBooster() {
        if (_trainingBoosterWindow != null) {
            Destroy(_trainingBoosterWindow);
            _trainingBoosterWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Same icon and description mapping as ShowPurchaseBooster but with no price label, at z -17;
    /// for example, 2 gives props22 and the three-spirit text.
    /// </summary>
    public void ShowTrainingBooster(int boostIndex) {
        if (_trainingBoosterWindow != null) {
            return;
        }

        this.Hide();
        
        _trainingBoosterWindow = Instantiate(trainingBoosterPrefab) as GameObject;
        _trainingBoosterWindow.transform.parent = transform;
        _trainingBoosterWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _trainingBoosterWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_7);
        
        UISprite boostIconSprite = _trainingBoosterWindow.transform.FindChild("boostIcon").GetComponent(typeof(UISprite)) as UISprite;
        UILabel descLabel = _trainingBoosterWindow.transform.FindChild("descLabel").GetComponent(typeof(UILabel)) as UILabel;
        
        switch (boostIndex) {
            case 1:
                boostIconSprite.spriteName = "props1";
                descLabel.text = "Harvest a single fruit.";
                break;
            case 2:
                boostIconSprite.spriteName = "props22";
                descLabel.text = "Add three random power spirit.";
                break;
            case 3:
                boostIconSprite.spriteName = "props2";
                descLabel.text = "Harvest the whole row puddings.";
                break;
            case 4:
                boostIconSprite.spriteName = "props3";
                descLabel.text = "Increase all puddings' output by one.";
                break;
            case 5:
                boostIconSprite.spriteName = "props4";
                descLabel.text = "Harvest all puddings with a same kind.";
                break;
        }
        
        _type = MESSAGE_WINDOW_PRUCHASE_CORNS;
        
        iTween.MoveTo(_trainingBoosterWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_7),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnTrainingBoosterInComplete",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnTrainingBoosterInComplete() {
        Debug.Log("OnOutComplete1 enter");
        iTween.MoveTo(_trainingBoosterWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_7),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnTrainingBoosterOutComplete",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnTrainingBoosterOutComplete() {
    }
    
    /// <summary>
    /// Destroys the life purchase window at once. PurchaseDiamonds also calls this before opening
    /// its own window.
    /// </summary>
    public void PurchaseLifeClose() {
        if (_lifePurchaseWindow != null) {
            Destroy(_lifePurchaseWindow);
            _lifePurchaseWindow = null;
        }

        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides in the life purchase window at z -42 and records code 4 in Type; ignored while one
    /// exists.
    /// </summary>
    public void PurchaseLife() {
        if (_lifePurchaseWindow != null) {
            return;
        }

        this.Hide();
        
        _lifePurchaseWindow = Instantiate(lifePurchaseWindowPrefab) as GameObject;
        _lifePurchaseWindow.transform.parent = transform;
        _lifePurchaseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _lifePurchaseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_PURCHASE_LIFE);
        
        _type = MESSAGE_WINDOW_PRUCHASE_CORNS;
        
        iTween.MoveTo(_lifePurchaseWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_PURCHASE_LIFE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnPurchaseLifeInComplete",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnPurchaseLifeInComplete() {
        Debug.Log("OnOutComplete1 enter");
        iTween.MoveTo(_lifePurchaseWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_PURCHASE_LIFE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnPurchaseLifeOutComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnPurchaseLifeOutComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the diamond purchase window, followed by the shared dialog close.
    /// </summary>
    public void PurchaseDiamondsClose() {
        if (_diamondPurchaseWindow != null) {
            Destroy(_diamondPurchaseWindow);
            _diamondPurchaseWindow = null;
        }
        this.CloseDialog();
    }
    
    /// <summary>
    /// Opens the diamond store at z -40. Calls while it exists are ignored before anything else
    /// runs, so the life window is closed only when the diamond window is really opened.
    /// </summary>
    public void PurchaseDiamonds() {
        if (_diamondPurchaseWindow != null) {
            return;
        }

        this.Hide();
        // Closes the life purchase window first, so opening the diamond store from it replaces
        // that window instead of stacking on it.
        this.PurchaseLifeClose();
        
        _diamondPurchaseWindow = Instantiate(purchaseDiamondsWindowPrefab) as GameObject;
        _diamondPurchaseWindow.transform.parent = transform;
        _diamondPurchaseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _diamondPurchaseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_PURCHASE_DIAMONDS);
        
        _type = MESSAGE_WINDOW_PRUCHASE_CORNS;
        
        iTween.MoveTo(_diamondPurchaseWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_PURCHASE_DIAMONDS),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnPurchaseDiamondsInComplete",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnPurchaseDiamondsInComplete() {
        iTween.MoveTo(_diamondPurchaseWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_PURCHASE_DIAMONDS),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnPurchaseDiamondsOutComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnPurchaseDiamondsOutComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the encyclopedia window.
    /// </summary>
    public void EncyclopediaWindowClose() {
        if (_encyclopediaWindow != null) {
            Destroy(_encyclopediaWindow);
            _encyclopediaWindow = null;
        }

        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the encyclopedia window in at z -30; ignored while one exists.
    /// </summary>
    public void ShowEncyclopediaWindow() {
        if (_encyclopediaWindow != null) {
            return;
        }

        this.Hide();
        
        _encyclopediaWindow = Instantiate(encyclopendiaWindowPrefab) as GameObject;
        _encyclopediaWindow.transform.parent = transform;
        _encyclopediaWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _encyclopediaWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_ENCYCLOPIA);
        
        iTween.MoveTo(_encyclopediaWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_ENCYCLOPIA),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnEncyclopediaInComplete",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnEncyclopediaInComplete() {
        iTween.MoveTo(_encyclopediaWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_ENCYCLOPIA),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnEncyclopediaOutComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnEncyclopediaOutComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the email window.
    /// </summary>
    public void CloseEmailWindow() {
        if (_emailWindow != null) {
            Destroy(_emailWindow);
            _emailWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the email window in at z -16; ignored while one exists.
    /// </summary>
    public void ShowEmailWindow() {
        if (_emailWindow != null) {
            return;
        }
        
        this.Hide();
        
        _emailWindow = Instantiate(emailWindowPrefab) as GameObject;
        _emailWindow.transform.parent = transform;
        _emailWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _emailWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_EMAIL);
        
        iTween.MoveTo(_emailWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_EMAIL),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnEmailWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnEmailWindowInComplete1() {
        iTween.MoveTo(_emailWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_EMAIL),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnEmailWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnEmailWindowInComplete2() {
    }
    
    /// <summary>
    /// Closes the splash kept in _firstPurchaseFlashWindow at once.
    /// </summary>
    public void CloseFirstPurchaseSplashWindow() {
        if (_firstPurchaseFlashWindow != null) {
            Destroy(_firstPurchaseFlashWindow);
            _firstPurchaseFlashWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the first purchase splash in at z -33; ignored while one exists.
    /// </summary>
    public void ShowFirstPurchaseSplashWindow() {
        if (_firstPurchaseFlashWindow != null) {
            return;
        }

        this.Hide();
        
        _firstPurchaseFlashWindow = Instantiate(firstPurchaseFlashWindowPrefab) as GameObject;
        _firstPurchaseFlashWindow.transform.parent = transform;
        _firstPurchaseFlashWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _firstPurchaseFlashWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_FIRST_PURCHASE_SLASH);
        
        iTween.MoveTo(_firstPurchaseFlashWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_FIRST_PURCHASE_SLASH),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnFirstPurchaseSplashWindowInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }

    void OnFirstPurchaseSplashWindowInComplete1() {
        iTween.MoveTo(_firstPurchaseFlashWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_FIRST_PURCHASE_SLASH),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnFirstPurchaseSplashWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnFirstPurchaseSplashWindowInComplete2() {
    }
    
    /// <summary>
    /// Closes the christmas purchase splash at once.
    /// </summary>
    public void CloseChristmasPurchaseSplashWindow() {
        if (_christmasPurchaseFlashWindow != null) {
            Destroy(_christmasPurchaseFlashWindow);
            _christmasPurchaseFlashWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides in the christmas purchase splash with the amount shown; ignored while one exists.
    /// </summary>
    public void ShowChristmasPurchaseSplashWindow(int amt) {
        if (_christmasPurchaseFlashWindow != null) {
            return;
        }

        this.Hide();
        
        _christmasPurchaseFlashWindow = Instantiate(christmasPurchaseFlashWindowPrefab) as GameObject;
        _christmasPurchaseFlashWindow.transform.parent = transform;
        _christmasPurchaseFlashWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _christmasPurchaseFlashWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE_SLASH);
        
        UILabel messageLabel = _christmasPurchaseFlashWindow.transform.FindChild("AmtLabel").GetComponent(typeof(UILabel)) as UILabel;
        // An amount of 50 shows "+50"; a negative amount keeps the plus sign, giving "+-5".
        messageLabel.text = "+" + amt;
        
        iTween.MoveTo(_christmasPurchaseFlashWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE_SLASH),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnChristmasPurchaseSplashWindowInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }

    void OnChristmasPurchaseSplashWindowInComplete1() {
        iTween.MoveTo(_christmasPurchaseFlashWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE_SLASH),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnChristmasPurchaseSplashWindowInComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnChristmasPurchaseSplashWindowInComplete2() {
    }
    
    /// <summary>
    /// Closes the bonus flash at once, then runs the shared dialog close.
    /// </summary>
    public void CloseBonusFlashWindow() {
        if (_bonusFlashWindow != null) {
            Destroy(_bonusFlashWindow);
            _bonusFlashWindow = null;
        }

        this.CloseDialog();
    }
    
    /// <summary>
    /// Shows one bonus with icon and amount; ignored while a bonus flash exists, so a second bonus
    /// at that time is not displayed.
    /// </summary>
    public void ShowBonusFlashWindow(int bonusType, int bonusAmount) {
        if (_bonusFlashWindow != null) {
            return;
        }
        
        this.Hide();
        
        _bonusFlashWindow = Instantiate(bonusFlashWindowPrefab) as GameObject;
        _bonusFlashWindow.transform.parent = transform;
        _bonusFlashWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _bonusFlashWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_BONUS_FLASH);
        
        UISprite bonusIconSprite = _bonusFlashWindow.transform.FindChild("bonusIcon").GetComponent(typeof(UISprite)) as UISprite;
        UILabel bonusAmountLabel = _bonusFlashWindow.transform.FindChild("bonusAmount").GetComponent(typeof(UILabel)) as UILabel;
        
        // Coins and diamond use their own pop-window sprites, and props 1 to 4 use props1 to
        // props4. Any other type keeps the prefab's icon but still shows the amount.
        switch (bonusType) {
            case BONUS_TYPE_COINS:
                bonusIconSprite.spriteName = "PopWindowCoins";
                break;
            case BONUS_TYPE_DIAMOND:
                bonusIconSprite.spriteName = "PopWindowDiamond";
                break;
            case BONUS_TYPE_PROP1:
                bonusIconSprite.spriteName = "props1";
                break;
            case BONUS_TYPE_PROP2:
                bonusIconSprite.spriteName = "props2";
                break;
            case BONUS_TYPE_PROP3:
                bonusIconSprite.spriteName = "props3";
                break;
            case BONUS_TYPE_PROP4:
                bonusIconSprite.spriteName = "props4";
                break;
        }
        
        // A bonusAmount of 30 shows "+ 30", with a space after the plus unlike the christmas
        // splash.
        bonusAmountLabel.text = "+ " + bonusAmount;
        
        iTween.MoveTo(_bonusFlashWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_BONUS_FLASH),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnBonusFlashWindowInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }

    void OnBonusFlashWindowInComplete1() {
        iTween.MoveTo(_bonusFlashWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_BONUS_FLASH),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnBonusFlashWindowInComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnBonusFlashWindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the daily bonus window.
    /// </summary>
    public void CloseDailyBonusWindow() {
        if (_dailyBonusWindow != null) {
            Destroy(_dailyBonusWindow);
            _dailyBonusWindow = null;
        }

        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides in the daily bonus window and, for later days, scrolls its list before the slide
    /// starts.
    /// </summary>
    public void ShowDailyBonusWindow() {
        if (_dailyBonusWindow != null) {
            return;
        }
        
        this.Hide();
        
        _dailyBonusWindow = Instantiate(dailyBonusWindowPrefab) as GameObject;
        _dailyBonusWindow.transform.parent = transform;
        _dailyBonusWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _dailyBonusWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_12);
        
        // Index of the next unclaimed item according to DailyBonusManager.
        int nextUnchecked = DailyBonusManager.GetInstance().GetNextUnCheckedItem();
        // For an index above 9 the list is scrolled: 10 scrolls, 9 does not.
        if (nextUnchecked > 9) {
            UIPanel bonusPanel = _dailyBonusWindow.transform.FindChild("bonusPanel").GetComponent(typeof(UIPanel)) as UIPanel;
            
            // The panel moves up 254 units while its clip rectangle moves down 254 in the panel's
            // own space. The visible area stays in the same place on screen while the content
            // shifts up by 254, bringing later items into view.
            bonusPanel.transform.localPosition = new Vector3(bonusPanel.transform.localPosition.x, bonusPanel.transform.localPosition.y+254.0f, bonusPanel.transform.localPosition.z);
            bonusPanel.clipRange = new Vector4(bonusPanel.clipRange.x, bonusPanel.clipRange.y-254.0f, bonusPanel.clipRange.z, bonusPanel.clipRange.w);
        }
        
        iTween.MoveTo(_dailyBonusWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_12),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnDailyBonusWindowInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }

    void OnDailyBonusWindowInComplete1() {
        iTween.MoveTo(_dailyBonusWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_12),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnDailyBonusWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnDailyBonusWindowInComplete2() {
    }

    /// <summary>
    /// True while the out-of-moves window exists, including during any close.
    /// </summary>
    public bool IsOutMovesWindowShow() {
        return _outMovesWindow != null;
    }

    /// <summary>
    /// Destroys the out-of-moves window at once, which also lets StageFailed proceed again.
    /// </summary>
    public void CloseOutMovesWindow() {
        if (_outMovesWindow != null) {
            Destroy(_outMovesWindow);
            _outMovesWindow = null;
        }

        this.CloseDialog();
    }
    
    /// <summary>
    /// Shows the out-of-moves window unless it or the stage failed window is open; this mirrors the
    /// check in StageFailed.
    /// </summary>
    public void ShowOutMovesWindow() {
        if (_outMovesWindow != null) {
            return;
        }

        if (_stageFailedWindow != null) {
            return;
        }

        this.Hide();
        
        _outMovesWindow = Instantiate(OutMovesWindowPrefab) as GameObject;
        _outMovesWindow.transform.parent = transform;
        _outMovesWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _outMovesWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_OUT_MOVES);
        
        iTween.MoveTo(_outMovesWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_OUT_MOVES),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnOutMovesWindowInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnOutMovesWindowInComplete1() {
        iTween.MoveTo(_outMovesWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_OUT_MOVES),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnOutMovesWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }

    void OnOutMovesWindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the touch-to-use window.
    /// </summary>
    public void CloseTouchToUseWindow() {
        if (_touchToUseWindow != null) {
            Destroy(_touchToUseWindow);
            _touchToUseWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the touch-to-use window in at z -14; ignored while one exists.
    /// </summary>
    public void ShowTouchToUseWindow() {
        if (_touchToUseWindow != null) {
            return;
        }
        
        this.Hide();
        
        _touchToUseWindow = Instantiate(touchToUseWindowPrefab) as GameObject;
        _touchToUseWindow.transform.parent = transform;
        _touchToUseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _touchToUseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_TOUCH_TO_USE);
        
        iTween.MoveTo(_touchToUseWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_TOUCH_TO_USE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnTouchToUseWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnTouchToUseWindowInComplete1() {
        iTween.MoveTo(_touchToUseWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_TOUCH_TO_USE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnTouchToUseWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnTouchToUseWindowInComplete2() {
    }

    /// <summary>
    /// Immediate close of the boss stage selector.
    /// </summary>
    public void CloseBossSelectorWindow() {
        if (_bossStageSelectorWindow != null) {
            Destroy(_bossStageSelectorWindow);
            _bossStageSelectorWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the boss stage selector in at z -15; ignored while one exists.
    /// </summary>
    public void ShowBossSelectorWindow() {
        if (_bossStageSelectorWindow != null) {
            return;
        }
        
        this.Hide();
        
        _bossStageSelectorWindow = Instantiate(bossStageSelectorWindowPrefab) as GameObject;
        _bossStageSelectorWindow.transform.parent = transform;
        _bossStageSelectorWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _bossStageSelectorWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_BOSS_SELECTOR);
        
        iTween.MoveTo(_bossStageSelectorWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_BOSS_SELECTOR),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnBossSelectorWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnBossSelectorWindowInComplete1() {
        iTween.MoveTo(_bossStageSelectorWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_BOSS_SELECTOR),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnBossSelectorWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnBossSelectorWindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the boost unlock message.
    /// </summary>
    public void CloseBoostUnlockWindow() {
        if (_boostUnlockMessageWindow != null) {
            Destroy(_boostUnlockMessageWindow);
            _boostUnlockMessageWindow = null;
        }

        this.CloseDialog();
    }
    
    /// <summary>
    /// Shows a boost unlock message with its icon; ignored while one is open.
    /// </summary>
    public void ShowBoostUnlockWindow(int bIndex, string message) {
        if (_boostUnlockMessageWindow != null) {
            return;
        }
        
        this.Hide();
        
        _boostUnlockMessageWindow = Instantiate(boostUnlockMessagePrefab) as GameObject;
        _boostUnlockMessageWindow.transform.parent = transform;
        _boostUnlockMessageWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _boostUnlockMessageWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_BOOST_UNLOCK);
        
        UILabel messageLabel = _boostUnlockMessageWindow.transform.FindChild("Message-Label").GetComponent(typeof(UILabel)) as UILabel;
        messageLabel.text = message;

        UISprite boostIconSprite = _boostUnlockMessageWindow.transform.FindChild("propIcon").GetComponent(typeof(UISprite)) as UISprite;
        // The sprite name is built from the index, so 2 gives "props2". Unlike the purchase
        // windows there is no range check, and an index with no matching sprite name is passed on
        // as it is.
        boostIconSprite.spriteName = "props" + bIndex;

        iTween.MoveTo(_boostUnlockMessageWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_BOOST_UNLOCK),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnBoostUnlockWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnBoostUnlockWindowInComplete1() {
        iTween.MoveTo(_boostUnlockMessageWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_BOOST_UNLOCK),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnBoostUnlockWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnBoostUnlockWindowInComplete2() {
    }
    
    /// <summary>
    /// Destroys whichever window is in _enemyDescWindow, then runs the shared dialog close.
    /// </summary>
    public void CloseEnemyDescWindow() {
        if (_enemyDescWindow != null) {
            Destroy(_enemyDescWindow);
            _enemyDescWindow = null;
        }
        
        this.CloseDialog();

        // Resumes only when a timed game is playing and is paused; otherwise the game state is
        // left as it was.
        if (GameEngine.GetInstance().GameTimePlaying() && GameEngine.GetInstance().IsGamePause()) {
            GameEngine.GetInstance().GameResume();
        }
    }
    
    /// <summary>
    /// Opens an enemy description filled through EnemyDescWindow; it does not pause the game
    /// itself. Ignored while any window using _enemyDescWindow is open.
    /// </summary>
    public void ShowEnemyDescWindow(int enemyIndex, string titleString) {
        if (_enemyDescWindow != null) {
            return;
        }
        
        this.Hide();
        
        _enemyDescWindow = Instantiate(enemyDescWindowPrefab) as GameObject;
        _enemyDescWindow.transform.parent = transform;
        _enemyDescWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _enemyDescWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_ENEMY_DESC);
        
        // The prefab's root must carry an EnemyDescWindow component, or the setter calls throw.
        EnemyDescWindow window = _enemyDescWindow.GetComponent(typeof(EnemyDescWindow)) as EnemyDescWindow;
        window.SetEnemyIndex(enemyIndex);
        window.SetTitle(titleString);
        
        iTween.MoveTo(_enemyDescWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_ENEMY_DESC),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnEnemyDescWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnEnemyDescWindowInComplete1() {
        iTween.MoveTo(_enemyDescWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_ENEMY_DESC),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnEnemyDescWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnEnemyDescWindowInComplete2() {
    }
    
    /// <summary>
    /// Shares _enemyDescWindow with CloseEnemyDescWindow, so it removes whichever description
    /// window is open. Unlike that method, it calls GameResume unconditionally.
    /// </summary>
    public void CloseNewEnemyWindow() {
        if (_enemyDescWindow != null) {
            Destroy(_enemyDescWindow);
            _enemyDescWindow = null;
        }
        
        this.CloseDialog();
        
        GameEngine.GetInstance().GameResume();
    }
    
    /// <summary>
    /// Uses the same prefab and field as ShowEnemyDescWindow but at z -80. Because the field is
    /// shared, it returns early while an enemy description is open, and vice versa.
    /// </summary>
    public void ShowNewEnemyWindow(int enemyIndex, string titleString) {
        if (_enemyDescWindow != null) {
            return;
        }
        
        this.Hide();
        
        _enemyDescWindow = Instantiate(enemyDescWindowPrefab) as GameObject;
        _enemyDescWindow.transform.parent = transform;
        _enemyDescWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _enemyDescWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_NEW_ENEMY);
        
        EnemyDescWindow window = _enemyDescWindow.GetComponent(typeof(EnemyDescWindow)) as EnemyDescWindow;
        window.SetEnemyIndex(enemyIndex);
        window.SetTitle(titleString);
        
        iTween.MoveTo(_enemyDescWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_NEW_ENEMY),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnNewEnemyWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnNewEnemyWindowInComplete1() {
        iTween.MoveTo(_enemyDescWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_NEW_ENEMY),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnNewEnemyWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnNewEnemyWindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the army description window; it does not touch the game's pause state.
    /// </summary>
    public void CloseArmyDescWindow() {
        if (_armyDescWindow != null) {
            Destroy(_armyDescWindow);
            _armyDescWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Reuses the enemy description prefab, filled through SetArmyIndex instead of SetEnemyIndex.
    /// It has its own field, so it can be open alongside an enemy description.
    /// </summary>
    public void ShowArmyDescWindow(int armyIndex, string titleString) {
        if (_armyDescWindow != null) {
            return;
        }
        
        this.Hide();
        
        _armyDescWindow = Instantiate(enemyDescWindowPrefab) as GameObject;
        _armyDescWindow.transform.parent = transform;
        _armyDescWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _armyDescWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_ARMY_DESC);
        
        EnemyDescWindow window = _armyDescWindow.GetComponent(typeof(EnemyDescWindow)) as EnemyDescWindow;
        window.SetArmyIndex(armyIndex);
        window.SetTitle(titleString);
        
        iTween.MoveTo(_armyDescWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_ARMY_DESC),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnArmyDescWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnArmyDescWindowInComplete1() {
        iTween.MoveTo(_armyDescWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_ARMY_DESC),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnArmyDescWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnArmyDescWindowInComplete2() {
    }
    /// <summary>
    /// Immediate close of the hero room window.
    /// </summary>
    public void CloseHeroRoomWindow() {
        if (_heroRoomWindow != null) {
            Destroy(_heroRoomWindow);
            _heroRoomWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Opens the hero room with a hero preselected; without an argument hero 1 is selected. Ignored
    /// while the room is open, so the selection of an open room is not changed.
    /// </summary>
    public void ShowHeroRoomWindow(int heroId = 1) {
        if (_heroRoomWindow != null) {
            return;
        }
        
        this.Hide();
        
        _heroRoomWindow = Instantiate(heroRoomWindowPrefab) as GameObject;
        _heroRoomWindow.transform.parent = transform;
        _heroRoomWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _heroRoomWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_HERO_ROOM);
        
        HeroRoomWindow window = _heroRoomWindow.GetComponent(typeof(HeroRoomWindow)) as HeroRoomWindow;
        // Set before the slide-in starts, so the window has its selection for its whole entry.
        window.SelectedHeroId = heroId;
        
        iTween.MoveTo(_heroRoomWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_HERO_ROOM),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnHeroRoomWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnHeroRoomWindowInComplete1() {
        iTween.MoveTo(_heroRoomWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_HERO_ROOM),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnHeroRoomWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnHeroRoomWindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the army room window.
    /// </summary>
    public void CloseArmyRoomWindow() {
        if (_ArmyRoomWindow != null) {
            Destroy(_ArmyRoomWindow);
            _ArmyRoomWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the army room window in at z -34; ignored while one exists.
    /// </summary>
    public void ShowArmyRoomWindow() {
        if (_ArmyRoomWindow != null) {
            return;
        }
        
        this.Hide();
        
        _ArmyRoomWindow = Instantiate(armyRoomWindowPrefab) as GameObject;
        _ArmyRoomWindow.transform.parent = transform;
        _ArmyRoomWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _ArmyRoomWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_ARMY_ROOM);
        
        iTween.MoveTo(_ArmyRoomWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_ARMY_ROOM),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnArmyRoomWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnArmyRoomWindowInComplete1() {
        iTween.MoveTo(_ArmyRoomWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_ARMY_ROOM),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnArmyRoomWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnArmyRoomWindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the revive window.
    /// </summary>
    public void CloseReviveWindow() {
        if (_reviveWindow != null) {
            Destroy(_reviveWindow);
            _reviveWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the revive window in at z -34; ignored while one exists.
    /// </summary>
    public void ShowReviveWindow() {
        if (_reviveWindow != null) {
            return;
        }
        
        this.Hide();
        
        _reviveWindow = Instantiate(reviveWindowPrefab) as GameObject;
        _reviveWindow.transform.parent = transform;
        _reviveWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _reviveWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_REVIVE);
        
        iTween.MoveTo(_reviveWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_REVIVE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnReviveWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnReviveWindowInComplete1() {
        iTween.MoveTo(_reviveWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_REVIVE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnReviveWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnReviveWindowInComplete2() {
    }
    
    /// <summary>
    /// Returns false and leaves the window open when StageVictoryWindow reports it cannot close
    /// yet. Otherwise it destroys the window, runs the shared dialog close and returns true; with
    /// no window it also returns true.
    /// </summary>
    public bool CloseStageVictoryWindow() {
        if (_stageVictoryWindow != null) {
            StageVictoryWindow cw = _stageVictoryWindow.GetComponent(typeof(StageVictoryWindow)) as StageVictoryWindow;
            
            if (!cw.CanCloseWindow()) {
                return false;
            }
            
            Destroy(_stageVictoryWindow);
            _stageVictoryWindow = null;
        }
        
        this.CloseDialog();
        
        return true;
    }
    
    /// <summary>
    /// Grants the stage rewards and slides the victory window in, then starts its star display. A
    /// call while the window is open returns before any reward is granted.
    /// </summary>
    public void ShowStageVictoryWindow(int stars, int killEnemyNum, int rubyBonus, int exp, int stage1, int stage2) {
        if (_stageVictoryWindow != null) {
            return;
        }
        
        this.Hide();
        
        // Experience is added when the window is shown, not when it closes, so closing or failing
        // to close it does not change the grant.
        ExpManager.GetInstance().AddExp(exp);
        
        _stageVictoryWindow = Instantiate(stageVictoryWindowPrefab) as GameObject;
        _stageVictoryWindow.transform.parent = transform;
        _stageVictoryWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _stageVictoryWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_STAGE_VICTORY);
        
        // The values are set on the window before its slide-in, so they are in place when
        // StarShowStars runs.
        StageVictoryWindow window = _stageVictoryWindow.GetComponent(typeof(StageVictoryWindow)) as StageVictoryWindow;
        window.Stars = stars;
        window.RubyBonus = rubyBonus;
        window.KillEnemyNum = killEnemyNum;
        window.Stage1 = stage1;
        window.Stage2 = stage2;
        window.Exp = exp;
        
        // The ruby bonus is credited to the user's diamonds at the same time as the window's
        // fields are set.
        UserManager.GetInstance().AddDiamonds(rubyBonus);
        
        iTween.MoveTo(_stageVictoryWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_STAGE_VICTORY),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnStageVictoryWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnStageVictoryWindowInComplete1() {
        iTween.MoveTo(_stageVictoryWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_STAGE_VICTORY),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnStageVictoryWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    /// <summary>
    /// Starts the star display only after the window has fully arrived. The component lookup
    /// assumes the window still exists when the second leg ends.
    /// </summary>
    void OnStageVictoryWindowInComplete2() {
        StageVictoryWindow window = _stageVictoryWindow.GetComponent(typeof(StageVictoryWindow)) as StageVictoryWindow;
        window.StarShowStars();
    }
    
    /// <summary>
    /// Immediate close of the first training window.
    /// </summary>
    public void CloseTraining1Window() {
        if (_trainingWindow1 != null) {
            Destroy(_trainingWindow1);
            _trainingWindow1 = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the first training window in at z -35; ignored while one exists.
    /// </summary>
    public void ShowTraining1Window() {
        if (_trainingWindow1 != null) {
            return;
        }
        
        this.Hide();
        
        _trainingWindow1 = Instantiate(trainingWindow1Prefab) as GameObject;
        _trainingWindow1.transform.parent = transform;
        _trainingWindow1.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _trainingWindow1.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_TRAINING_1);
        
        iTween.MoveTo(_trainingWindow1, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_TRAINING_1),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnTraining1WindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnTraining1WindowInComplete1() {
        iTween.MoveTo(_trainingWindow1, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_TRAINING_1),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnTraining1WindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnTraining1WindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the second training window.
    /// </summary>
    public void CloseTraining2Window() {
        if (_trainingWindow2 != null) {
            Destroy(_trainingWindow2);
            _trainingWindow2 = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the second training window in at z -35; its field is separate from the first's, so
    /// both can be open at once.
    /// </summary>
    public void ShowTraining2Window() {
        if (_trainingWindow2 != null) {
            return;
        }
        
        this.Hide();
        
        _trainingWindow2 = Instantiate(trainingWindow2Prefab) as GameObject;
        _trainingWindow2.transform.parent = transform;
        _trainingWindow2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _trainingWindow2.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_TRAINING_2);
        
        iTween.MoveTo(_trainingWindow2, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_TRAINING_2),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnTraining2WindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnTraining2WindowInComplete1() {
        iTween.MoveTo(_trainingWindow2, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_TRAINING_2),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnTraining2WindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnTraining2WindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the new hero window.
    /// </summary>
    public void CloseNewHeroWindow() {
        if (_newHeroWindow != null) {
            Destroy(_newHeroWindow);
            _newHeroWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Shows the new hero window for the given hero id; ignored while one exists.
    /// </summary>
    public void ShowNewHeroWindow(int heroId) {
        if (_newHeroWindow != null) {
            return;
        }
        
        this.Hide();
        
        _newHeroWindow = Instantiate(newHeroWindowPrefab) as GameObject;
        _newHeroWindow.transform.parent = transform;
        _newHeroWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _newHeroWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_NEW_HERO);
        
        NewHeroWindow window = _newHeroWindow.GetComponent(typeof(NewHeroWindow)) as NewHeroWindow;
        window.HeroId = heroId;
        
        iTween.MoveTo(_newHeroWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_NEW_HERO),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnNewHeroWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnNewHeroWindowInComplete1() {
        iTween.MoveTo(_newHeroWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_NEW_HERO),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnNewHeroWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnNewHeroWindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the new level window.
    /// </summary>
    public void CloseNewLevelWindow() {
        if (_newLevelWindow != null) {
            Destroy(_newLevelWindow);
            _newLevelWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the new level window in at z -36; ignored while one exists.
    /// </summary>
    public void ShowNewLevelWindow() {
        if (_newLevelWindow != null) {
            return;
        }
        
        this.Hide();
        
        _newLevelWindow = Instantiate(newLevelWindowPrefab) as GameObject;
        _newLevelWindow.transform.parent = transform;
        _newLevelWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _newLevelWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_NEW_LEVEL);
        
        iTween.MoveTo(_newLevelWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_NEW_LEVEL),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnNewLevelWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnNewLevelWindowInComplete1() {
        iTween.MoveTo(_newLevelWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_NEW_LEVEL),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnNewLevelWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnNewLevelWindowInComplete2() {
    }
    
    /// <summary>
    /// True while the boost training hint exists.
    /// </summary>
    public bool IsBoostTrainingWindowShow() {
        return _boostTrainingWindow != null;
    }
    
    /// <summary>
    /// Destroys the boost training hint at once, then runs the shared dialog close.
    /// </summary>
    public void CloseBoostTrainingWindow() {
        if (_boostTrainingWindow != null) {
            Destroy(_boostTrainingWindow);
            _boostTrainingWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Places a boost training hint at (fx, fy) with no slide-in or timer, so it stays until
    /// CloseBoostTrainingWindow is called. When fx + 280 exceeds 320 its content is shifted 280
    /// units left; for example fx 100 gives 380 and a shift, while fx 20 gives 300 and no shift.
    /// </summary>
    public void ShowBoostTrainingWindow(string message, int fx, int fy) {
        if (_boostTrainingWindow != null) {
            return;
        }
        
        this.Hide();
        
        _boostTrainingWindow = Instantiate(boostTrainingPrefab) as GameObject;
        _boostTrainingWindow.transform.parent = transform;
        _boostTrainingWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Whichever branch runs, the window starts at (0, 1136); the later assignment moves it to
        // (fx, fy).
        if ((fx + 280) > 320) {
            _boostTrainingWindow.transform.localPosition = new Vector3(0, 1136.0f, MESSAGE_WINDOW_Z_ORDER_BOOST_TRAINING);    
        } else {
            _boostTrainingWindow.transform.localPosition = new Vector3(0, 1136.0f, MESSAGE_WINDOW_Z_ORDER_BOOST_TRAINING);
        }
        
        
        // Message text lives under a direct child named cObjs, so the content can be shifted
        // separately from the window's anchor.
        GameObject content = _boostTrainingWindow.transform.FindChild("cObjs").gameObject;
        
        UILabel messageLabel = content.transform.FindChild("message").GetComponent(typeof(UILabel)) as UILabel;
        messageLabel.text = message;
        
        _boostTrainingWindow.transform.localPosition = new Vector3(fx, fy, MESSAGE_WINDOW_Z_ORDER_BOOST_TRAINING);
         // Same test as above, that is fx greater than 40. With it, the 280-unit content ends at
         // the anchor instead of starting there.
         if ((fx + 280) > 320) {
            content.transform.localPosition = new Vector3(-280, 0, 0);
        } else {
            content.transform.localPosition = new Vector3(0, 0, 0);
        }
    }
    
    /// <summary>
    /// Immediate close of the first purchase window.
    /// </summary>
    public void CloseFirstPurchaseWindow() {
        if (_firstPurchaseWindow != null) {
            Destroy(_firstPurchaseWindow);
            _firstPurchaseWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the first purchase window in at z -16; ignored while one exists.
    /// </summary>
    public void ShowFirstPurchaseWindow() {
        if (_firstPurchaseWindow != null) {
            return;
        }
        
        this.Hide();
        
        _firstPurchaseWindow = Instantiate(firstPurchaseWindowPrefab) as GameObject;
        _firstPurchaseWindow.transform.parent = transform;
        _firstPurchaseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _firstPurchaseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_FIRSTPURCHASE);
        
        iTween.MoveTo(_firstPurchaseWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_FIRSTPURCHASE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnFirstPurchaseWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnFirstPurchaseWindowInComplete1() {
        iTween.MoveTo(_firstPurchaseWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_FIRSTPURCHASE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnFirstPurchaseWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnFirstPurchaseWindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the buy booster window.
    /// </summary>
    public void CloseBuyBoosterWindow() {
        if (_buyBoosterWindow != null) {
            Destroy(_buyBoosterWindow);
            _buyBoosterWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Opens the buy booster window for one booster, at the christmas buy booster z of -34; ignored
    /// while one exists.
    /// </summary>
    public void ShowBuyBoosterWindow(int bIndex) {
        if (_buyBoosterWindow != null) {
            return;
        }
        
        this.Hide();
        
        _buyBoosterWindow = Instantiate(buyBoosterWindowPrefab) as GameObject;
        _buyBoosterWindow.transform.parent = transform;
        _buyBoosterWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _buyBoosterWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_BUY_BOOSTER);
        
        // JMBuyBoosterWindow on the prefab's root receives the booster index before the slide-in.
        JMBuyBoosterWindow window = _buyBoosterWindow.GetComponent(typeof(JMBuyBoosterWindow)) as JMBuyBoosterWindow;
        window.SetBoosterIndex(bIndex);
        
        iTween.MoveTo(_buyBoosterWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_BUY_BOOSTER),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnBuyBoosterWindowInComplete1",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnBuyBoosterWindowInComplete1() {
        iTween.MoveTo(_buyBoosterWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_BUY_BOOSTER),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnBuyBoosterWindowInComplete2",
            "onCompleteTarget", this.gameObject
            ));
    }
    
    void OnBuyBoosterWindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the christmas purchase window.
    /// </summary>
    public void CloseChristmasPurchaseWindow() {
        if (_christmasPurchaseWindow != null) {
            Destroy(_christmasPurchaseWindow);
            _christmasPurchaseWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the christmas purchase window in at z -16; ignored while one exists.
    /// </summary>
    public void ShowChristmasPurchaseWindow() {
        if (_christmasPurchaseWindow != null) {
            return;
        }

        this.Hide();
        
        _christmasPurchaseWindow = Instantiate(christmasPurchaseWindowPrefab) as GameObject;
        _christmasPurchaseWindow.transform.parent = transform;
        _christmasPurchaseWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _christmasPurchaseWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE);
        
        iTween.MoveTo(_christmasPurchaseWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnChristmasPurchaseWindowInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnChristmasPurchaseWindowInComplete1() {
        iTween.MoveTo(_christmasPurchaseWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_CHRISTMAS_PURCHASE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnChristmasPurchaseWindowInComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnChristmasPurchaseWindowInComplete2() {
    }
    
    /// <summary>
    /// Immediate close of the facebook message window.
    /// </summary>
    public void CloseFacebookMessageWindow() {
        if (_fMessageWindow != null) {
            Destroy(_fMessageWindow);
            _fMessageWindow = null;
        }
        
        this.CloseDialog();
    }
    
    /// <summary>
    /// Slides the facebook message window in at z -16; ignored while one exists.
    /// </summary>
    public void ShowFacebookMessageWindow() {
        if (_fMessageWindow != null) {
            return;
        }
        
        this.Hide();
        
        _fMessageWindow = Instantiate(fMessageWindowPrefab) as GameObject;
        _fMessageWindow.transform.parent = transform;
        _fMessageWindow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _fMessageWindow.transform.localPosition = new Vector3(0.0f, 1136.0f, MESSAGE_WINDOW_Z_ORDER_FACEBOOKMESSAGE);
        
        iTween.MoveTo(_fMessageWindow, iTween.Hash(
            "position", new Vector3(0.0f, -this.boundValue, MESSAGE_WINDOW_Z_ORDER_FACEBOOKMESSAGE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnFacebookMessageWindowInComplete1",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnFacebookMessageWindowInComplete1() {
        iTween.MoveTo(_fMessageWindow, iTween.Hash(
            "position", new Vector3(0.0f, 0.0f, MESSAGE_WINDOW_Z_ORDER_FACEBOOKMESSAGE),
            "time", tweenTime,
            "islocal", true,
            "onComplete", "OnFacebookMessageWindowInComplete2",
            "onCompleteTarget", this.gameObject
        ));
    }
    
    void OnFacebookMessageWindowInComplete2() {
    }

    /// <summary>
    /// Destroys only the plain message or warning window held in _window. Each Show method that
    /// builds a window calls it, so opening any popup removes that window while leaving other open
    /// popups in place.
    /// </summary>
    public void Hide() {
        if (_window != null) {
            Destroy(_window);
            _window = null;
        }
    }
    
    /// <summary>
    /// Code recorded by the last window that set one; see the MESSAGE_WINDOW constants.
    /// </summary>
    public int Type {
        get {
            return _type;
        }
    }

    /// <summary>
    /// True while _dialog holds an object, including during CloseDialog's slide-out, since the
    /// field is cleared only at destroy.
    /// </summary>
    public bool DialogOn {
        get {
            return _dialog != null;
        }
    }
    
    /// <summary>
    /// True while a message or warning from ShowMessage or ShowWarning is open; Hide makes it
    /// false.
    /// </summary>
    public bool IsMessageWindowOn() {
        if (_window != null) {
            return true;
        } else {
            return false;
        } 
    }
}
