/*
 * Builds and runs the game's UI screens from one component attached to the scene: the start menu,
 * the in-game HUD, and the end, failed, reward, item and dialog panels. Start wires each panel by
 * finding child objects by path and binding their buttons, and later init steps rely on fields
 * that earlier ones set. Panel swaps go through ShowNextPanel and current_panel from the base
 * class, and many handlers set isClick only once their tweens finish. Saved progress comes from
 * PlayerInfo and tuning from the LoadConfigData tables; the class spends coins, raises levels and
 * redraws the texts and red dots through ShowCoin and JudgePointAndAd. Update runs two timers: the
 * revive countdown on the failed panel and a 72-hour countdown shown while PlayerInfo.isDollar is
 * set.
 */
using Config;
using DG.Tweening;
using WelneLor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI 控制器，用过种种状态来切换UI损失
/// </summary>
public class UIManager : UIBase
{
    //单例
    public static UIManager instance { get; private set; }

    /// <summary>
    /// Root of the start menu; InitLevelUpPanel, InitAwardPanel and OpenDollar all look up their
    /// children under it, so InitStartPanel must run first.
    /// </summary>
    private Transform start_panel;
    private Button btn_option;

    private Button btn_bgm;
    private Button btn_se;
    private Button btn_vibrate;

    /// <summary>
    /// Overlay icons shown while the matching option is off; each is kept equal to the negation of
    /// its GameOptionState flag.
    /// </summary>
    private Transform btn_bgm_image_close;
    private Transform btn_se_image_close;
    private Transform btn_vibrate_image_close;

    /// <summary>
    /// Icons of the four item slots on the level progress bar, in slot order. Slots past the
    /// level's item count are hidden, and a slot's material is cleared once its item is collected.
    /// </summary>
    private List<Image> process = new List<Image>();
    private Text current_level;
    private Text current_level_big;
    private Text next_level;
    /// <summary>
    /// A single shared level widget. ShowEndPanel and ShowFailedPanel reparent it under their own
    /// panels, so it appears on only one panel at a time.
    /// </summary>
    private Transform start_level;
    private RectTransform level_process_mask;
    /// <summary>
    /// x position of each visible progress slot. Mask widths come from it as 716 + 2 * x, so x = 0
    /// gives a half-filled bar of 716.
    /// </summary>
    private List<int> level_mask_pos;
    /// <summary>
    /// Mask width already filled when the start panel opens, up to the last collected item's slot.
    /// </summary>
    private int level_process_start_pos;

    private Transform shop_panel;

    /// <summary>
    /// Component on the item reward panel. It fills in the reward content and handles doubling,
    /// while this class only animates the panel in and out.
    /// </summary>
    private GetItemPanel get_item;

    private Button start_dollar_btn;
    private Text start_dollar_text;
    private Text start_dollar_time;

    /// <summary>
    /// Assigned only in OpenDollar, and only when PlayerInfo.isDollar is true.
    /// </summary>
    GameObject GetDollarPanel;

    private Transform option_panel;
    private Transform option_title;
    private Button close_option_btn;

    private Button btn_ua;
    private Button btn_privacy;

    private Button fire_rate_ad;
    private Button fly_rate_ad;
    private Button attack_ad;
    private Button laser_ad;

    private Button fire_rate_button;
    private Button fly_rate_button;
    private Button attack_button;
    private Button laser_button;

    private Button btn_shop;
    private Button btn_collection;

    private Transform turntable_panel;
    private Button btn_turntable;
    /// <summary>
    /// Red dot on the turntable button. It is shown once more than 6 * 3600 = 21600 seconds have
    /// passed since PlayerInfo.last_turntable_time, and it is re-checked each time the start panel
    /// comes back.
    /// </summary>
    private GameObject turntable_point;

    private Button btn_login_award;

    private Text fire_rate_level;
    private Text fly_rate_level;
    private Text attack_level;
    private Text laser_level;
    private Text fire_rate_cost;
    private Text fly_rate_cost;
    private Text attack_cost;
    private Text laser_cost;

    /// <summary>
    /// Red dots that mark an upgrade the player can pay for with coins; JudgePointAndAd sets them.
    /// </summary>
    private GameObject fire_rate_point;
    private GameObject fly_rate_point;
    private GameObject attack_point;
    private GameObject laser_point;

    private Transform collection_panel;

    private Button btn_shop_return;

    /// <summary>
    /// Coin icons on the upgrade buttons. JudgePointAndAd hides an icon once its stat reaches level
    /// 20.
    /// </summary>
    private GameObject fire_rate_coin;
    private GameObject fly_rate_coin;
    private GameObject attack_coin;
    private GameObject laser_coin;

    public Transform game_panel;
    private Button btn_redo;
    private Button btn_laser;
    private Image image_btn_laser;
    /// <summary>
    /// Mask of the laser charge bar. Its width stays at 53 and its height runs from 0 to 716 as
    /// charge goes from 0 to 1 (see SetPowerProgress).
    /// </summary>
    private RectTransform process_laser;
    /// <summary>
    /// True between PowerMax and the next laser fire. It gates the laser button and keeps
    /// LaserBtnAnim looping.
    /// </summary>
    private bool isCanLaser;
    private Sprite can_laser_sprite;
    private Sprite no_laser_sprite;
    public Text game_dollar_text;

    private Transform end_panel;
    private Button btn_next;
    private Button btn_double;
    private Transform end_level;
    private Text end_get_coin_text;
    private Text pass_level_text;

    private Transform failed_panel;
    private Button revive_button;
    private Button redo_button;
    private Transform failed_level_panel;
    /// <summary>
    /// True while the revive countdown is running. Update counts fail_time down, and ReviveBtnAnim
    /// keeps pulsing until this turns false.
    /// </summary>
    private bool isOnFail;
    /// <summary>
    /// Seconds left on the revive countdown. Other code also uses it as a signal: Revive paths set
    /// it to 0, which stops ReviveBtnAnim from restarting the level when the countdown ends.
    /// </summary>
    private float fail_time;
    private Text revive_timer_text;
    private GameObject failed_heart;
    private GameObject failed_tv;
    private Text failed_heart_count;

    private GameObject award_panel;
    private Transform award_bg;
    private Button award_get_btn;
    private Button award_return;

    private Sprite long_yellow_sprite;
    private Sprite yellow_sprite;

    private GameObject EvaluationPanel;

    /// <summary>
    /// Half of the screen height plus a margin. HideGetItemPanel slides its buttons to this offset
    /// below centre.
    /// </summary>
    private float half_height;
    private float half_width;

    public GameObject ad_loading;

    private List<Sprite> laser_process_list = new List<Sprite>();
    /// <summary>
    /// Frame currently shown from laser_process_list; it wraps back to 0 after the last frame.
    /// </summary>
    private int laser_index;

    /// <summary>
    /// Time gathered since the last refresh of the dollar countdown, so the text is recomputed only
    /// about every 0.4 s rather than every frame.
    /// </summary>
    private float dollar_time;

    //背景滚动
    private Transform start_bg_1;
    /// <summary>
    /// The two background images leapfrog each other in StartBgAnim.
    /// </summary>
    private Transform start_bg_2;
    /// <summary>
    /// 1 while bg2 is sliding into view, 2 while bg1 is; StartBgAnim flips it when each pass ends.
    /// </summary>
    private int start_current_bg;

    //进度条
    private Image laser_process_image;

    //得分
    private Transform photo_frame;
    private GameObject finish_star;
    /// <summary>
    /// World-space position of the HUD coin icon, found by running its screen position through
    /// PointVec2ToVec3 at z = 20.
    /// </summary>
    public Vector3 coin_pos;
    public Transform coin_trans;

    private Transform game_left;

    /// <summary>
    /// On-screen position of the redo button when the failed panel is set up. ShowFailedPanel puts
    /// the button back there each time it opens.
    /// </summary>
    private Vector2 quit_pos;

    private Transform failed_word_panel;

    /// <summary>
    /// True while the upgrade tutorial is shown. The attack upgrade then goes through LevelUpTeach,
    /// and its coin button is forced visible.
    /// </summary>
    private bool isUpgradeTeach;

    /// <summary>
    /// Coins earned in the level just finished. OnPassDoubleClick adds this amount a second time
    /// when the doubling ad succeeds.
    /// </summary>
    private int temp_coin;

    private Transform getitem_panel;

    private Transform title;
    private Transform item;
    private Image get_item_icon;
    private Text get_item_count;
    private Button btn_getitem_double;
    private Button btn_getitem_return;

    private Text start_coin;
    private Text gaming_coin;
    private Text death_coin;
    private Text pass_coin;
    private Text collection_coin;
    private Text shop_coin;
    private Text turntable_coin;
    private Button btn_start_coin;
    private Button btn_collection_coin;
    private Button btn_turntable_coin;

    /// <summary>
    /// Extra mask width that ShowLevelProcess spreads over progress 0 to 1. It is the gap between
    /// the next slot's width and level_process_start_pos, or 1424 once all items are collected.
    /// </summary>
    private int current_level_pos;

