/*
 * Runs a weighted prize wheel. A free spin, open after a six-hour cooldown, or a spin granted by a
 * finished video ad picks a slot by weight, spins the wheel to it and two seconds later awards
 * that slot's item. The index field carries the 1-based slot from OnLotteryDraw through the spin
 * to ShowItem, and fill_rotate carries the pointer correction. CalcTime, polled from Update,
 * toggles the free button and its countdown, while two backgrounds scroll endlessly whenever the
 * panel is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using WelneLor;

public class TurntablePanel : MonoBehaviour {

    private int count;

    private Button btn_free;                    //免费抽奖按钮
    private Button btn_video;                   //视频抽奖按钮
    private Button btn_return;                  //返回按钮
    private Text time_text;                     //抽奖计时文本
    private Transform free_title;               //免费抽奖按钮的标题
    private Transform zhuanpan;                 //转盘
    private Transform zhuanpan_fill;            //转盘-pointer
    private int index = 10;

    private int award_weight;                   //抽奖总权重
    private List<Transform> itemList = new List<Transform>();       //道具位置列表
    private Image image_btn_free;               //抽奖图标
    private Transform start_bg_1;               //漂浮背景
    private Transform start_bg_2;               //漂浮背景
    private int start_current_bg;               //当前背景
    private Text heart_text;                    //爱心道具数量
    private Material gray;                      //灰色材质
    private int fill_rotate;                    //需要返回的角度

    // Use this for initialization
    void Start () {
        long timestamp = TimeTools.GetCurrentTimestamp(false);

        zhuanpan = transform.Find("zhuanpan/body");
        zhuanpan_fill = zhuanpan.Find("zhuanpan_fill");

        gray = Resources.Load("Materials/gray", typeof(Material)) as Material;

        //绑定按钮
        UIManager.instance.BindButton(ref btn_free, transform, "btn_free", null, LotteryDrawWithFree);
        UIManager.instance.BindButton(ref btn_video, transform, "btn_video", null, LotteryDrawWithVideo);
        UIManager.instance.BindButton(ref btn_return, transform, "btn_return", null, UIManager.instance.HideTurntablePanel);
        heart_text = transform.Find("heart/Text").GetComponent<Text>();
        heart_text.text = PlayerInfo.GetItemCount(10102) + "";
        image_btn_free = btn_free.GetComponent<Image>();
        time_text = btn_free.transform.Find("time").GetComponent<Text>();
        free_title = btn_free.transform.Find("Text");

        // Sums every entry's weight once; OnLotteryDraw draws against this total.
        for (int i = 0; i < LoadConfigData._Config_TurntableManager.GetList().Count; i++)
        {
            award_weight += LoadConfigData._Config_TurntableManager.GetList()[i].weight;       //累加权重
            Transform obj = zhuanpan.Find("item" + (i + 1));
            itemList.Add(obj);
        }
        CalcTime();

        //设置语言
        btn_video.transform.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(18);
        btn_free.transform.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(17);
        btn_return.transform.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(13);

        //背景漂浮
        start_bg_1 = transform.Find("BG/bg1");
        start_bg_2 = transform.Find("BG/bg2");
        // bg2 starts one screen width (1080) left of bg1, so both can slide right together.
        start_bg_2.localPosition = new Vector2(-1080,0);
        start_current_bg = 1;
        StartBgAnim();

        // Labels item1 to item8, so the config needs at least eight entries.
        for(int i = 1;i < 9; i++)
        {
            zhuanpan.Find("item" + i + "/Text").GetComponent<Text>().text = "X" + LoadConfigData._Config_TurntableManager.GetList()[i-1].count;
        }
    }

    //开启背景漂浮动画
    private void StartBgAnim()
    {
        // The leaving background goes from 0 to 1080 while the other comes from -1080 to 0 over 10
        // seconds; only the second tween's completion snaps the leaver back, swaps roles and
        // recurses.
        if (start_current_bg == 1)          //当前是移动1号背景
        {
            start_bg_1.DOLocalMoveX(1080, 10).SetEase(Ease.Linear);
            start_bg_2.DOLocalMoveX(0, 10).SetEase(Ease.Linear).OnComplete(() =>
            {
                start_current_bg = 2;
                start_bg_1.localPosition = new Vector2(-1080, 0);
                StartBgAnim();
            });
        }
        else if (start_current_bg == 2)                //当前是移动2号背景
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

    private void OnEnable()
    {
        // time_text is set only in Start, and OnEnable runs before Start on first activation, so
        // this refresh happens only on later re-enables.
        if (time_text != null)
        {
            heart_text.text = PlayerInfo.GetItemCount(10102) + "";
            CalcTime();
            StartBgAnim();
        }
    }

    private void OnDisable()
    {
        // Killing both tweens and restoring the starting layout with role 1 lets the next
        // StartBgAnim begin exactly as it did from Start.
        start_bg_1.DOKill();
        start_bg_2.DOKill();
        start_bg_1.localPosition = Vector2.zero;
        start_bg_2.localPosition = new Vector2(-1080, 0);
        start_current_bg = 1;
    }

    void Update()
    {
        if (time_text.gameObject.activeSelf)        //激活中计算时间
        {
            // Refreshes the countdown every 31 frames rather than every frame.
            count++;
            if (count > 30)
            {
                CalcTime();
                count = 0;
            }
        }
    }

    //转盘刷新倒计时
    private void CalcTime()
    {
        // Seconds left of a 21600-second (six-hour) cooldown since the last free spin; at exactly
        // zero the countdown branch still shows 00:00:00.
        long last_time = 21600 - (TimeTools.GetCurrentTimestamp(false)  - PlayerInfo.last_turntable_time);
        if (last_time < 0)                //免费抽奖
        {
            time_text.gameObject.SetActive(false);
            btn_free.interactable = true;
            free_title.localPosition = new Vector2(0, 0);
            image_btn_free.material = null;
        }
        else                            //广告抽奖
        {
            if (btn_free.interactable)
            {
                btn_free.interactable = false;
                time_text.gameObject.SetActive(true);
                free_title.localPosition = new Vector2(0, 25);
                image_btn_free.material = gray;
            }

            // For example, 3725 seconds gives hour 1, min (3725 - 3600) / 60 = 2 and sec 5, shown
            // as 01:02:05.
            long hour = last_time / 3600;
            long min = (last_time - hour * 3600) /  60;
            long sec = last_time % 60;

            string hour_str = (hour < 10 ? "0" + hour : "" + hour);
            string min_str = (min < 10 ? "0" + min : "" + min);
            string sec_str = (sec < 10 ? "0" + sec : "" + sec);
            time_text.text = hour_str + ":" + min_str + ":" + sec_str;
        }
    }

    //免费领取
    public void LotteryDrawWithFree()
    {
        OnLotteryDraw(true);
    }

    //视频领取
    public void LotteryDrawWithVideo()
    {
        // Only the ad's completion callback spins, with isFree false so no cooldown is saved.
        SDKManager.instance.ShowVideoAd("lottery", () => 
        {
            OnLotteryDraw(false);
        }, null);
    }

    //开始转盘抽奖
    public void OnLotteryDraw(bool isFree)
    {
        // Draws a ticket in 1..award_weight and finds the entry whose range (weight_count,
        // weight_count + weight] holds it; with weights 5, 3, 2, ticket 7 misses 1..5 and lands in
        // 6..8, setting index 2. Zero-weight entries are never picked, and if nothing matches,
        // index keeps its previous value.
        int random = UnityEngine.Random.Range(1, award_weight + 1);
        int weight_count = 0;
        for (int i = 0; i < LoadConfigData._Config_TurntableManager.GetList().Count; i++)
        {
            if (random > weight_count && random <= weight_count + LoadConfigData._Config_TurntableManager.GetList()[i].weight)
            {
                index = i + 1;
                break;
            }
            weight_count += LoadConfigData._Config_TurntableManager.GetList()[i].weight;
        }

        OnZhizhenRotate(isFree);                    //转盘
    }

    /// <summary>
    /// 转盘转动
    /// </summary>
    public void OnZhizhenRotate(bool isFree)
    {
        // Each slot spans 45 degrees: 45 * index minus 4..42 lands inside slot index, and minus
        // 1800 adds five full turns. Index 2 with random_rot 10 gives 90 - 10 - 1800 = -1720.
        int random_rot = UnityEngine.Random.Range(4,43);
        int rotate = 45 * index - random_rot - 5 * 360;                               //抽奖位置 - 5圈
        float time = 0.0625f;
        float last_rot = 0;

        // Snaps the wheel to zero instantly so every spin starts from the same angle.
        zhuanpan.DOLocalRotate(new Vector3(0,0, 0), 0);
        MediaManager.instance.PlayAudio("shoot");
        zhuanpan.DOLocalRotate(new Vector3(0, 0, rotate), 5).OnUpdate(() => 
        {   
            // Accumulates the angle change as a fraction of a turn and ticks each time it passes
            // 1/8 turn, one slot; starting at 0.0625, half a slot, brings the first tick sooner.
            time += last_rot - zhuanpan.localEulerAngles.z / 360;
            last_rot = zhuanpan.localEulerAngles.z / 360;
            if (time > 0.125f || time < -0.125f)
            {
                time = 0;
                MediaManager.instance.PlayAudio("shoot");
            }

        }).SetEase(Ease.OutExpo).OnComplete(() =>
        {
            // The C# remainder keeps the dividend's sign: -1720 % 45 = -10, so fill_rotate is 1720
            // - 10 = 1710, and the pointer child inside the wheel, which has turned -1720, ends at
            // -10 degrees overall.
            fill_rotate = -rotate + rotate % 45;                            //转盘指针矫正旋转角度
            zhuanpan_fill.Rotate(new Vector3(0, 0, fill_rotate));           //矫正指针
            zhuanpan_fill.gameObject.SetActive(true);
            // Only a free spin restarts the cooldown, and only once the wheel stops.
            if (isFree)
                PlayerInfo.SaveTurntableTime();                             //保存免费抽奖时间
            Invoke("ShowItem", 2f);
        });
    }

    /// <summary>
    /// 展示抽取到的物品
    /// </summary>
    public void ShowItem()
    {
        // index is 1-based, matching the item child names, so entry index - 1 holds the prize and
        // its count.
        PlayerInfo.SaveItem(LoadConfigData._Config_TurntableManager.GetList()[index - 1].item_id, LoadConfigData._Config_TurntableManager.GetList()[index - 1].count);
        UIManager.instance.ShowCoin();
        UIManager.instance.ShowGetItemPanel(
            LoadConfigData._Config_TurntableManager.GetList()[index - 1].item_id,
            zhuanpan.Find("item" + index).GetComponent<Image>().sprite,
            LoadConfigData._Config_TurntableManager.GetList()[index - 1].count,
            index > 3,
            true);
        // Undoes the pointer correction and hides the pointer, so the next spin's fill_rotate
        // applies from its original orientation.
        zhuanpan_fill.Rotate(new Vector3(0, 0, -fill_rotate));           //矫正指针
        zhuanpan_fill.gameObject.SetActive(false);
    }
}