    private void Awake()
    {
        // Set in Awake so that other scripts' Start methods can already use UIManager.instance.
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // These offsets are set before any panel init; only half_height is read later, by
        // HideGetItemPanel.
        half_height = Screen.height * 0.5f + 50;
        half_width = Screen.width * 0.5f + 60;
        // The init order matters. InitStartPanel sets start_panel and turntable_point, which later
        // steps read, and InitLevelUpPanel must come before InitCoin, because ShowCoin calls
        // JudgePointAndAd, which reads the upgrade buttons.
        InitStartPanel();
        InitEndPanel();
        InitFailPanel();
        InitGamePanel();
        InitLevelUpPanel();
        InitGetItemPanel();
        // Must come after InitStartPanel, which looks up turntable_point.
        PlayerInfo.SaveVideoTurntable();
        InitCoin();
        turntable_point.SetActive(TimeTools.GetCurrentTimestamp(false) - PlayerInfo.last_turntable_time > 6 * 3600);
        InitDialog();
        OpenDollar();
        InitAwardPanel();
        // Opens the daily reward panel by itself at most once per flag set: the flag is cleared
        // before opening, and the panel isn't shown if today's reward was already claimed.
        if (PlayerInfo.is_auto_open_award && PlayerInfo.award_date != PlayerInfo.today)
        {
            PlayerInfo.is_auto_open_award = false;
            OpenAward();
        }

        //判断是否是中奖用户
        if (PlayerInfo.isDollar && PlayerInfo.play_count > 0 && PlayerInfo.play_count % 3 == 0 && PlayerInfo.isPlay)
        {
            transform.Find("EvaluationPanel").gameObject.SetActive(true);
            PlayerInfo.SetPlayCount();
        }
        // Looked up at the end of Start, so it is null before Start has run.
        ad_loading = transform.Find("ADLoading").gameObject;
        SDKManager.instance.LoadPage();
    }

    private void Update()
    {
        if (isOnFail)
        {
            // The text shows the seconds truncated toward zero: from 6.0 it reads 5 as soon as
            // time starts running out. The countdown stops at 0.95, so the last value shown is 0.
            fail_time -= Time.deltaTime;
            revive_timer_text.text = ((int)fail_time) + "";
            if (fail_time <= 0.95f)
            {
                isOnFail = false;
                // Left non-zero on purpose, so that when ReviveBtnAnim next finds isOnFail false
                // it treats this as a timeout and restarts the level.
                fail_time = 0.1f;
            }
        }
        if (PlayerInfo.isDollar)
        {
            dollar_time += Time.deltaTime;
            if (dollar_time >= 0.4f)
            {
                dollar_time = 0;
                // Seconds left in a 72-hour window that starts at PlayerInfo.create_time. Once the
                // window has passed, the dollar feature is closed rather than shown as a negative
                // time.
                int total_time = 72 * 3600 - ((int)TimeTools.GetCurrentTimestamp(false) - PlayerInfo.create_time);
                if (total_time < 0)
                {
                    PlayerInfo.CloseDollar();
                }
                else
                {
                    // Splits the seconds into h:mm:ss. For total_time = 3725: hour = 1, min =
                    // (3725 - 3600) / 60 = 2, sec = 3725 % 60 = 5, giving "1:02:05". Hours aren't
                    // padded and can go up to 72.
                    int hour = total_time / 3600;
                    int min = (total_time - hour * 3600) / 60;
                    int sec = total_time % 60;
                    start_dollar_time.text = hour + ":" + (min < 10 ? "0" + min : min + "") + ":" + (sec < 10 ? "0" + sec : sec + "");
                }
            }
        }
    }

    private void InitAwardPanel()
    {
        award_panel = start_panel.Find("AwardPanel").gameObject;
        award_bg = award_panel.transform.Find("title");
        BindButton(ref award_get_btn, award_panel.transform, "btn_get", null,OnGetAward);
        BindButton(ref award_return, award_panel.transform, "btn_return", null,OnCloseAward);

        // The highlighted slot of the five-day reward strip. Slots before it get the "already"
        // mark in the loop at the end.
        int index = 1;

        long_yellow_sprite = Resources.Load("UI/xuanzhongqiandaodichang", typeof(Sprite)) as Sprite;
        yellow_sprite = Resources.Load("UI/xuanzhongqiandaodi", typeof(Sprite)) as Sprite;

        // If today's reward is already claimed, award_day has already moved on, so the previous
        // slot is the one to highlight. After day 5 it wraps back to 1, which is why 1 maps back
        // to 5. Example: award_day 3 claimed today gives index 2, so slots 1 and 2 show "already".
        if (PlayerInfo.award_date == PlayerInfo.today)
        {
            index = PlayerInfo.award_day == 1 ? 5 : PlayerInfo.award_day - 1;
            if (index == 5)
            {
                // Slot 5 is wider than the others and takes the long highlight sprite.
                award_bg.Find("btn_5").GetComponent<Image>().sprite = long_yellow_sprite;
            }
            else
            {
                award_bg.Find("btn_" + index).GetComponent<Image>().sprite = yellow_sprite;
            }

            award_bg.Find("btn_" + index + "/already").gameObject.SetActive(true);
        }
        else
        {
            // Not yet claimed today: the slot to highlight is the day about to be claimed, and it
            // gets no "already" mark until OnGetAward runs.
            index = PlayerInfo.award_day;
            if (index == 5)
            {
                award_bg.Find("btn_5").GetComponent<Image>().sprite = long_yellow_sprite;
            }
            else
            {
                award_bg.Find("btn_" + index).GetComponent<Image>().sprite = yellow_sprite;
            }
        }

        // Marks every earlier slot as claimed. With index 1 the loop does nothing.
        for (int i = 1; i < index; i++)
        {
            award_bg.Find("btn_" + i + "/already").gameObject.SetActive(true);
        }
    }

    private void OnGetAward()
    {
        isClick = true;
        // Pays out at most once per date: after the first claim, SetAwardDay is expected to record
        // today, so a second tap does nothing.
        if (PlayerInfo.award_date != TimeTools.GetShortDate())
        {
            award_bg.Find("btn_" + PlayerInfo.award_day + "/already").gameObject.SetActive(true);
            // Rewards by day: 1, 2 and 4 give 50, 100 and 150 coins; day 3 gives five of item
            // 10118; day 5 gives 200 coins and five of item 10102. Only cases that change coins
            // call ShowCoin.
            switch (PlayerInfo.award_day)
            {
                case 1:
                    PlayerInfo.ChangeCurrentCoin(50);
                    ShowCoin();
                    break;
                case 2:
                    PlayerInfo.ChangeCurrentCoin(100);
                    ShowCoin();
                    break;
                case 4:
                    PlayerInfo.ChangeCurrentCoin(150);
                    ShowCoin();
                    break;
                case 3:
                    PlayerInfo.SaveItem(10118, 5);
                    break;
                case 5:
                    PlayerInfo.ChangeCurrentCoin(200);
                    PlayerInfo.SaveItem(10102, 5);
                    ShowCoin();
                    break;
            }
            // Moves the saved day forward before the panel closes. The login-reward button is then
            // hidden for the rest of the session.
            PlayerInfo.SetAwardDay();
            btn_login_award.gameObject.SetActive(false);
            OnCloseAward();
        }
    }

    private void OpenAward()
    {
        // The panel starts at zero scale with its two buttons pushed off opposite sides of the
        // screen, then everything tweens into place over 0.3 s.
        award_bg.localScale = Vector2.zero;
        award_get_btn.transform.localPosition = new Vector2(Screen.width, award_get_btn.transform.localPosition.y);
        award_return.transform.localPosition = new Vector2(-Screen.width, award_return.transform.localPosition.y);
        award_panel.SetActive(true);
        award_bg.DOScale(new Vector2(1, 1), 0.3f);
        award_get_btn.transform.DOLocalMoveX(0, 0.3f);
        // isClick is set only once the last entrance tween ends.
        award_return.transform.DOLocalMoveX(0, 0.3f).OnComplete(() =>
        {
            isClick = true;
        });
    }

    private void OnCloseAward()
    {
        // Mirror of OpenAward: the panel shrinks and the buttons leave on the opposite sides. The
        // panel is deactivated only after the tween ends, so it stays visible while it animates.
        award_bg.DOScale(Vector2.zero, 0.3f);
        award_get_btn.transform.DOLocalMoveX(-Screen.width, 0.3f);
        award_return.transform.DOLocalMoveX(Screen.width, 0.3f).OnComplete(()=>
        {
            isClick = true;
            award_panel.SetActive(false);
        });
    }

    //重置游戏
    public void ResetGame()
    {
        // Restarts play by reloading the game scene, so this component is rebuilt and all its
        // fields are reset.
        LoadingScene.LoadNextScene(SceneID.GAMESCENE);
        isClick = true;
    }

    //开场背景动画
    private void StartBgAnim()
    {
        // Each pass moves the visible background right by 1080 over 10 s while the other slides in
        // from -1080 to 0. When the pass ends, the one that left snaps back to -1080 and the roles
        // swap. The recursion through OnComplete keeps the scroll running for as long as the
        // tweens survive.
        if (start_current_bg == 1)
        {
            start_bg_1.DOLocalMoveX(1080, 10).SetEase(Ease.Linear);
            start_bg_2.DOLocalMoveX(0, 10).SetEase(Ease.Linear).OnComplete(()=>
            {
                start_current_bg = 2;
                start_bg_1.localPosition = new Vector2(-1080, 0);
                StartBgAnim();
            });
        }
        else if (start_current_bg == 2)
        {
            start_bg_2.DOLocalMoveX(1080, 10).SetEase(Ease.Linear);
            start_bg_1.DOLocalMoveX(0, 10).SetEase(Ease.Linear).OnComplete(() =>
            {
                start_current_bg = 1;
                start_bg_2.localPosition = new Vector2(-1080, 0);
                StartBgAnim();
            });
        }
    }

    /// <summary>
    /// 初始化开始UI界面
    /// </summary>
    public void InitStartPanel()
    {
        start_panel = transform.Find("StartPanel");
        start_level = start_panel.Find("Level");
        collection_panel = transform.Find("CollectionPanel");
        // current_panel is the base-class record of the active panel. The start panel is the first
        // one, and ShowGetItemPanel later hides whatever panel this points to.
        current_panel = start_panel;

        start_bg_1 = start_panel.Find("BG/bg1");
        start_bg_2 = start_panel.Find("BG/bg2");
        // Puts bg2 one screen-width to the left so the first StartBgAnim pass can slide it in.
        start_bg_2.localPosition = new Vector2(-1080, 0);
        start_current_bg = 1;
        StartBgAnim();

        //option
        option_panel = start_panel.Find("OptionPanel");
        option_title = option_panel.Find("title");

        btn_bgm_image_close = option_title.Find("btn_bgm/close");
        btn_se_image_close = option_title.Find("btn_se/close");
        btn_vibrate_image_close = option_title.Find("btn_vibrate/close");

        btn_bgm_image_close.gameObject.SetActive(!GameOptionState.isMusic);
        // Applies the saved music setting at startup, because the toggle below only calls SetBGM
        // when the player taps it.
        MediaManager.instance.SetBGM(GameOptionState.isMusic);

        btn_se_image_close.gameObject.SetActive(!GameOptionState.isAudio);
        btn_vibrate_image_close.gameObject.SetActive(!GameOptionState.isShake);

        turntable_panel = transform.Find("TurntablePanel");

        // Must run before the level-up buttons are bound, because it sets isUpgradeTeach, which
        // the attack button handler and JudgePointAndAd check.
        ShowUpgradeTeach();

        //界面文本绑定
        BindButton(ref btn_option, start_panel, "btn_option", null, ShowOptionPanel);
        // The three toggles flip their GameOptionState flag, update the "close" overlay and save
        // all options at once. Only the music toggle also calls MediaManager.
        BindButton(ref btn_bgm, option_title, "btn_bgm", () => {
            GameOptionState.isMusic = !GameOptionState.isMusic;
            btn_bgm_image_close.gameObject.SetActive(!GameOptionState.isMusic);
            PlayerInfo.SaveOptionData();
            MediaManager.instance.SetBGM(GameOptionState.isMusic);
        });
        BindButton(ref btn_se, option_title, "btn_se", () => {
            GameOptionState.isAudio = !GameOptionState.isAudio;
            btn_se_image_close.gameObject.SetActive(!GameOptionState.isAudio);
            PlayerInfo.SaveOptionData();
        });
        BindButton(ref close_option_btn, option_title, "btn_return", null, HideOptionPanel);
        BindButton(ref btn_vibrate, option_title, "btn_vibrate", () => {
            GameOptionState.isShake = !GameOptionState.isShake;
            btn_vibrate_image_close.gameObject.SetActive(!GameOptionState.isShake);
            PlayerInfo.SaveOptionData();
        });
        BindButton(ref btn_ua, option_title, "ua", null, () => {
            isClick = true;
            Application.OpenURL("https://studio.example/user-agreement");
        });
        BindButton(ref btn_privacy, option_title, "privacy", null, () => {
            isClick = true;
            Application.OpenURL("https://studio.example/privacy-policy");
        });
        BindButton(ref btn_collection, start_panel, "btn_collection", null, OpenCollectionPanel);
        BindButton(ref btn_turntable, start_panel, "btn_award", null, ShowTurntablePanel);
        BindButton(ref btn_shop, start_panel, "btn_shop", null, ShowShopPanel);

        BindButton(ref btn_login_award, start_panel, "btn_login_award", null, OpenAward);
        // The login reward is claimed at most once per date, so its button is hidden when
        // award_date already matches today's short date.
        if (PlayerInfo.award_date == TimeTools.GetShortDate())
        {
            btn_login_award.gameObject.SetActive(false);
        }

        btn_collection.transform.Find("point").gameObject.SetActive(PlayerInfo.isNew);
        turntable_point = btn_turntable.transform.Find("point").gameObject;

        shop_panel = transform.Find("ShopPanel");
        BindButton(ref btn_shop_return, shop_panel, "btn_return", null, HideShopPanel);

        current_level = transform.Find("StartPanel/Level/current/Text").GetComponent<Text>();
        current_level_big = transform.Find("StartPanel/Level/current_level").GetComponent<Text>();
        next_level = transform.Find("StartPanel/Level/next/Text").GetComponent<Text>();

        process.Add(transform.Find("StartPanel/Level/process_1/icon").GetComponent<Image>());
        process.Add(transform.Find("StartPanel/Level/process_2/icon").GetComponent<Image>());
        process.Add(transform.Find("StartPanel/Level/process_3/icon").GetComponent<Image>());
        process.Add(transform.Find("StartPanel/Level/process_4/icon").GetComponent<Image>());
        level_process_mask = transform.Find("StartPanel/Level/bg/Mask").GetComponent<RectTransform>();

        // The current level's config gives a comma-separated list of item ids. The list length (2,
        // 3 or 4) sets the first slot's x and the spacing; any other length leaves both at 0.
        var level_info = LoadConfigData._Config_LevelManager.GetData(PlayerInfo.current_level);
        var item_ids = level_info.items.Split(',');

        int start = 0, distance = 0;

        // Examples: 2 items sit at x -150 and 150; 3 items at -180, 0 and 180; 4 items at -180,
        // -60, 60 and 180.
        switch (item_ids.Length)
        {
            case 2:
                start = -150;
                distance = 300;
                break;
            case 3:
                start = -180;
                distance = 180;
                break;
            case 4:
                start = -180;
                distance = 120;
                break;
        }

        level_mask_pos = new List<int>();

        current_level.text = level_info.name;
        // Any name other than "BOSS" must contain a 'V'. The big label uses the text after the
        // first 'V', so "LV12" becomes "LEVEL 12".
        if(level_info.name == "BOSS")
        {
            current_level_big.text = level_info.name;
        }
        else
        {
            current_level_big.text = "LEVEL " + level_info.name.Split('V')[1];
        }

        // Shows "END" when no config entry exists for the next level id.
        next_level.text = LoadConfigData._Config_LevelManager.JudgeHasData(PlayerInfo.current_level + 1) ? LoadConfigData._Config_LevelManager.GetData(PlayerInfo.current_level + 1).name:"END";
        
        // Always runs over all four slots. Slots with an item get its sprite, loaded by the item's
        // model name, and are moved to their x; the rest are hidden.
        for (int i = 0; i < 4; i++)
        {
            if (i < item_ids.Length)
            {
                level_mask_pos.Add(start);
                process[i].sprite = Resources.Load("UI/Collections/items/" + LoadConfigData._Config_ItemManager.GetData(int.Parse(item_ids[i])).model, typeof(Sprite)) as Sprite;
                process[i].transform.parent.localPosition = new Vector2(start, process[i].transform.parent.localPosition.y);
                start += distance;
                // Items the player has already collected in this level lose the slot material, so
                // the icon draws with the default UI material.
                if (PlayerInfo.current_item > i)
                {
                    process[i].material = null;
                }
            }
            else
            {
                process[i].transform.parent.gameObject.SetActive(false);
            }
        }

        if (PlayerInfo.current_item == 0)
        {
            current_level_pos = 0;
        }
        else
        {
            // Mask width up to the last collected slot. For 3 items with current_item = 1: 716 +
            // (-180) * 2 = 356.
            level_process_start_pos = 716 + level_mask_pos[PlayerInfo.current_item - 1] * 2;
        }
        // Sets the initial filled width of the progress bar. Its height is fixed at 176.
        level_process_mask.sizeDelta = new Vector2(level_process_start_pos, 176);

        // The width still to fill before the next slot; ShowLevelProcess scales it by progress 0
        // to 1. Continuing the example: 716 + 0 * 2 - 356 = 360, so progress 1 reaches 716. With
        // all items collected the span is the fixed 1424.
        if (PlayerInfo.current_item >= item_ids.Length)
        {
            current_level_pos = 1424;
        }
        else
        {
            current_level_pos = 716 + level_mask_pos[PlayerInfo.current_item] * 2 - level_process_start_pos;
        }
    }

    /// <summary>
    /// 初始化战斗中UI界面
    /// </summary>
    public void InitGamePanel()
    {
        game_panel = transform.Find("GamePanel");

        process_laser = game_panel.Find("left/laser_process/Mask").GetComponent<RectTransform>();
        // The laser bar starts empty (height 0). PowerMax later enables the button once charge is
        // full.
        process_laser.sizeDelta = new Vector2(53, 0);

        laser_process_image = game_panel.Find("left/laser_process/Mask/Image").GetComponent<Image>();

        photo_frame = game_panel.Find("photo_frame");
        finish_star = photo_frame.Find("star").gameObject;
        game_left = game_panel.Find("left");

        isCanLaser = false;

        can_laser_sprite = Resources.Load("Texture/jiguang", typeof(Sprite)) as Sprite;
        no_laser_sprite = Resources.Load("Texture/huisejiguang", typeof(Sprite)) as Sprite;

        game_dollar_text = game_panel.Find("left/dollar_bar/Text").GetComponent<Text>();

        // Four animation frames for the charge bar that LaserBtnAnim cycles through. The modulo
        // logic assumes the list holds at least one frame.
        laser_process_list.Add(Resources.Load("UI/jiguangtiao0", typeof(Sprite)) as Sprite);
        laser_process_list.Add(Resources.Load("UI/jiguangtiao1", typeof(Sprite)) as Sprite);
        laser_process_list.Add(Resources.Load("UI/jiguangtiao2", typeof(Sprite)) as Sprite);
        laser_process_list.Add(Resources.Load("UI/jiguangtiao3", typeof(Sprite)) as Sprite);

        BindButton(ref btn_redo, game_panel, "btn_redo", null, ResetGame);
        BindButton(ref btn_laser, process_laser.parent, "btn_laser", null, () => {

            // Fires only when fully charged and in the gaming state. The bar, sprite and button
            // are then reset until the next PowerMax call. isClick is set whether or not the laser
            // fired.
            if (isCanLaser && GameManager.instance.GetGameState() == GameState.gaming)
            {
                isCanLaser = false;
                image_btn_laser.sprite = no_laser_sprite;
                PlayerManager.instance.LaserStart();
                btn_laser.interactable = false;
                process_laser.sizeDelta = new Vector2(53, 0);
            }
            isClick = true;
        });
        btn_laser.interactable = false;

        image_btn_laser = btn_laser.transform.GetComponent<Image>();
        coin_trans = game_left.Find("coin/icon");
        // Caches the world-space point of the HUD coin icon; ResetWorldPos recomputes it.
        coin_pos = PointVec2ToVec3(coin_trans.position, 20);
    }

    /// <summary>
    /// 初始化升级UI界面
    /// </summary>
    public void InitLevelUpPanel()
    {
        fire_rate_level = start_panel.Find("fire_rate_level/level").GetComponent<Text>();
        fly_rate_level = start_panel.Find("fly_rate_level/level").GetComponent<Text>();
        attack_level = start_panel.Find("attack_level/level").GetComponent<Text>();
        laser_level = start_panel.Find("laser_level/level").GetComponent<Text>();
        // Before the shoot tutorial is done, the four upgrade rows are hidden and the label moves
        // down 200. The buttons are then never bound and stay null, which JudgePointAndAd checks
        // for.
        if (!PlayerInfo.isShootTeach)
        {
            start_panel.Find("Text").localPosition = new Vector2(0, start_panel.Find("Text").localPosition.y - 200);
            fire_rate_level.transform.parent.gameObject.SetActive(false);
            fly_rate_level.transform.parent.gameObject.SetActive(false);
            attack_level.transform.parent.gameObject.SetActive(false);
            laser_level.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            fire_rate_cost = start_panel.Find("fire_rate_level/btn_levelup/Text").GetComponent<Text>();
            fly_rate_cost = start_panel.Find("fly_rate_level/btn_levelup/Text").GetComponent<Text>();
            attack_cost = start_panel.Find("attack_level/btn_levelup/Text").GetComponent<Text>();
            laser_cost = start_panel.Find("laser_level/btn_levelup/Text").GetComponent<Text>();

            fire_rate_level.text = "Lv." + PlayerInfo.fire_rate_level;
            fly_rate_level.text = "Lv." + PlayerInfo.fly_rate_level;
            attack_level.text = "Lv." + PlayerInfo.attack_level;
            laser_level.text = "Lv." + PlayerInfo.laser_level;

            fire_rate_point = start_panel.Find("fire_rate_level/point").gameObject;
            fly_rate_point = start_panel.Find("fly_rate_level/point").gameObject;
            attack_point = start_panel.Find("attack_level/point").gameObject;
            laser_point = start_panel.Find("laser_level/point").gameObject;

            start_panel.Find("fire_rate_level/name").GetComponent<Text>().text = GameLanguage.GetWords(2);
            start_panel.Find("fly_rate_level/name").GetComponent<Text>().text = GameLanguage.GetWords(3);
            start_panel.Find("attack_level/name").GetComponent<Text>().text = GameLanguage.GetWords(1);
            start_panel.Find("laser_level/name").GetComponent<Text>().text = GameLanguage.GetWords(4);

            BindButton(ref fire_rate_button, start_panel, "fire_rate_level/btn_levelup", null, ()=> {
                // The lambdas pass PlayerInfo's level fields by ref, so LevelUp changes the saved
                // value directly before SavePropsLevel stores it.
                LevelUp(ref fire_rate_button, ref PlayerInfo.fire_rate_level, ref fire_rate_level, ref fire_rate_cost);
                JudgePointAndAd();
            });
            BindButton(ref fly_rate_button, start_panel, "fly_rate_level/btn_levelup", null, () => {
                LevelUp(ref fly_rate_button, ref PlayerInfo.fly_rate_level, ref fly_rate_level, ref fly_rate_cost);
                JudgePointAndAd();
            });
            BindButton(ref attack_button, start_panel, "attack_level/btn_levelup", null, () => {
                // During the upgrade tutorial the first attack tap goes through LevelUpTeach,
                // which ends the tutorial whether or not the player could pay.
                if (isUpgradeTeach)
                {
                    LevelUpTeach(ref attack_button, ref PlayerInfo.attack_level, ref attack_level, ref attack_cost);
                }
                else
                {
                    LevelUp(ref attack_button, ref PlayerInfo.attack_level, ref attack_level, ref attack_cost);
                }
                JudgePointAndAd();
            });
            BindButton(ref laser_button, start_panel, "laser_level/btn_levelup", null, () => {
                LevelUp(ref laser_button, ref PlayerInfo.laser_level, ref laser_level, ref laser_cost);
                JudgePointAndAd();
            });
            BindButton(ref fire_rate_ad, start_panel, "fire_rate_level/btn_levelup_ad", null, () => {
                // The level rises only in the ad-success callback. No failure callback is given,
                // so a failed ad changes nothing.
                SDKManager.instance.ShowVideoAd("weapon_up", () => {
                    LevelUpInAd(ref fire_rate_button, ref PlayerInfo.fire_rate_level, ref fire_rate_level, ref fire_rate_cost);
                    JudgePointAndAd();
                }, null);
            });
            BindButton(ref fly_rate_ad, start_panel, "fly_rate_level/btn_levelup_ad", null, () => {
                SDKManager.instance.ShowVideoAd("weapon_up", () => {
                    LevelUpInAd(ref fly_rate_button, ref PlayerInfo.fly_rate_level, ref fly_rate_level, ref fly_rate_cost);
                    JudgePointAndAd();
                }, null);
            });
            BindButton(ref attack_ad, start_panel, "attack_level/btn_levelup_ad", null, () => {
                SDKManager.instance.ShowVideoAd("weapon_up", () => {
                    LevelUpInAd(ref attack_button, ref PlayerInfo.attack_level, ref attack_level, ref attack_cost);
                    JudgePointAndAd();
                }, null);
            });
            BindButton(ref laser_ad, start_panel, "laser_level/btn_levelup_ad", null, () => {
                SDKManager.instance.ShowVideoAd("weapon_up", () => {
                    LevelUpInAd(ref laser_button, ref PlayerInfo.laser_level, ref laser_level, ref laser_cost);
                    JudgePointAndAd();
                }, null);
            });

            //金币
            fire_rate_coin = fire_rate_button.transform.Find("Image").gameObject;
            fly_rate_coin = fly_rate_button.transform.Find("Image").gameObject;
            attack_coin = attack_button.transform.Find("Image").gameObject;
            laser_coin = laser_button.transform.Find("Image").gameObject;

            // Shows each stat's next cost, or "MAX" with the button disabled.
            ChangeCostText(ref PlayerInfo.fire_rate_level, ref fire_rate_button, ref fire_rate_cost);
            ChangeCostText(ref PlayerInfo.fly_rate_level, ref fly_rate_button, ref fly_rate_cost);
            ChangeCostText(ref PlayerInfo.attack_level, ref attack_button, ref attack_cost);
            ChangeCostText(ref PlayerInfo.laser_level, ref laser_button, ref laser_cost);

            JudgePointAndAd();
        }
    }

    /// <summary>
    /// 升级按钮执行动作
    /// </summary>
    public void LevelUp(ref Button btn,ref int level,ref Text level_text,ref Text cost_Text)
    {
        // The sound and the rising effect play on every tap, even when the level can't be bought.
        // The effect rises 130 units over 0.2 s and then destroys itself.
        MediaManager.instance.PlayAudio("levelup");
        GameObject levelup_effect = GameObject.Instantiate(Resources.Load("Prefabs/levelup") as GameObject, btn.transform.parent);
        levelup_effect.transform.localPosition = Vector2.zero;
        levelup_effect.transform.DOMoveY(levelup_effect.transform.position.y + 130, 0.2f).OnComplete(()=> {
            Destroy(levelup_effect);
        });

        // The props table is indexed by current level: GetData(level).cost is the price of the
        // next level, and level == list count means max. Example: level 3, cost 200, 250 coins:
        // level becomes 4 and coins drop to 50.
        if (level < LoadConfigData._Config_PropsManager.GetList().Count)
        {
            if (LoadConfigData._Config_PropsManager.GetData(level).cost <= PlayerInfo.current_coin)
            {
                level = level + 1;

                PlayerInfo.SavePropsLevel();
                // The level was raised first, so level - 1 reads back the entry that was just paid
                // for.
                PlayerInfo.ChangeCurrentCoin(-LoadConfigData._Config_PropsManager.GetData(level - 1).cost);

                level_text.text = "Lv." + level;

                ChangeCostText(ref level, ref btn, ref cost_Text);
                ShowCoin();
            }
            else
            {
                Debug.Log("您的金币不足了");
            }
        }
        isClick = true;
    }

    public void LevelUpTeach(ref Button btn, ref int level, ref Text level_text, ref Text cost_Text)
    {
        MediaManager.instance.PlayAudio("levelup");
        GameObject levelup_effect = GameObject.Instantiate(Resources.Load("Prefabs/levelup") as GameObject, btn.transform.parent);
        levelup_effect.transform.localPosition = Vector2.zero;
        levelup_effect.transform.DOMoveY(levelup_effect.transform.position.y + 130, 0.2f).OnComplete(() => {
            Destroy(levelup_effect);
        });

        // Same purchase rule as LevelUp, but afterwards the tutorial is always finished and its
        // mask and hand are hidden, even if the purchase failed.
        if (level < LoadConfigData._Config_PropsManager.GetList().Count && LoadConfigData._Config_PropsManager.GetData(level).cost <= PlayerInfo.current_coin)
        {
            level = level + 1;

            PlayerInfo.SavePropsLevel();
            PlayerInfo.ChangeCurrentCoin(-LoadConfigData._Config_PropsManager.GetData(level - 1).cost);

            level_text.text = "Lv." + level;

            ChangeCostText(ref level, ref btn, ref cost_Text);
            ShowCoin();
        }
        PlayerInfo.FinishUpgradeTeach();
        isClick = true;
        start_panel.Find("upgrade_teach_mask").gameObject.SetActive(false);
        start_panel.Find("teach_hand").gameObject.SetActive(false);
        isUpgradeTeach = false;
    }

    public void LevelUpInAd(ref Button btn, ref int level, ref Text level_text, ref Text cost_Text)
    {
        MediaManager.instance.PlayAudio("levelup");
        GameObject levelup_effect = GameObject.Instantiate(Resources.Load("Prefabs/levelup") as GameObject, btn.transform.parent);
        levelup_effect.transform.localPosition = Vector2.zero;
        levelup_effect.transform.DOMoveY(levelup_effect.transform.position.y + 130, 0.2f).OnComplete(() => {
            Destroy(levelup_effect);
        });

        // Ad reward: one level up to the cap, with no coin check and no deduction. ShowCoin isn't
        // called because coins don't change.
        if (level < LoadConfigData._Config_PropsManager.GetList().Count)
        {
            level = level + 1;

            PlayerInfo.SavePropsLevel();

            level_text.text = "Lv." + level;

            ChangeCostText(ref level, ref btn, ref cost_Text);

        }
        isClick = true;
    }

    public void ChangeCostText(ref int level, ref Button btn, ref Text cost_Text)
    {
        // Exactly at the table length the row shows "MAX" and the button is disabled. Below that,
        // it shows the cost of the next level.
        if (level == LoadConfigData._Config_PropsManager.GetList().Count)
        {
            btn.interactable = false;
            cost_Text.text = "MAX";
        }
        else
        {
            cost_Text.text = LoadConfigData._Config_PropsManager.GetData(level).cost + "";
        }
    }

    public float PowerMax()
    {
        // Runs only on the first call after each fire, so repeated full-charge reports don't start
        // more animation loops. It always returns 1.
        if (!isCanLaser)
        {
            isCanLaser = true;
            btn_laser.interactable = true;
            image_btn_laser.sprite = can_laser_sprite;
            //图片缩小变大动画
            LaserBtnAnim();
        }
        return 1;
    }

    private void LaserBtnAnim()
    {
        // One cycle scales the button to 1.05 and then to 0.9 over 0.1 s each, moving the bar one
        // frame on each half. It repeats while isCanLaser stays true. Once that turns false the
        // bar goes back to frame 0 and the button is left at 0.9.
        image_btn_laser.transform.DOScale(new Vector2(1.05f,1.05f),0.1f).OnComplete(()=> {
            laser_index ++;
            if (laser_index >= laser_process_list.Count)
            {
                laser_index = 0;
            }
            laser_process_image.sprite = laser_process_list[laser_index];
            image_btn_laser.transform.DOScale(new Vector2(0.9f, 0.9f), 0.1f).OnComplete(() => {
                if (isCanLaser)
                {
                    laser_index++;
                    if (laser_index >= laser_process_list.Count)
                    {
                        laser_index = 0;
                    }
                    laser_process_image.sprite = laser_process_list[laser_index];
                    LaserBtnAnim();
                }
                else
                {
                    laser_index = 0;
                    laser_process_image.sprite = laser_process_list[laser_index];
                }
            });
        });
    }

    public void LaserOver()
    {
        // Empties the charge bar when the laser ends; isCanLaser was already cleared when it
        // fired.
        SetPowerProgress(0);
    }

    //结束界面
    public void InitEndPanel()
    {
        end_panel = transform.Find("EndPanel");
        end_level = end_panel.Find("Level");

        pass_level_text = end_panel.Find("pass_word/Text").GetComponent<Text>();

        end_get_coin_text = end_panel.Find("get_coin/Text").GetComponent<Text>();
        BindButton(ref btn_next, end_panel, "NextButton", null, () => {
            // If the level paid out any dollar amount, the dollar panel opens first. Otherwise the
            // level restarts at once.
            if (GameManager.instance.dollar > 0)
            {
                ShowGetDollarPanel();
            }
            else
            {
                ResetGame();
            }
        });
        BindButton(ref btn_double, end_panel, "double", null, OnPassDoubleClick);
        btn_double.transform.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(20);
        btn_next.transform.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(19);
    }

    public void ShowGetDollarPanel()
    {
        transform.Find("GameGetDollarPanel").gameObject.SetActive(true);
        // Counts a play only while the dollar feature is on and no rating key has been saved.
        // play_count drives the evaluation panel check in Start.
        if (PlayerInfo.isDollar && !PlayerPrefs.HasKey(PlayerInfo.KEY_RATE))
        {
            PlayerInfo.isPlay = true;
            PlayerInfo.play_count ++;
            PlayerInfo.SaveData(PlayerInfo.KEY_PLAY_COUNT,PlayerInfo.play_count + "");
        }
    }

    //失败界面
    public void InitFailPanel()
    {
        failed_panel = transform.Find("FailedPanel");
        failed_word_panel = failed_panel.Find("word");
        failed_level_panel = failed_panel.Find("Level");
        
        revive_timer_text = failed_word_panel.Find("timer").GetComponent<Text>();
        failed_heart = failed_word_panel.Find("heart").gameObject;
        failed_tv = failed_word_panel.Find("tv").gameObject;

        failed_word_panel.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(6);

        failed_heart_count = failed_word_panel.Find("heart_count").GetComponent<Text>();

        BindButton(ref revive_button, failed_panel, "ReviveButton", null, () =>
        {
            // Revives by spending one of item 10102 if the player has any, or else through a video
            // ad. Both paths stop the pulse tween and set fail_time to 0 before Revive, so
            // ReviveBtnAnim doesn't treat this as a timeout.
            if (PlayerInfo.GetItemCount(10102) > 0)
            {
                PlayerManager.instance.PlayerReviveAnim();
                revive_button.transform.DOKill();
                fail_time = 0;
                Revive();
                PlayerInfo.SaveItem(10102, -1);
            }
            else
            {
                SDKManager.instance.ShowVideoAd("revive", () => {
                    PlayerManager.instance.PlayerReviveAnim();
                    revive_button.transform.DOKill();
                    fail_time = 0;
                    Revive();
                }, null);
            }
        });
        BindButton(ref redo_button, failed_panel, "RedoButton", () => {
            // Before restarting, reports the failure with the item index counted from 1, clears
            // the item progress for the level and saves it.
            if (PlayerInfo.max_level > 101002)
            {
                SDKManager.instance.ShowPage("retry");
            }
            SDKManager.instance.LevelFailAnalytics(PlayerInfo.current_level, PlayerInfo.current_item + 1);
            PlayerInfo.current_item = 0;
            PlayerInfo.SaveLevelData();
            ResetGame();
        });
        // The position is captured here, once; ShowFailedPanel puts the button back there each
        // time it opens.
        quit_pos = redo_button.transform.position;

        revive_button.transform.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(7);
        redo_button.transform.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(48);
    }

    //开始战斗
    public void StartGame()
    {
        game_dollar_text.transform.parent.gameObject.SetActive(PlayerInfo.isDollar);
        // Turns off the blur on the main camera's RapidBlurEffect before the HUD appears.
        // ShowShootTeach runs as the callback after the switch.
        Camera.main.transform.GetComponent<RapidBlurEffect>().enabled = false;
        ShowNextPanel(game_panel, ShowShootTeach);
    }

    public void ShowUpgradeTeach()
    {
        // The upgrade tutorial appears only after the shoot tutorial is done and only until the
        // level tutorial is marked complete.
        if (PlayerInfo.isShootTeach && !PlayerInfo.isLevelTeach)
        {
            start_panel.Find("upgrade_teach_mask").gameObject.SetActive(true);
            start_panel.Find("teach_hand").gameObject.SetActive(true);
            isUpgradeTeach = true;
        }
    }

    public void ShowShootTeach()
    {
        if (!PlayerInfo.isShootTeach)
        {
            Transform teach = game_panel.Find("teach_panel");
            teach.gameObject.SetActive(true);
            teach.localScale = Vector2.zero;
            teach.DOScale(new Vector2(1, 1), 0.3f);
            teach.Find("Text").GetComponent<Text>().text =GameLanguage.GetWords(45);
        }
    }

    public void ShowShootTeach2()
    {
        game_panel.Find("teach_panel/Text").GetComponent<Text>().text = GameLanguage.GetWords(37);
    }

    public void FinishShootTeach()
    {
        PlayerInfo.FinishShootTeach();
        game_panel.Find("teach_panel").gameObject.SetActive(false);
    }

    public void ShowEndPanel(int item_index,string level)
    {
        photo_frame.gameObject.SetActive(false);
        // Moves the shared level widget onto the end panel and clears the material of the item
        // just collected.
        start_level.SetParent(end_level);
        process[item_index].material = null;
        // Localized word 9 must contain an 'X', which is replaced with the level text. For "Level
        // X passed" and level "3" the result is "Level 3 passed"; without an 'X' the second part
        // doesn't exist.
        string[] level_texts = GameLanguage.GetWords(9).Split('X');
        pass_level_text.text = level_texts[0] + level + level_texts[1];
        start_level.localPosition = Vector3.zero;

        btn_next.transform.localScale = Vector2.zero;
        // Scaling from zero to zero works as a 1 s delay before the button grows in over 0.3 s.
        btn_next.transform.DOScale(Vector2.zero, 1f).OnComplete(()=> {
            btn_next.transform.DOScale(new Vector2(1f, 1f), 0.3f);
        });

        ShowNextPanel(end_panel, null);
    }

    public void ShowEndPanelAnimation(int coin)
    {
        temp_coin = coin;
        MediaManager.instance.PlayAudio("get");
        // The amount shown comes from GameManager.temp_coin, while the doubling uses the coin
        // argument kept in temp_coin.
        end_get_coin_text.text = "X " + GameManager.instance.temp_coin + "";
        // The double button is offered only when the coins match GameManager.coin_count. The next
        // button is placed at the mirror x of the double button.
        btn_double.gameObject.SetActive(coin == GameManager.instance.coin_count);
        btn_next.transform.localPosition = new Vector2(-btn_double.transform.localPosition.x, btn_next.transform.localPosition.y);
        GameManager.instance.EndPanelAnimation();
    }

    public void ShowFailedPanel()
    {
        isOnFail = true;
        // Starts the 6 s revive window. Update stops it near 1 s, after which ReviveBtnAnim
        // restarts the level unless a revive set fail_time to 0.
        fail_time = 6f;
        // Shows the heart and its count if the player has any of item 10102, or the video icon
        // otherwise, matching which path the revive button takes.
        if (PlayerInfo.GetItemCount(10102) > 0)
        {
            failed_heart.SetActive(true);
            failed_tv.SetActive(false);
            failed_heart_count.gameObject.SetActive(true);
            failed_heart_count.text = "X " + PlayerInfo.GetItemCount(10102);
        }
        else
        {
            failed_heart.SetActive(false);
            failed_tv.SetActive(true);
            failed_heart_count.gameObject.SetActive(false);
        }
        failed_word_panel.gameObject.SetActive(true);
        revive_button.gameObject.SetActive(true);
        redo_button.transform.position = quit_pos;
        redo_button.transform.localScale = new Vector2(1, 1);
        // Must come after isOnFail is set to true, or the pulse would go straight to the timeout
        // branch.
        ReviveBtnAnim();
        start_level.SetParent(failed_level_panel);
        start_level.localPosition = Vector3.zero;


        // As on the end panel, the zero-to-zero tween gives a 1 s delay before the redo button
        // appears.
        redo_button.transform.localScale = Vector2.zero;
        redo_button.transform.DOScale(Vector2.zero, 1f).OnComplete(() => {
            redo_button.transform.DOScale(new Vector2(1f, 1f), 0.3f);
        });

        ShowNextPanel(failed_panel, null);
    }

    public void Revive()
    {
        // Clearing isOnFail stops both the Update countdown and the revive button pulse.
        isOnFail = false;
        ShowNextPanel(game_panel, null);
    }

    public void SetPowerProgress(float value)
    {
        // value is expected in 0 to 1. It scales the bar height up to 716, so 0.5 gives 358.
        process_laser.sizeDelta = new Vector2(53, value * 716);
    }

    void ShowOptionPanel()
    {
        // Pops the options card from zero scale. isClick is set only after the 0.3 s tween.
        option_title.localScale = Vector2.zero;
        option_panel.gameObject.SetActive(true);
        option_title.DOScale(new Vector2(1, 1), 0.3f).OnComplete(()=> {
            isClick = true;
        });
    }

    void HideOptionPanel()
    {
        // The panel is deactivated only once the shrink tween ends.
        option_title.DOScale(Vector2.zero, 0.3f).OnComplete(()=> {
            isClick = true;
            option_panel.gameObject.SetActive(false);
        });
    }

    public void OpenCollectionPanel()
    {
        ShowNextPanel(collection_panel, null);
    }

    public void HideCollectionPanel()
    {
        // Random.Range with int arguments excludes the upper bound, so 49 of the 99 possible
        // values show the page.
        if(UnityEngine.Random.Range(1, 100) < 50)
        {
            SDKManager.instance.ShowPage("factory");
        }
        // Re-checks the turntable red dot, since time passes while other panels are open.
        turntable_point.SetActive(TimeTools.GetCurrentTimestamp(false) - PlayerInfo.last_turntable_time > 6 * 3600);
        ShowNextPanel(start_panel, null);
    }

    public void ShowTurntablePanel()
    {
        ShowNextPanel(turntable_panel, null);
    }

    public void HideTurntablePanel()
    {
        if (UnityEngine.Random.Range(1, 100) < 50)
        {
            SDKManager.instance.ShowPage("lottery");
        }
        turntable_point.SetActive(TimeTools.GetCurrentTimestamp(false) - PlayerInfo.last_turntable_time > 6 * 3600);
        ShowNextPanel(start_panel, null);
    }

    public void InitGetItemPanel()
    {
        getitem_panel = transform.Find("GetItemsPanel");
        get_item = getitem_panel.GetComponent<GetItemPanel>();
        // The GetItemPanel component is set up before this class caches the shared title, item and
        // button transforms.
        get_item.Init();

        title = getitem_panel.Find("title");
        item = getitem_panel.Find("item");
        get_item_icon = item.Find("icon").GetComponent<Image>();
        get_item_count = item.Find("Text").GetComponent<Text>();

        BindButton(ref btn_getitem_return, getitem_panel, "btn_return", null, HideGetItemPanel);
        // Hides itself so doubling can be used once per showing, and lets GetItemPanel apply the
        // doubling.
        BindButton(ref btn_getitem_double, getitem_panel, "btn_double", null, () =>
        {
            btn_getitem_double.gameObject.SetActive(false);
            get_item.OnPassDoubleClick();
            isClick = true;
        });
    }

    public void ShowGetItemPanel(int item_id, Sprite sprite, int count,bool isSuipian,bool isDouble = true)
    {
        // GetItemPanel fills in the reward first. Then the current panel is hidden, and isClick
        // stays false until the entrance tweens end.
        get_item.ShowAward(item_id, sprite, count, isSuipian,isDouble);
        isClick = false;
        getitem_panel.gameObject.SetActive(true);
        current_panel.gameObject.SetActive(false);

        title.localScale = new Vector2(2, 2);
        item.localScale = new Vector2(0, 0);
        // Saves the buttons' resting x before pushing them off-screen on opposite sides, so the
        // tweens bring them back to where the layout put them.
        float double_x = btn_getitem_double.transform.localPosition.x;
        float return_x = btn_getitem_return.transform.localPosition.x;

        btn_getitem_double.transform.localPosition = new Vector2(-Screen.width, btn_getitem_double.transform.localPosition.y);
        btn_getitem_return.transform.localPosition = new Vector2(Screen.width, btn_getitem_return.transform.localPosition.y);


        title.DOScale(new Vector2(1, 1), 0.25f);
        item.DOScale(new Vector2(1, 1), 0.32f);
        btn_getitem_double.transform.DOLocalMoveX(double_x, 0.4f);
        btn_getitem_return.transform.DOLocalMoveX(return_x, 0.4f).OnComplete(()=> {
            MediaManager.instance.PlayAudio("success");
            isClick = true;
        });


        turntable_point.SetActive(TimeTools.GetCurrentTimestamp(false) - PlayerInfo.last_turntable_time > 6 * 3600);
    }

    public void HideGetItemPanel()
    {
        // Shows the start panel right away. current_panel is shown again and the item panel hidden
        // only once the buttons have slid out.
        isClick = false;
        start_panel.gameObject.SetActive(true);

        title.DOScale(new Vector2(0, 0), 0.4f);
        item.DOScale(new Vector2(0, 0), 0.4f);

        // Saves the resting y so the buttons can be put back after sliding down to -half_height,
        // ready for the next ShowGetItemPanel.
        float local_double_y = btn_getitem_double.transform.localPosition.y;
        float local_return_y = btn_getitem_return.transform.localPosition.y;
        btn_getitem_double.transform.DOLocalMoveY(-half_height, 0.4f);
        btn_getitem_return.transform.DOLocalMoveY(-half_height, 0.4f).OnComplete(()=> {
            //在这里初始化每一个物体的坐标
            btn_getitem_double.transform.localPosition = new Vector2(btn_getitem_double.transform.localPosition.x, local_double_y);
            btn_getitem_return.transform.localPosition = new Vector2(btn_getitem_return.transform.localPosition.x, local_return_y);

            current_panel.gameObject.SetActive(true);
            getitem_panel.gameObject.SetActive(false);
            isClick = true;
        });
    }

    public void InitCoin()
    {
        // One coin label per panel. The in-game label is updated separately through ShowGameCoin,
        // not by ShowCoin.
        start_coin = transform.Find("StartPanel/coin/Text").GetComponent<Text>();
        gaming_coin = transform.Find("GamePanel/left/coin/Text").GetComponent<Text>();
        death_coin = transform.Find("FailedPanel/coin/Text").GetComponent<Text>();
        pass_coin = transform.Find("EndPanel/coin/Text").GetComponent<Text>();
        collection_coin = transform.Find("CollectionPanel/coin/Text").GetComponent<Text>();
        turntable_coin = transform.Find("TurntablePanel/coin/Text").GetComponent<Text>();
        shop_coin = transform.Find("ShopPanel/coin/Text").GetComponent<Text>();

        // The buy buttons on the start, collection and turntable panels all open the shop.
        BindButton(ref btn_start_coin, transform, "StartPanel/coin/btn_buy_coin", null, ShowShopPanel);
        BindButton(ref btn_collection_coin, transform, "CollectionPanel/coin/btn_buy_coin", null, ShowShopPanel);
        BindButton(ref btn_turntable_coin, transform, "TurntablePanel/coin/btn_buy_coin", null, ShowShopPanel);

        ShowCoin();
    }

    public void ShowCoin()
    {
        start_coin.text = PlayerInfo.current_coin + "";
        death_coin.text = PlayerInfo.current_coin + "";
        pass_coin.text = PlayerInfo.current_coin + "";
        collection_coin.text = PlayerInfo.current_coin + "";
        turntable_coin.text = PlayerInfo.current_coin + "";
        shop_coin.text = PlayerInfo.current_coin + "";
        // Upgrade affordability depends on coins, so the red dots and ad buttons are refreshed
        // too, but only once the upgrade rows exist.
        if (PlayerInfo.isShootTeach)
        {
            JudgePointAndAd();
        }
    }

    public void ShowGameCoin(int value)
    {
        gaming_coin.text = value + "";
    }

    private void ReviveBtnAnim()
    {
        // Pulses the revive button at 1.06x over 0.4 s each way for as long as the countdown runs.
        // When it ends and play hasn't resumed, a non-zero fail_time means time ran out: the
        // failure is reported, item progress cleared and the level restarted.
        if (isOnFail)
        {
            revive_button.transform.DOScale(new Vector2(1.06f,1.06f),0.4f).OnComplete(()=> {
                revive_button.transform.DOScale(new Vector2(1f, 1f), 0.4f).OnComplete(() => {
                    ReviveBtnAnim();
                });
            });
        }
        else
        {
            if(GameManager.instance.GetGameState() != GameState.gaming)
            {
                if (fail_time != 0)
                {
                    SDKManager.instance.LevelFailAnalytics(PlayerInfo.current_level, PlayerInfo.current_item + 1);
                    PlayerInfo.current_item = 0;
                    PlayerInfo.SaveLevelData();
                    ResetGame();
                }
            }
        }
    }

    public void ShowLevelProcess(float value)
    {
        // value is the progress toward the next item, from 0 to 1. With the earlier example (356
        // start, 360 span), 0.5 gives a width of 536.
        level_process_mask.sizeDelta = new Vector2(level_process_start_pos + value * current_level_pos, 176);
    }

    public void OnPassDoubleClick()
    {
        // The coins equal to temp_coin are added only if the ad succeeds. The label then shows
        // double and the next button slides to the centre.
        isClick = true;
        SDKManager.instance.ShowVideoAd("level_doublecoin", () =>
        {
            PlayerInfo.ChangeCurrentCoin(temp_coin);
            end_get_coin_text.transform.DOScale(new Vector2(1.5f,1.5f), 0.3f).OnComplete(()=> {
                end_get_coin_text.text = "X " + temp_coin*2;
                end_get_coin_text.transform.DOScale(new Vector2(1f, 1f), 0.3f);
            });
            btn_double.gameObject.SetActive(false);
            btn_next.transform.DOLocalMoveX(0, 0.3f);
            instance.ShowCoin();
        }, null);
    }

    private void ShowShopPanel()
    {
        ShowNextPanel(shop_panel,null);
    }

    private void HideShopPanel()
    {
        // Leaving the shop shows a page about half the time, as when leaving the collection and
        // turntable panels.
        if (UnityEngine.Random.Range(1, 100) < 50)
        {
            SDKManager.instance.ShowPage("store");
        }
        turntable_point.SetActive(TimeTools.GetCurrentTimestamp(false) - PlayerInfo.last_turntable_time > 6 * 3600);
        ShowNextPanel(start_panel, null);
    }

    /// <summary>
    /// 判断值是否显示红点或者广告
    /// </summary>
    public void JudgePointAndAd()
    {
        // The upgrade rows are bound only after the shoot tutorial. Before that, fire_rate_button
        // is null and nothing here applies.
        if(fire_rate_button == null)
        {
            return;
        }
        // For each stat: at level 20 or above, only the coin button shows, without its coin icon
        // or red dot. Below 20, if the next level is affordable the coin button and red dot show;
        // otherwise the ad button replaces the coin button.
        if (PlayerInfo.fire_rate_level >= 20)
        {
            fire_rate_point.SetActive(false);
            fire_rate_button.gameObject.SetActive(true);
            fire_rate_ad.gameObject.SetActive(false);
            fire_rate_coin.SetActive(false);
        }
        else
        {
            if (PlayerInfo.current_coin >= LoadConfigData._Config_PropsManager.GetData(PlayerInfo.fire_rate_level).cost)
            {
                fire_rate_button.gameObject.SetActive(true);
                fire_rate_ad.gameObject.SetActive(false);
                fire_rate_point.SetActive(true);
            }
            else
            {
                fire_rate_button.gameObject.SetActive(false);
                fire_rate_ad.gameObject.SetActive(true);
                fire_rate_point.SetActive(false);
            }
        }
        if (PlayerInfo.fly_rate_level >= 20)
        {
            fly_rate_point.SetActive(false);
            fly_rate_button.gameObject.SetActive(true);
            fly_rate_ad.gameObject.SetActive(false);
            fly_rate_coin.SetActive(false);
        }
        else
        {
            if (PlayerInfo.current_coin >= LoadConfigData._Config_PropsManager.GetData(PlayerInfo.fly_rate_level).cost)
            {
                fly_rate_button.gameObject.SetActive(true);
                fly_rate_ad.gameObject.SetActive(false);
                fly_rate_point.SetActive(true);
            }
            else
            {
                fly_rate_button.gameObject.SetActive(false);
                fly_rate_ad.gameObject.SetActive(true);
                fly_rate_point.SetActive(false);
            }
        }

        // During the upgrade tutorial the attack coin button is forced visible so the player can
        // tap it, whatever the cost.
        if (isUpgradeTeach)
        {
            attack_button.gameObject.SetActive(true);
            attack_ad.gameObject.SetActive(false);
        }
        else
        {
            if (PlayerInfo.attack_level >= 20)
            {
                attack_point.SetActive(false);
                attack_button.gameObject.SetActive(true);
                attack_ad.gameObject.SetActive(false);
                attack_coin.SetActive(false);
            }
            else
            {
                if (PlayerInfo.current_coin >= LoadConfigData._Config_PropsManager.GetData(PlayerInfo.attack_level).cost)
                {
                    attack_button.gameObject.SetActive(true);
                    attack_ad.gameObject.SetActive(false);
                    attack_point.SetActive(true);
                }
                else
                {
                    attack_button.gameObject.SetActive(false);
                    attack_ad.gameObject.SetActive(true);
                    attack_point.SetActive(false);
                }
            }
        }

        if (PlayerInfo.laser_level >= 20)
        {
            laser_point.SetActive(false);
            laser_button.gameObject.SetActive(true);
            laser_ad.gameObject.SetActive(false);
            laser_coin.SetActive(false);
        }
        else
        {
            if (PlayerInfo.current_coin >= LoadConfigData._Config_PropsManager.GetData(PlayerInfo.laser_level).cost)
            {
                laser_button.gameObject.SetActive(true);
                laser_ad.gameObject.SetActive(false);
                laser_point.SetActive(true);
            }
            else
            {
                laser_button.gameObject.SetActive(false);
                laser_ad.gameObject.SetActive(true);
                laser_point.SetActive(false);
            }
        }
    }

    private Text dialog_text;
    private Button dialog_yes;
    private Button dialog_yes_2;
    private Button dialog_no;
    private GameObject dialog;
    private Transform dialog_bg;
    /// <summary>
    /// Yes button position for the two-button layout, read from the scene. center_pos has the same
    /// y with x = 0, for the one-button layout.
    /// </summary>
    private Vector2 origin_pos;
    private Vector2 center_pos;

    private Text dialog_yes_2_text;

    private void InitDialog()
    {
        dialog = transform.Find("DialogPanel").gameObject;
        dialog_bg = dialog.transform.Find("bg");
        dialog_text = dialog_bg.Find("Text").GetComponent<Text>();
        dialog_yes = dialog_bg.Find("Yes").GetComponent<Button>();
        dialog_no = dialog_bg.Find("No").GetComponent<Button>();
        dialog_yes_2 = dialog.transform.Find("Yes_2").GetComponent<Button>();
        origin_pos = dialog_yes.transform.localPosition;
        center_pos = new Vector2(0, origin_pos.y);

        dialog_yes_2_text = dialog_yes_2.transform.Find("Text").GetComponent<Text>();
    }

    /// <summary>
    /// One-button dialog. It shows Yes_2 with the localized word (54 by default), slides it up 300
    /// units while the card pops in, and runs yCall and then HideDialog after a short press
    /// animation.
    /// </summary>
    public void ShowDialog(string content, Callback yCall,int word = 54)
    {
        dialog_yes_2_text.text = GameLanguage.GetWords(word);

        // Four spaces indent the first line of the text.
        dialog_text.text = "    " + content;
        dialog_yes.transform.localPosition = center_pos;
        dialog_no.gameObject.SetActive(false);
        dialog_yes.gameObject.SetActive(false);
        dialog_yes_2.gameObject.SetActive(true);

        dialog_bg.localScale = Vector2.zero;

        dialog_yes_2.transform.localPosition = new Vector2(dialog_yes_2.transform.localPosition.x, dialog_yes_2.transform.localPosition.y - 300);

        dialog.SetActive(true);
        dialog_bg.DOScale(new Vector2(1,1), 0.3f);
        dialog_yes_2.transform.DOLocalMoveY(dialog_yes_2.transform.localPosition.y + 300, 0.3f);

        dialog_yes_2.transform.DOScale(new Vector2(1, 1), 0.3f);

        // The listener removes itself on click, so the callback runs at most once per click.
        dialog_yes_2.onClick.AddListener(()=> {
            dialog_yes_2.onClick.RemoveAllListeners();
            dialog_yes_2.transform.DOScale(new Vector2(1.2f, 1.2f), 0.1f).OnComplete(()=> {
                dialog_yes_2.transform.DOScale(new Vector2(1f, 1f), 0.1f).OnComplete(()=> {
                    MediaManager.instance.PlayAudio("shoot");
                    if (yCall != null)
                    {
                        yCall();
                    }
                    HideDialog();
                });
            });
        });
    }

    /// <summary>
    /// Two-button dialog. Yes and No each clear old listeners before binding, and clear them again
    /// on click, so each opening runs at most one of yCall or nCall.
    /// </summary>
    public void ShowDialog(string content, Callback yCall, Callback nCall)
    {
        dialog_text.text = "    " + content;
        dialog_yes.transform.localPosition = origin_pos;
        dialog_no.gameObject.SetActive(true);
        dialog_yes.gameObject.SetActive(true);
        dialog_yes_2.gameObject.SetActive(false);

        dialog_bg.localScale = Vector2.zero;

        dialog.SetActive(true);
        dialog_bg.DOScale(new Vector2(1, 1), 0.3f);

        dialog_yes.onClick.RemoveAllListeners();
        dialog_yes.onClick.AddListener(() => {
            dialog_yes.onClick.RemoveAllListeners();
            dialog_yes.transform.DOScale(new Vector2(1.2f, 1.2f), 0.1f).OnComplete(() => {
                dialog_yes.transform.DOScale(new Vector2(1f, 1f), 0.1f).OnComplete(() => {
                    MediaManager.instance.PlayAudio("shoot");

                    if (yCall != null)
                    {
                        yCall();
                    }
                    HideDialog();
                });
            });
        });

        dialog_no.onClick.RemoveAllListeners();
        dialog_no.onClick.AddListener(() => {
            dialog_no.onClick.RemoveAllListeners();
            dialog_no.transform.DOScale(new Vector2(1.2f, 1.2f), 0.1f).OnComplete(() => {
                dialog_no.transform.DOScale(new Vector2(1f, 1f), 0.1f).OnComplete(() => {
                    MediaManager.instance.PlayAudio("shoot");

                    if (nCall != null)
                    {
                        nCall();
                    }
                    HideDialog();
                });
            });
        });
    }

    public void HideDialog()
    {
        // The dialog object is deactivated only after the card has shrunk away.
        dialog_bg.DOScale(new Vector2(0, 0), 0.3f).OnComplete(()=> {
            MediaManager.instance.PlayAudio("shoot");
            dialog.SetActive(false);
        });
    }

    public void OpenDollar()
    {
        if (PlayerInfo.isDollar)
        {
            // Binds the dollar bar only when the feature is on; otherwise start_dollar_btn stays
            // unbound.
            GetDollarPanel = transform.Find("GetDollarPanel").gameObject;

            BindButton(ref start_dollar_btn, start_panel, "dollar_bar", null, () =>
            {
                GetDollarPanel.SetActive(true);
                isClick = true;
            });
            start_dollar_btn.gameObject.SetActive(true);
            start_dollar_text = start_dollar_btn.transform.Find("Text").GetComponent<Text>();
            start_dollar_time = start_dollar_btn.transform.Find("timer").GetComponent<Text>();
            start_dollar_text.text = "$" + PlayerInfo.dollar;

            // Same 72-hour countdown as in Update, but clamped at 0 so an expired window shows
            // 0:00:00. Update is the one that closes the feature once the window has passed.
            int total_time = Mathf.Max(0, 72 * 3600 - ((int)TimeTools.GetCurrentTimestamp(false) - PlayerInfo.create_time));
            int hour = total_time / 3600;
            int min = (total_time - hour * 3600) / 60;
            int sec = total_time % 60;
            start_dollar_time.text = hour + ":" + (min < 10 ? "0" + min : min + "") + ":" + (sec < 10 ? "0" + sec : sec + "");
        }
    }

    public void ShowFinishAnim(int level, Callback cb)
    {
        // The photo frame shrinks from 3.5x to 1.5x over 0.4 s and then calls cb. The star shows
        // only for level ids above 101031.
        photo_frame.localScale = new Vector2(3.5f, 3.5f);
        finish_star.SetActive(level > 101031);
            
        photo_frame.gameObject.SetActive(true);
        photo_frame.DOScale(new Vector2(1.5f, 1.5f), 0.4f).OnComplete(()=> {
            if (cb != null)
            {
                cb();
            }
        });
        // Slides the HUD's left column 500 units left and the redo button 300 units right, moving
        // them out of the way of the frame.
        game_left.DOMoveX(game_left.position.x - 500, 0.3f);
        btn_redo.transform.DOMoveX(btn_redo.transform.position.x + 300, 0.3f);
    }

    public void ResetWorldPos()
    {
        // Recomputes coin_pos from the icon's current screen position.
        coin_pos = PointVec2ToVec3(coin_trans.position, 20);
    }

    /// <summary>
    /// 将屏幕坐标转化为世界坐标
    /// </summary>
    /// <param name="vec2"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public Vector3 PointVec2ToVec3(Vector2 vec2, float z)
    {
        // Dividing by the screen size gives viewport coordinates from 0 to 1, with z as the
        // distance from the camera. On a 1080x1920 screen, point (540, 960) becomes (0.5, 0.5, z),
        // the centre of the view.
        Vector3 vec3 = new Vector3(vec2.x / Screen.width, vec2.y / Screen.height, z);

        return Camera.main.ViewportToWorldPoint(vec3);
    }
}
