/*
 * Drives a two-part collection screen. The left grid pages through room, outside and office item
 * icons nine at a time, and the right compose area pages through recipe entries three at a time,
 * each entry made of four parts. Each area swaps a pair of panels with a DOTween slide, and the
 * page fields are updated before the incoming panel is refilled. A long press on a grid icon
 * starts a shake and a drag; dropping it on a compose slot whose part name equals the sprite's
 * name places that part, and a fully placed entry pays its coin award once. Part states live in
 * collections_state and are written back through PlayerInfo.SetCollectionData, while Start builds
 * the lookups every other method relies on.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class CollectionPanel : MonoBehaviour
{
    /// <summary>
    /// Grid icons keyed by the category enum name plus the running order, such as "room12". Each
    /// value carries the sprite and an id that ShowItemIcon compares with the player's unlock
    /// limit. Being static, it is shared by every instance, and any order with no entry here leaves
    /// its slot hidden.
    /// </summary>
    public static Dictionary<string, SpriteData> sprite_dict = new Dictionary<string, SpriteData>();
    /// <summary>
    /// Part sprites keyed by the part names stored in the compose config. RefreshCompose and the
    /// scroll dialogs look up part_1 to part_4 here, so every configured part name needs an entry
    /// before those paths run.
    /// </summary>
    public static Dictionary<string, Sprite> collection_sprite_dict = new Dictionary<string, Sprite>();
    /// <summary>
    /// panel_1 and panel_2 take turns as the visible grid page, and the index field records which
    /// one is in front.
    /// </summary>
    private Transform items, panel_1, panel_2;                   //总成
    private Material icon_shadow;
    /// <summary>
    /// These category totals are read only in ItemPanelInit to derive the last page index. They
    /// therefore have to be set before Start runs; later changes do not move the paging limits.
    /// </summary>
    public static int room = 0;                                      //房间总数
    public static int outside = 0;                                     //户外总数
    public static int office = 0;                                      //办公室总数
    private Sprite coin;

    /// <summary>
    /// Its enum name is also the key prefix used in sprite_dict, so a category switch changes which
    /// icons are looked up.
    /// </summary>
    private CollectionType co_current_panel;                    //当前界面类型
    /// <summary>
    /// This holds the zero-based index of the last page, not a page count. For example, 18 room
    /// items give 18 % 9 == 0, so 18 / 9 - 1 = 1, meaning pages 0 and 1.
    /// </summary>
    private int room_page;                                           //房间最大的页数
    private int outside_page;                                          //户外最大的页数
    private int office_page;                                           //办公室最大的页数
    /// <summary>
    /// Set when a grid slide starts and cleared only in that slide's OnComplete. Page requests that
    /// arrive during the 0.7 s tween are therefore dropped.
    /// </summary>
    private bool isPageDown;                                      //是否正在翻页中
    /// <summary>
    /// Zero-based grid page for the current category; slot i on page p shows order p * 9 + i.
    /// </summary>
    private int page;
    private Button btn_next, btn_prev;
    private Image btn_room, btn_outside, btn_office;
    private Button btn_return;
    private Image selector;
    private Transform selected;
    /// <summary>
    /// A pointer-down on any grid icon raises isSelector. selector_shake becomes true once the
    /// press has lasted past _selector_timer, and only then does Update let the selector image
    /// follow the pointer.
    /// </summary>
    private bool isSelector;
    private bool selector_shake;
    /// <summary>
    /// _selector_timer is the 0.5 s long-press threshold. Update also refuses to treat a release as
    /// a swipe once selector_timer has passed it, so a long hold never pages.
    /// </summary>
    private float selector_timer, _selector_timer = 0.5f;
    /// <summary>
    /// Rest position for whichever icon is selected. It is taken from the first slot's icon and
    /// reused for all slots by ImageShake and CancelSelect.
    /// </summary>
    private Vector2 origin_pos;
    /// <summary>
    /// World-space y bounds of the items rect, which Update uses to decide whether a swipe started
    /// over the grid.
    /// </summary>
    private float item_top, item_down;
    /// <summary>
    /// Holds 1 while panel_1 is the front grid page and 2 while panel_2 is. ShowItemIcon writes
    /// into the slot views of whichever panel this names.
    /// </summary>
    private int index = 1;              //页码，用于动画效果
    private Sprite button_on, button_off;
    /// <summary>
    /// Resting position of the outside button; the three category buttons are laid out as offsets
    /// from it.
    /// </summary>
    private Vector2 origin_button;    //按钮的初始位置    

    private Transform compose;         //合成界面总成
    private Transform compose_panel_1, compose_panel_2;     //合成界面的页PanelType
    private Button compose_prev, compose_next;                            //合成面板翻页按钮
    private Button btn_teach;
    private Sprite qmark_1, qmark_2, qmark_3;                             //问号
    /// <summary>
    /// compose_top and compose_down are the world-space y bounds of the compose area, used for
    /// swipe detection in Update.
    /// </summary>
    private float compose_top, compose_down;                               //限定合成界面滑动的区域
    /// <summary>
    /// One-based compose page. The entry shown in slot s is (compose_page - 1) * 3 + s.
    /// </summary>
    private int compose_page;                                       //合成点击页数
    /// <summary>
    /// Page count rounded up: 7 entries give (7 + 2) / 3 = 3 pages, and 6 entries give 8 / 3 = 2.
    /// </summary>
    private int compose_max_page;                                   //合成点击最大页数
    /// <summary>
    /// Plays the same role as isPageDown, but for the compose panels; it is cleared in the compose
    /// slide's OnComplete.
    /// </summary>
    private bool isPageChange;                                      //是否正在翻页中
    /// <summary>
    /// edge_width is the items rect width plus 50. The compose panels slide in from, and out to,
    /// this horizontal offset.
    /// </summary>
    private float edge_width, compose_width;                        //Panel的宽度
    private Image effect;
    /// <summary>
    /// Per-part state keyed "entry_part", such as "6_3". A missing key or 0 means the part is not
    /// obtained, 1 means it was revealed with a scroll and is drawn shaded, and 2 means it was
    /// placed by dragging. The key "entry_0" marks the entry's award as already paid.
    /// </summary>
    public Dictionary<string, byte> collections_state = new Dictionary<string, byte>();          //服装收集记录
    /// <summary>
    /// Holds six compose slot views keyed "1-1" to "2-3". The digit before the dash picks
    /// compose_panel_1 or compose_panel_2, and the digit after it picks the slot.
    /// </summary>
    public Dictionary<string, ComposeData> collection_dict = new Dictionary<string, ComposeData>();        //图鉴对象
    /// <summary>
    /// Element i - 1 holds the views of the child named "collection i".
    /// </summary>
    private List<CollectionData> panel_1_list = new List<CollectionData>();     //左侧列表的图片
    private List<CollectionData> panel_2_list = new List<CollectionData>();     //右侧列表的图片
    public SelectCo sc;
    public Text scroll_text;
    private GameObject teach_panel;
    private Transform teach_image;
    private Text process;
    private GameObject point;
    /// <summary>
    /// Set by OnEnter while an icon is held over a compose slot. When the pointer is released with
    /// this still false, Update sends the selector back and cancels the drag.
    /// </summary>
    private bool isEnter;
    /// <summary>
    /// Pointer position at the last recorded press. Update only records it while
    /// UIManager.instance.isClick is true, and measures swipes from it.
    /// </summary>
    private Vector2 input_pos;
    private Vector2 compose_pos;
    /// <summary>
    /// Becomes true only after the teach image finishes scaling in; HideTeach does nothing before
    /// that.
    /// </summary>
    private bool isShow;

    void Start()
    {
        // process is looked up first because InitWord writes the progress text into it.
        process = transform.Find("process").GetComponent<Text>();

        // ItemPanelInit has to run before the three calls below, since they use the buttons,
        // button sprites and slot lists it builds.
        ItemPanelInit();            //初始化物品界面
        ChangeRoomItemsPanel();     //默认初始化，点击房间物品按钮
        // ComposeInit loads the saved part states from PlayerInfo and fills compose_panel_1 for
        // page 1.
        ComposeInit();              //初始化合成界面
        // InitWord uses btn_return, which only exists after ItemPanelInit has bound it.
        InitWord();

        // point is a marker under the start panel's collection button. OnEnable and OnDisable set
        // its visibility to match PlayerInfo.isNew.
        point = transform.parent.Find("StartPanel/btn_collection/point").gameObject;
        //图鉴满时显示奖励表现
        effect = transform.Find("effect").GetComponent<Image>();
        //奖励
        coin = Resources.Load("UI/Shop/jinbi", typeof(Sprite)) as Sprite;
        sc = new SelectCo();

        //卷轴数量
        scroll_text = transform.Find("scroll/Text").GetComponent<Text>();
        // scroll_text has to be found before this call, which writes the player's count of item
        // 10118 into it.
        ShowScrollCount();

        // The teach panel is opened by ShowTeach and closed by HideTeach.
        teach_panel = transform.Find("TeachPanel").gameObject;
        teach_image = teach_panel.transform.Find("Image");
    }

    private void InitWord()
    {
        // Label texts come from GameLanguage by numeric id. Each button needs a child named
        // "Text", because Transform.Find returns null otherwise and the GetComponent call then
        // throws.
        btn_room.transform.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(10);
        btn_outside.transform.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(11);
        btn_office.transform.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(12);
        btn_return.transform.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(13);

        // The progress label reads "label:owned/total", for example "...:12/40", with the total
        // taken from the number of item config entries. OnEnable rebuilds the same string on later
        // opens.
        process.text = GameLanguage.GetWords(50) + ":" + PlayerInfo.GetCollectionCount() + "/"
            + WelneLor.LoadConfigData._Config_ItemManager.GetList().Count;
    }

    //物品界面初始化
    private void ItemPanelInit()
    {
        btn_room = transform.Find("btn_room").GetComponent<Image>();
        btn_outside = transform.Find("btn_outside").GetComponent<Image>();
        btn_office = transform.Find("btn_office").GetComponent<Image>();
        // Captured before ChangeRoomItemsPanel moves the buttons, so every later layout is
        // computed from the original spot rather than from a shifted one.
        origin_button = btn_outside.transform.localPosition;
        button_on = Resources.Load("Texture/huang_btn", typeof(Sprite)) as Sprite;     //选中按钮
        button_off = Resources.Load("Texture/lan_btn", typeof(Sprite)) as Sprite;     //未选中按钮

        selector = transform.Find("Selector").GetComponent<Image>();

        // Last zero-based page per category. For example, 20 items give 20 / 9 = 2 (pages 0 to 2),
        // while 18 items give 18 / 9 - 1 = 1, because item 18 fills the ninth slot of page 1.
        room_page = room % 9 == 0 ? (room / 9 - 1) : (room / 9);        //房间最大页数
        outside_page = outside % 9 == 0 ? (outside / 9 - 1) : (outside / 9);        //户外最大页数
        office_page = office % 9 == 0 ? (office / 9 - 1) : (office / 9);        //办公室最大页

        // Material applied to the icons and stars of locked items, and to compose parts that are
        // in state 1.
        icon_shadow = Resources.Load("Materials/image_black", typeof(Material)) as Material;    //黑色阴影

        items = transform.Find("items");
        // Top and bottom of the items rect in world y, computed as its centre plus or minus half
        // its height.
        item_top = items.position.y + items.GetComponent<RectTransform>().sizeDelta.y * 0.5f;
        item_down = items.position.y - items.GetComponent<RectTransform>().sizeDelta.y * 0.5f;
        // Used as the slide distance of the compose panels, not of the grid panels, which move by
        // Screen.width.
        edge_width = items.GetComponent<RectTransform>().sizeDelta.x + 50;
        panel_1 = items.Find("panel_1");                            //左侧界面
        panel_2 = items.Find("panel_2");                            //右侧界面

        // After a shake or drag, the selected icon is put back at this local position, whichever
        // slot it belongs to.
        origin_pos = panel_1.Find("collection 1/icon").localPosition;                //获取selector的初始位置

        //panel1中的部件，只有Transform，需要用代码行组件
        for (int i = 1; i < panel_1.childCount + 1; i++)
        {
            // The loop looks up children named "collection 1" to "collection N", where N is the
            // child count, so the names must run without gaps. Because the CollectionData is
            // declared inside the loop, each pointer-down handler captures its own slot.
            CollectionData cd = new CollectionData();
            Transform item = panel_1.Find("collection " + i);

            cd.id = item.Find("id").GetComponent<Text>();
            cd.icon = item.Find("icon").GetComponent<Image>();
            cd.mask = item.Find("fill").gameObject;
            // A pointer-down only marks this icon as selected and copies its sprite into the
            // selector. Update turns a held press into the shake and drag once the threshold
            // passes.
            cd.icon.OnPointerDownAsObservable().Subscribe(_ =>
            {
                selected = cd.icon.transform;
                selector.sprite = cd.icon.sprite;
                isSelector = true;
            });
            cd.star = item.Find("star").GetComponent<Image>();

            panel_1_list.Add(cd);
        }

        // The same set-up for the second grid panel, whose children need the same names and
        // sub-objects.
        for (int i = 1; i < panel_2.childCount + 1; i++)
        {
            CollectionData cd = new CollectionData();
            Transform item = panel_2.Find("collection " + i);

            cd.id = item.Find("id").GetComponent<Text>();
            cd.icon = item.Find("icon").GetComponent<Image>();
            cd.mask = item.Find("fill").gameObject;
            cd.icon.OnPointerDownAsObservable().Subscribe(_ =>
            {
                selected = cd.icon.transform;
                selector.sprite = cd.icon.sprite;
                isSelector = true;
            });
            cd.star = item.Find("star").GetComponent<Image>();

            panel_2_list.Add(cd);
        }
        //按键按钮初始化
        UIManager.instance.BindButton(ref btn_prev, transform, "prev", PageUp);
        UIManager.instance.BindButton(ref btn_next, transform, "next", PageDown);
        UIManager.instance.BindButton(ref btn_return, transform, "return", null, HidePanel);
    }

    //合成界面的初始化
    private void ComposeInit()
    {
        // Compose paging always restarts at page 1 when the panel is built.
        compose_page = 1;                       //默认点击第一页
        compose = transform.Find("compose");                                //总成
        compose_panel_1 = compose.Find("panel_1");                          //合成界面左侧界面
        compose_panel_2 = compose.Find("panel_2");                          //合成界面右侧界面
        // collections_state is replaced here by the player's saved part states, so the empty
        // dictionary from the field initializer is not used from this point on.
        collections_state = PlayerInfo.collection_state;                    //获取collection的状态
        UIManager.instance.BindButton(ref compose_prev, transform, "compose_prev", ComposePageUp);
        UIManager.instance.BindButton(ref compose_next, transform, "compose_next", ComposePageDown);
        UIManager.instance.BindButton(ref btn_teach, transform, "teach", null, ShowTeach);
        // compose_width first holds half the compose rect height, so compose_top and compose_down
        // come out as the rect's top and bottom in world y.
        compose_width = compose.GetComponent<RectTransform>().sizeDelta.y * 0.5f;
        compose_top = compose.position.y + compose_width;
        compose_down = compose.position.y - compose_width;
        compose_width *= 0.9f;
        // The three placeholder sprites are read from compose_panel_1's first part images before
        // RefreshCompose overwrites those images. They are what RefreshCompose shows in each slot
        // column for parts not yet obtained.
        qmark_1 = compose_panel_1.Find("c_1/Image_1").GetComponent<Image>().sprite;
        qmark_2 = compose_panel_1.Find("c_2/Image_1").GetComponent<Image>().sprite;
        qmark_3 = compose_panel_1.Find("c_3/Image_1").GetComponent<Image>().sprite;
        // Rounding-up division: with 7 config entries the last page is 3, and its slots 2 and 3
        // are hidden by RefreshCompose.
        compose_max_page = (WelneLor.LoadConfigData._Config_ComposeManager.GetList().Count + 2) / 3;

        // Registers the three slots of each compose panel. Dictionary.Add throws on a duplicate
        // key, so ComposeInit can only run once per instance.
        for (int i = 1; i < 4; i++)
        {
            ComposeData cd = new ComposeData();

            cd.go = compose_panel_1.Find("c_" + i).gameObject;
            cd.part1 = cd.go.transform.Find("Image_1").GetComponent<Image>();
            cd.part2 = cd.go.transform.Find("Image_2").GetComponent<Image>();
            cd.part3 = cd.go.transform.Find("Image_3").GetComponent<Image>();
            cd.part4 = cd.go.transform.Find("Image_4").GetComponent<Image>();
            cd.name = cd.go.transform.Find("Text").GetComponent<Text>();
            collection_dict.Add("1-" + i, cd);
        }

        for (int i = 1; i < 4; i++)
        {
            ComposeData cd = new ComposeData();

            cd.go = compose_panel_2.Find("c_" + i).gameObject;
            cd.part1 = cd.go.transform.Find("Image_1").GetComponent<Image>();
            cd.part2 = cd.go.transform.Find("Image_2").GetComponent<Image>();
            cd.part3 = cd.go.transform.Find("Image_3").GetComponent<Image>();
            cd.part4 = cd.go.transform.Find("Image_4").GetComponent<Image>();
            cd.name = cd.go.transform.Find("Text").GetComponent<Text>();
            collection_dict.Add("2-" + i, cd);
        }

        // Fills panel 1 for page 1. Panel 2 is filled on the first compose page turn, when it
        // becomes the incoming panel.
        RefreshCompose(true);
    }

    void Update()
    {
        //当是被点击，没有拖动的时候，计时器开始计时
        if (isSelector && !selector_shake)
        {
            // Counts how long the press on an icon has lasted. Past 0.5 s, with an icon still
            // selected, the icon starts shaking and drag mode begins.
            selector_timer += Time.deltaTime;
            if (selector_timer > _selector_timer && selected != null)
            {
                ImageShake();
                selector_shake = true;
            }
        }
        // The press start is recorded only while UIManager.instance.isClick is true. On touch
        // devices it is also limited to the first touch's Began phase.
        if (UIManager.instance.isClick && Input.GetMouseButtonDown(0) && (Input.touchCount == 0 || Input.GetTouch(0).phase == TouchPhase.Began))
        {
            input_pos = Input.mousePosition;
        }


        // On release, a horizontal move of more than 20% of the screen width counts as a swipe. On
        // a 1080-pixel-wide screen, for example, the pointer must travel more than 216 pixels;
        // moving right to left pages forward, and the reverse pages back.
        if (Input.GetMouseButtonUp(0) && (Input.touchCount == 0 || Input.GetTouch(0).phase == TouchPhase.Ended))         //鼠标左键松开
        {
            //当为滑动，且没有拖动object，则进入翻页界面
            if (input_pos.x - Input.mousePosition.x > Screen.width * 0.2f && selector_timer < _selector_timer)       //结束点在起始点的左侧
            {
                //判定是否为左侧，左侧为Y小于物品上端
                if (!isSelector && ((item_top >= input_pos.y && input_pos.y >= item_down)))
                {
                    // A grid swipe must start inside the items band and end no lower than its
                    // bottom edge. The return then prevents the same swipe from also paging the
                    // compose area.
                    if (Input.mousePosition.y >= item_down)
                    {
                        PageDown();
                        return;
                    }
                }

                //判定是否为右侧
                if (!isSelector && ((compose_top >= input_pos.y && input_pos.y >= compose_down)))
                {
                    // A swipe that started in the compose band pages the compose entries instead.
                    // Both checks require that no icon is selected.
                    ComposePageDown();
                }

            }
            else if (input_pos.x - Input.mousePosition.x < -Screen.width * 0.2f && selector_timer < _selector_timer)    //结束点在起始点的右侧
            {
                // A left-to-right swipe over the grid goes to the previous page, under the same
                // band and selection rules as the forward swipe.
                if (!isSelector && ((item_top >= input_pos.y && input_pos.y >= item_down)))
                {
                    if (Input.mousePosition.y >= item_down)
                    {
                        PageUp();
                        return;
                    }
                }

                //判定是否为右侧
                if (!isSelector && ((compose_top >= input_pos.y && input_pos.y >= compose_down)))
                {
                    ComposePageUp();
                }
            }

            // Releasing while holding an icon but not over a compose slot cancels the selection
            // and animates the selector back to the icon.
            if (!isEnter && isSelector && selected != null)
            {
                CancelSelect(true);
            }
        }
        //如果处于拖动模式，则鼠标拖动物体
        if (selector_shake && Input.GetMouseButton(0) && (Input.touchCount == 0 || Input.GetTouch(0).phase == TouchPhase.Moved))
        {
            // The selector image is only activated on the first drag frame; after that it follows
            // the pointer in screen coordinates while the button stays down.
            if (!selector.gameObject.activeSelf)
            {
                selector.gameObject.SetActive(true);
            }
            selector.transform.position = Input.mousePosition;
        }
    }

    void OnEnable()
    {
        PlayerInfo.SetIsNew(false);
        // On the first enable, OnEnable runs before Start, so items is still null and the lookups
        // used below do not exist yet. Later opens refresh the progress label, the scroll count
        // and the marker.
        if (items != null)
        {
            process.text = GameLanguage.GetWords(50) + ":" + PlayerInfo.GetCollectionCount() + "/"
            + WelneLor.LoadConfigData._Config_ItemManager.GetList().Count;

            ShowScrollCount();
            point.SetActive(PlayerInfo.isNew);
        }
    }

    void OnDisable()
    {
        // point is assigned in Start, so this relies on Start having run before the first disable.
        point.SetActive(PlayerInfo.isNew);
    }
    /// <summary>
    /// 选中块震动
    /// </summary>
    private void ImageShake()
    {
        // Moves the icon to a random offset from origin_pos and back, 0.05 s each way, and repeats
        // while isSelector holds. The int overload of Random.Range excludes its upper bound, so
        // offsets run from -8 to 7. CancelSelect stops the loop with DOKill.
        selected.DOLocalMove(origin_pos + new Vector2(UnityEngine.Random.Range(-8, 8), UnityEngine.Random.Range(-8, 8)), 0.05f).OnComplete(() =>
        {
            selected.DOLocalMove(origin_pos, 0.05f).OnComplete(() =>
            {
                if (isSelector)
                {
                    ImageShake();
                }
            });
        });
    }

    /// <summary>
    /// 切换房间物品界面
    /// </summary>
    public void ChangeRoomItemsPanel()
    {
        co_current_panel = CollectionType.room;         //当前界面为房间物品界面
        // The active category button is scaled to 1.2 and given the on sprite. The other two
        // buttons get the off sprite and are placed at offsets from origin_button.
        btn_room.transform.localScale = new Vector2(1.2f, 1.2f);
        btn_outside.transform.localScale = new Vector2(1f, 1f);
        btn_office.transform.localScale = new Vector2(1f, 1f);

        btn_room.sprite = button_on;
        btn_outside.sprite = button_off;
        btn_office.sprite = button_off;

        btn_room.transform.localPosition = origin_button + new Vector2(-240, 0);
        btn_outside.transform.localPosition = origin_button + new Vector2(24, 0);
        btn_office.transform.localPosition = origin_button + new Vector2(264, 0);

        // Switching category restarts at page 0 and refills whichever grid panel is in front,
        // without a slide and without changing index.
        page = 0;
        ShowItemIcon();
    }

    /// <summary>
    /// 切换户外物品界面
    /// </summary>
    public void ChangeOutsideItemsPanel()
    {
        co_current_panel = CollectionType.outside;      //当前界面为户外物品界面
        btn_room.transform.localScale = new Vector2(1f, 1f);
        btn_outside.transform.localScale = new Vector2(1.2f, 1.2f);
        btn_office.transform.localScale = new Vector2(1f, 1f);

        btn_room.sprite = button_off;
        btn_outside.sprite = button_on;
        btn_office.sprite = button_off;

        // Outside is the enlarged centre button here, with room and office 264 units to either
        // side.
        btn_room.transform.localPosition = origin_button + new Vector2(-264, 0);
        btn_outside.transform.localPosition = origin_button + new Vector2(0, 0);
        btn_office.transform.localPosition = origin_button + new Vector2(264, 0);

        page = 0;
        ShowItemIcon();
    }

    /// <summary>
    /// 切换办公室物品界面
    /// </summary>
    public void ChangeOfficeItemsPanel()
    {
        co_current_panel = CollectionType.office;       //当前界面为办公室物品界面
        btn_room.transform.localScale = new Vector2(1f, 1f);
        btn_outside.transform.localScale = new Vector2(1f, 1f);
        btn_office.transform.localScale = new Vector2(1.2f, 1.2f);

        btn_room.sprite = button_off;
        btn_outside.sprite = button_off;
        btn_office.sprite = button_on;

        // Office is enlarged and moved 24 units left of its usual spot, and outside also moves 24
        // units left.
        btn_room.transform.localPosition = origin_button + new Vector2(-264, 0);
        btn_outside.transform.localPosition = origin_button + new Vector2(-24, 0);
        btn_office.transform.localPosition = origin_button + new Vector2(240, 0);

        page = 0;
        ShowItemIcon();
    }

    /// <summary>
    /// 向上翻页
    /// </summary>
    private void PageUp()
    {
        // Ignored while a grid slide is running; the lock is released only in the slide's
        // OnComplete.
        if (isPageDown)
        {
            return;
        }
        isPageDown = true;

        switch (co_current_panel)
        {
            case CollectionType.room:
                // Steps back one page and wraps from page 0 to the last page of the current
                // category. With room_page 2, for example, repeated calls go 0 → 2 → 1 → 0.
                if (page > 0)
                {
                    page--;
                }
                else
                {
                    page = room_page;
                }
                break;
            case CollectionType.outside:
                if (page > 0)
                {
                    page--;
                }
                else
                {
                    page = outside_page;
                }
                break;
            case CollectionType.office:
                if (page > 0)
                {
                    page--;
                }
                else
                {
                    page = office_page;
                }
                break;
        }
        // index flips before ShowItemIcon so that the refill goes to the panel about to slide in.
        // The incoming panel starts one screen width to the left and moves to 0, while the old
        // panel leaves to the right over 0.7 s.
        if (index == 1)
        {
            index = 2;              //右翻页
            panel_2.localPosition = new Vector3(-Screen.width, 0, 0);
            panel_2.gameObject.SetActive(true);
            ShowItemIcon();

            panel_1.DOLocalMoveX(Screen.width, 0.7f);
            panel_2.DOLocalMoveX(0, 0.7f).OnComplete(() =>
            {
                isPageDown = false;
                // The outgoing panel is hidden only after the tween completes, so both pages are
                // visible while they slide.
                panel_1.gameObject.SetActive(false);
            });
        }
        else
        {
            index = 1;              //左翻页
            panel_1.gameObject.SetActive(true);
            ShowItemIcon();
            panel_1.localPosition = new Vector3(-Screen.width, 0, 0);
            panel_2.DOLocalMoveX(Screen.width, 0.7f);
            panel_1.DOLocalMoveX(0, 0.7f).OnComplete(() =>
            {
                isPageDown = false;
                panel_2.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// 向下翻页
    /// </summary>
    private void PageDown()
    {
        // Mirror of PageUp: it steps forward, wrapping from the last page to 0, and the new page
        // enters from the right while the old one leaves to the left.
        if (isPageDown)
        {
            return;
        }
        isPageDown = true;
        switch (co_current_panel)
        {
            case CollectionType.room:
                // With room_page 1, for example, repeated calls go 0 → 1 → 0.
                if (page < room_page)
                {
                    page++;
                }
                else
                {
                    page = 0;
                }
                break;
            case CollectionType.outside:
                if (page < outside_page)
                {
                    page++;
                }
                else
                {
                    page = 0;
                }
                break;

            case CollectionType.office:
                if (page < office_page)
                {
                    page++;
                }
                else
                {
                    page = 0;
                }
                break;
        }
        if (index == 1)
        {
            index = 2;              //右翻页
            panel_2.localPosition = new Vector3(Screen.width, 0, 0);
            panel_2.gameObject.SetActive(true);
            ShowItemIcon();

            panel_1.DOLocalMoveX(-Screen.width, 0.7f);
            panel_2.DOLocalMoveX(0, 0.7f).OnComplete(() =>
            {
                isPageDown = false;
                panel_1.gameObject.SetActive(false);
            });
        }
        else
        {
            index = 1;              //左翻页
            panel_1.gameObject.SetActive(true);
            ShowItemIcon();
            panel_1.localPosition = new Vector3(Screen.width, 0, 0);
            panel_2.DOLocalMoveX(-Screen.width, 0.7f);
            panel_1.DOLocalMoveX(0, 0.7f).OnComplete(() =>
            {
                isPageDown = false;
                panel_2.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// 显示图片
    /// </summary>
    private void ShowItemIcon()
    {
        // max_id is the item id at position PlayerInfo.max_item in the comma-separated items list
        // of the player's highest level, and icons whose id is below it are drawn bright. When
        // that level has no config data, max_id stays 0, so only ids below 0 would be bright.
        int max_id = 0;
        if (WelneLor.LoadConfigData._Config_LevelManager.JudgeHasData(PlayerInfo.max_level))
        {
            Config_Level cl = WelneLor.LoadConfigData._Config_LevelManager.GetData(PlayerInfo.max_level);
            string[] items_id = cl.items.Split(',');
            // int.Parse throws if the selected entry is not a number, and the array index throws
            // if max_item is past the end of the list.
            max_id = int.Parse(items_id[PlayerInfo.max_item]);
        }
        //左侧面板的数据
        for (int i = 1; i <= 9; i++)
        {
            Sprite sp = null;
            // order is the one-based position within the category. For example, page 1, slot 3
            // gives 1 * 9 + 3 = 12.
            int order = page * 9 + i;
            string id;
            // Pads the number to three digits: 5 shows as "No.005", 12 as "No.012" and 123 as
            // "No.123".
            if (order < 10)
            {
                id = "00";
            }
            else if (order < 100)
            {
                id = "0";
            }
            else
            {
                id = string.Empty;
            }
            // Builds a key such as "room12" from the enum name, so the enum names must match the
            // prefixes used in sprite_dict.
            string k = co_current_panel.ToString() + order;
            // Writes into panel_1's slot views when index is 1, and into panel_2's otherwise.
            if (index == 1)
            {
                //时面板1进行滑出
                if (sprite_dict.ContainsKey(k))
                {
                    //如果存在，则加载图片
                    sp = sprite_dict[k].sprite;
                    panel_1_list[i - 1].icon.sprite = sp;
                    panel_1_list[i - 1].id.text = "No." + id + order;
                    panel_1_list[i - 1].icon.transform.parent.gameObject.SetActive(true);

                    //记录对应饰品号
                    int item_order = 0;
                    // Per-category order from which slots also show a star: room from 25, outside
                    // from 19 and office from 41. Slots below that order hide the star entirely.
                    switch (co_current_panel)
                    {
                        case CollectionType.room:
                            item_order = 25;
                            break;
                        case CollectionType.outside:
                            item_order = 19;
                            break;
                        case CollectionType.office:
                            item_order = 41;
                            break;
                    }
                    //显示明暗
                    if (sprite_dict[k].id < max_id)
                    {
                        //显示亮色
                        panel_1_list[i - 1].mask.gameObject.SetActive(false);
                        // Unlocked item: the dark fill is hidden and the default material is
                        // restored on the icon and, when shown, on the star.
                        panel_1_list[i - 1].icon.material = null;

                        //星星遮罩
                        if (item_order <= order)
                        {
                            panel_1_list[i - 1].star.gameObject.SetActive(true);
                            panel_1_list[i - 1].star.material = null;
                        }
                        else
                        {
                            panel_1_list[i - 1].star.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        //显示暗色
                        panel_1_list[i - 1].mask.gameObject.SetActive(true);
                        // Locked item: the fill object covers the slot, and the icon and star use
                        // the shadow material.
                        panel_1_list[i - 1].icon.material = icon_shadow;

                        //星星阴影
                        if (item_order <= order)
                        {
                            panel_1_list[i - 1].star.gameObject.SetActive(true);
                            panel_1_list[i - 1].star.material = icon_shadow;
                        }
                        else
                        {
                            panel_1_list[i - 1].star.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    // An order with no sprite_dict entry, such as one past the end of the
                    // category, hides the whole slot through the icon's parent.
                    panel_1_list[i - 1].icon.transform.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                //面板2进行滑出
                if (sprite_dict.ContainsKey(k))
                {
                    //如果存在，则加载图片
                    sp = sprite_dict[k].sprite;
                    // Applies the same bright, dark and star rules to panel_2's slot views.
                    panel_2_list[i - 1].icon.sprite = sp;
                    panel_2_list[i - 1].id.text = "No." + id + order;
                    panel_2_list[i - 1].icon.transform.parent.gameObject.SetActive(true);

                    //记录对应饰品号
                    int item_order = 0;
                    switch (co_current_panel)
                    {
                        case CollectionType.room:
                            item_order = 25;
                            break;
                        case CollectionType.outside:
                            item_order = 19;
                            break;
                        case CollectionType.office:
                            item_order = 41;

                            break;
                    }
                    //显示明暗
                    if (sprite_dict[k].id < max_id)
                    {
                        //显示亮色
                        panel_2_list[i - 1].mask.gameObject.SetActive(false);
                        panel_2_list[i - 1].icon.material = null;

                        //星星遮罩
                        if (item_order <= order)
                        {
                            panel_2_list[i - 1].star.gameObject.SetActive(true);
                            panel_2_list[i - 1].star.material = null;
                        }
                        else
                        {
                            panel_2_list[i - 1].star.gameObject.SetActive(false);
                        }

                    }
                    else
                    {
                        //显示暗色
                        panel_2_list[i - 1].mask.gameObject.SetActive(true);
                        panel_2_list[i - 1].icon.material = icon_shadow;

                        //星星阴影
                        if (item_order <= order)
                        {
                            panel_2_list[i - 1].star.gameObject.SetActive(true);
                            panel_2_list[i - 1].star.material = icon_shadow;
                        }
                        else
                        {
                            panel_2_list[i - 1].star.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    panel_2_list[i - 1].icon.transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }

    //隐藏panel1
    private void HidePanel()
    {
        UIManager.instance.HideCollectionPanel();
    }

    //合成界面翻页
    private void ComposePageUp()
    {
        // Ignored during a compose slide; the lock is cleared in that slide's OnComplete.
        if (isPageChange)
        {
            return;
        }
        isPageChange = true;
        // Steps back one page and wraps from page 1 to compose_max_page.
        compose_page--;
        if (compose_page < 1)
        {
            compose_page = compose_max_page;
        }

        //根据active的不同，确定翻页方向
        if (compose_panel_1.gameObject.activeSelf)
        {
            // The active flag of panel 1 decides which panel is incoming. If panel 1 is showing,
            // panel 2 is refilled for the new page, placed edge_width to the left and slid in
            // while panel 1 slides right; otherwise the roles are swapped.
            RefreshCompose(false);
            compose_panel_2.localPosition = new Vector3(-edge_width, 0, 0);
            compose_panel_2.gameObject.SetActive(true);

            compose_panel_1.DOLocalMoveX(edge_width, 0.7f);
            compose_panel_2.DOLocalMoveX(0, 0.7f).OnComplete(() =>
            {
                isPageChange = false;
                compose_panel_1.gameObject.SetActive(false);
            });
        }
        else
        {
            RefreshCompose(true);
            compose_panel_1.localPosition = new Vector3(-edge_width, 0, 0);
            compose_panel_1.gameObject.SetActive(true);

            compose_panel_2.DOLocalMoveX(edge_width, 0.7f);
            compose_panel_1.DOLocalMoveX(0, 0.7f).OnComplete(() =>
            {
                isPageChange = false;
                compose_panel_2.gameObject.SetActive(false);
            });
        }
    }

    //合成界面翻页
    private void ComposePageDown()
    {
        // Mirror of ComposePageUp: it steps forward, wrapping from compose_max_page to 1, and the
        // incoming panel enters from the right.
        if (isPageChange)
        {
            return;
        }
        isPageChange = true;
        compose_page++;
        if (compose_page > compose_max_page)
        {
            compose_page = 1;
        }

        //根据active的不同，确定翻页方向
        if (compose_panel_1.gameObject.activeSelf)
        {
            RefreshCompose(false);
            compose_panel_2.localPosition = new Vector3(edge_width, 0, 0);
            compose_panel_2.gameObject.SetActive(true);

            // Both tweens last 0.7 s. The lock and the hide of the old panel hang on the outgoing
            // panel's tween.
            compose_panel_2.DOLocalMoveX(0, 0.7f);
            compose_panel_1.DOLocalMoveX(-edge_width, 0.7f).OnComplete(() =>
            {
                isPageChange = false;
                compose_panel_1.gameObject.SetActive(false);
            });
        }
        else
        {
            RefreshCompose(true);
            compose_panel_1.localPosition = new Vector3(edge_width, 0, 0);
            compose_panel_1.gameObject.SetActive(true);

            compose_panel_1.DOLocalMoveX(0, 0.7f);
            compose_panel_2.DOLocalMoveX(-edge_width, 0.7f).OnComplete(() =>
            {
                isPageChange = false;
                compose_panel_2.gameObject.SetActive(false);
            });
        }
    }

    //合成界面内容刷新
    private void RefreshCompose(bool isOne)
    {
        string s;
        // isOne picks which panel's slot views are written, "1-" or "2-". The entry numbers always
        // come from the current compose_page.
        if (isOne)
        {
            s = "1-";
        }
        else
        {
            s = "2-";
        }
        for (int i = 1; i < 4; i++)
        {
            Sprite sp;
            // The placeholder for a missing part depends on the slot column, not on the part's
            // number.
            if (i == 1)
            {
                sp = qmark_1;
            }
            else if (i == 2)
            {
                sp = qmark_2;
            }
            else
            {
                sp = qmark_3;
            }
            if (collection_dict.ContainsKey(s + i))
            {
                // This local index is the compose entry number, not the grid index field. For
                // example, compose_page 3 and slot 2 give 2 * 3 + 2 = 8.
                int index = (compose_page - 1) * 3 + i;
                // Slots past the last config entry are hidden. With 7 entries, for example, page 3
                // shows only its first slot.
                if (index > WelneLor.LoadConfigData._Config_ComposeManager.GetList().Count)
                {
                    collection_dict[s + i].go.SetActive(false);
                }
                else
                {
                    collection_dict[s + i].go.SetActive(true);
                    // A part in state 1 or 2 gets its real sprite from collection_sprite_dict,
                    // looked up by the config part name. State 1 is drawn with the shadow material
                    // and state 2 plainly, while a missing or 0 state shows the column's
                    // placeholder.
                    if (collections_state.ContainsKey(index + "_1") && collections_state[index + "_1"] != 0)
                    {
                        collection_dict[s + i].part1.sprite = collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(index).part_1];
                        if (collections_state[index + "_1"] == 1)
                        {
                            //部件已有并且没有领取过奖励
                            collection_dict[s + i].part1.material = icon_shadow;
                        }
                        else
                        {
                            collection_dict[s + i].part1.material = null;
                        }
                    }
                    else
                    {
                        collection_dict[s + i].part1.sprite = sp;
                        collection_dict[s + i].part1.material = null;
                    }
                    if (collections_state.ContainsKey(index + "_2") && collections_state[index + "_2"] != 0)
                    {
                        collection_dict[s + i].part2.sprite = collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(index).part_2];
                        if (collections_state[index + "_2"] == 1)
                        {
                            collection_dict[s + i].part2.material = icon_shadow;
                        }
                        else
                        {
                            collection_dict[s + i].part2.material = null;
                        }
                    }
                    else
                    {
                        collection_dict[s + i].part2.sprite = sp;
                        collection_dict[s + i].part2.material = null;
                    }
                    if (collections_state.ContainsKey(index + "_3") && collections_state[index + "_3"] != 0)
                    {
                        collection_dict[s + i].part3.sprite = collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(index).part_3];
                        if (collections_state[index + "_3"] == 1)
                        {
                            collection_dict[s + i].part3.material = icon_shadow;
                        }
                        else
                        {
                            collection_dict[s + i].part3.material = null;
                        }
                    }
                    else
                    {
                        collection_dict[s + i].part3.sprite = sp;
                        collection_dict[s + i].part3.material = null;
                    }
                    if (collections_state.ContainsKey(index + "_4") && collections_state[index + "_4"] != 0)
                    {
                        collection_dict[s + i].part4.sprite = collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(index).part_4];
                        if (collections_state[index + "_4"] == 1)
                        {
                            collection_dict[s + i].part4.material = icon_shadow;
                        }
                        else
                        {
                            collection_dict[s + i].part4.material = null;
                        }
                    }
                    else
                    {
                        collection_dict[s + i].part4.sprite = sp;
                        collection_dict[s + i].part4.material = null;
                    }

                    // The entry title is a GameLanguage word looked up by the config's c_name id.
                    collection_dict[s + i].name.text =
                        GameLanguage.GetWords(WelneLor.LoadConfigData._Config_ComposeManager.GetData(index).c_name);
                }
            }
        }
    }

    public void OnEnter()
    {
        // Called when the pointer enters a compose slot. It is only recorded while an icon is
        // selected, and Update's release check reads it to decide whether to cancel the drag.
        if (isSelector)
        {
            isEnter = true;
        }
    }

    //合成界面第一项
    public void OnC1Up(int index)
    {
        // Handles a release over the first compose slot. index is the compose panel number used in
        // keys such as "1-1", and the entry is (compose_page - 1) * 3 + 1.
        // Input.GetMouseButtonUp(0) limits the handling to the frame of the left-button release.
        isEnter = false;
        if (isSelector && Input.GetMouseButtonUp(0))
        {
            isEnter = false;
            int key = (compose_page - 1) * 3 + 1;

            // If the entry has no config data, the drop is ignored here.
            if (WelneLor.LoadConfigData._Config_ComposeManager.JudgeHasData(key))
            {
                Config_Compose cc = WelneLor.LoadConfigData._Config_ComposeManager.GetData(key);
                // The dragged sprite's name is compared with part_1 to part_4 in that order, and
                // the first match decides the part filled. Matching is by sprite name, so sprite
                // names must equal the configured part names.
                if (cc.part_1 == selector.sprite.name)
                {
                    MediaManager.instance.PlayAudio("get");
                    //放上去
                    if (collections_state.ContainsKey(key + "_" + 1))
                    {
                        // The part goes straight to state 2, whether it was missing, 0 or revealed
                        // by a scroll as 1.
                        collections_state[key + "_" + 1] = 2;
                    }
                    else
                    {
                        collections_state.Add(key + "_" + 1, 2);
                    }
                    // The selector is snapped to the part image's parent position, then moved onto
                    // the part image over 0.3 s while shrinking to half size. ShowEffect restores
                    // its scale when the burst ends.
                    selector.transform.position = collection_dict[index + "-" + 1].part1.transform.parent.position;
                    selector.transform.DOMove(collection_dict[index + "-" + 1].part1.transform.position, 0.3f).OnComplete(() =>
                    {
                        // CancelSelect without isFinish resets the icon and hides the selector at
                        // once. selector.sprite still holds the dragged sprite, so it can be
                        // copied onto the part image; JudgeAward then saves the state and may pay
                        // the award.
                        CancelSelect();
                        collection_dict[index + "-" + 1].part1.sprite = selector.sprite;
                        collection_dict[index + "-" + 1].part1.material = null;
                        JudgeAward(key, cc);
                    });

                    selector.transform.DOScale(new Vector2(0.5f, 0.5f), 0.2f);
                    ShowEffect(collection_dict[index + "-" + 1].part1.transform.position);
                }
                else if (cc.part_2 == selector.sprite.name)
                {
                    MediaManager.instance.PlayAudio("get");
                    //放上去
                    if (collections_state.ContainsKey(key + "_" + 2))
                    {
                        collections_state[key + "_" + 2] = 2;
                    }
                    else
                    {
                        collections_state.Add(key + "_" + 2, 2);
                    }
                    selector.transform.position = collection_dict[index + "-" + 1].part2.transform.parent.position;
                    selector.transform.DOMove(collection_dict[index + "-" + 1].part2.transform.position, 0.2f).OnComplete(() =>
                    {
                        CancelSelect();
                        collection_dict[index + "-" + 1].part2.sprite = selector.sprite;
                        collection_dict[index + "-" + 1].part2.material = null;
                        JudgeAward(key, cc);
                    });

                    selector.transform.DOScale(new Vector2(0.5f, 0.5f), 0.2f);
                    ShowEffect(collection_dict[index + "-" + 1].part2.transform.position);
                }
                else if (cc.part_3 == selector.sprite.name)
                {
                    MediaManager.instance.PlayAudio("get");
                    //放上去
                    if (collections_state.ContainsKey(key + "_" + 3))
                    {
                        collections_state[key + "_" + 3] = 2;
                    }
                    else
                    {
                        collections_state.Add(key + "_" + 3, 2);
                    }
                    selector.transform.position = collection_dict[index + "-" + 1].part3.transform.parent.position;
                    selector.transform.DOMove(collection_dict[index + "-" + 1].part3.transform.position, 0.2f).OnComplete(() =>
                    {
                        CancelSelect();
                        collection_dict[index + "-" + 1].part3.sprite = selector.sprite;
                        collection_dict[index + "-" + 1].part3.material = null;
                        JudgeAward(key, cc);
                    });

                    selector.transform.DOScale(new Vector2(0.5f, 0.5f), 0.2f);
                    ShowEffect(collection_dict[index + "-" + 1].part3.transform.position);
                }
                else if (cc.part_4 == selector.sprite.name)
                {
                    MediaManager.instance.PlayAudio("get");
                    //放上去
                    if (collections_state.ContainsKey(key + "_" + 4))
                    {
                        collections_state[key + "_" + 4] = 2;
                    }
                    else
                    {
                        collections_state.Add(key + "_" + 4, 2);
                    }
                    selector.transform.position = collection_dict[index + "-" + 1].part4.transform.parent.position;
                    selector.transform.DOMove(collection_dict[index + "-" + 1].part4.transform.position, 0.2f).OnComplete(() =>
                    {
                        CancelSelect();
                        collection_dict[index + "-" + 1].part4.sprite = selector.sprite;
                        collection_dict[index + "-" + 1].part4.material = null;
                        JudgeAward(key, cc);
                    });

                    selector.transform.DOScale(new Vector2(0.5f, 0.5f), 0.2f);
                    ShowEffect(collection_dict[index + "-" + 1].part4.transform.position);
                }
                else
                {
                    // A sprite matching no part sends the selector back to its icon and plays the
                    // failure sound.
                    CancelSelect(true);
                    MediaManager.instance.PlayAudio("false");
                    return;
                }
            }
        }
    }

    //合成界面第二项
    public void OnC2Up(int index)
    {
        // Works like OnC1Up, but for the second slot, whose entry is (compose_page - 1) * 3 + 2.
        isEnter = false;
        if (isSelector && Input.GetMouseButtonUp(0))
        {
            isEnter = false;
            int key = (compose_page - 1) * 3 + 2;
            if (WelneLor.LoadConfigData._Config_ComposeManager.JudgeHasData(key))
            {
                Config_Compose cc = WelneLor.LoadConfigData._Config_ComposeManager.GetData(key);
                if (cc.part_1 == selector.sprite.name)
                {
                    MediaManager.instance.PlayAudio("get");
                    //放上去
                    if (collections_state.ContainsKey(key + "_" + 1))
                    {
                        collections_state[key + "_" + 1] = 2;
                    }
                    else
                    {
                        collections_state.Add(key + "_" + 1, 2);
                    }
                    selector.transform.position = collection_dict[index + "-" + 2].part1.transform.parent.position;
                    selector.transform.DOMove(collection_dict[index + "-" + 2].part1.transform.position, 0.3f).OnComplete(() =>
                    {
                        CancelSelect();
                        collection_dict[index + "-" + 2].part1.sprite = selector.sprite;
                        collection_dict[index + "-" + 2].part1.material = null;
                        JudgeAward(key, cc);
                    });

                    selector.transform.DOScale(new Vector2(0.5f, 0.5f), 0.2f);
                    ShowEffect(collection_dict[index + "-" + 2].part1.transform.position);
                }
                else if (cc.part_2 == selector.sprite.name)
                {
                    MediaManager.instance.PlayAudio("get");
                    //放上去
                    if (collections_state.ContainsKey(key + "_" + 2))
                    {
                        collections_state[key + "_" + 2] = 2;
                    }
                    else
                    {
                        collections_state.Add(key + "_" + 2, 2);
                    }
                    selector.transform.position = collection_dict[index + "-" + 2].part2.transform.parent.position;
                    selector.transform.DOMove(collection_dict[index + "-" + 2].part2.transform.position, 0.3f).OnComplete(() =>
                    {
                        CancelSelect();
                        collection_dict[index + "-" + 2].part2.sprite = selector.sprite;
                        collection_dict[index + "-" + 2].part2.material = null;
                        JudgeAward(key, cc);
                    });

                    selector.transform.DOScale(new Vector2(0.5f, 0.5f), 0.2f);
                    ShowEffect(collection_dict[index + "-" + 2].part2.transform.position);
                }
                else if (cc.part_3 == selector.sprite.name)
                {
                    MediaManager.instance.PlayAudio("get");
                    //放上去
                    if (collections_state.ContainsKey(key + "_" + 3))
                    {
                        collections_state[key + "_" + 3] = 2;
                    }
                    else
                    {
                        collections_state.Add(key + "_" + 3, 2);
                    }
                    selector.transform.position = collection_dict[index + "-" + 2].part3.transform.parent.position;
                    selector.transform.DOMove(collection_dict[index + "-" + 2].part3.transform.position, 0.3f).OnComplete(() =>
                    {
                        CancelSelect();
                        collection_dict[index + "-" + 2].part3.sprite = selector.sprite;
                        collection_dict[index + "-" + 2].part3.material = null;
                        JudgeAward(key, cc);
                    });

                    selector.transform.DOScale(new Vector2(0.5f, 0.5f), 0.2f);
                    ShowEffect(collection_dict[index + "-" + 2].part3.transform.position);
                }
                else if (cc.part_4 == selector.sprite.name)
                {
                    MediaManager.instance.PlayAudio("get");
                    //放上去
                    if (collections_state.ContainsKey(key + "_" + 4))
                    {
                        collections_state[key + "_" + 4] = 2;
                    }
                    else
                    {
                        collections_state.Add(key + "_" + 4, 2);
                    }
                    selector.transform.position = collection_dict[index + "-" + 2].part4.transform.parent.position;
                    selector.transform.DOMove(collection_dict[index + "-" + 2].part4.transform.position, 0.3f).OnComplete(() =>
                    {
                        CancelSelect();
                        collection_dict[index + "-" + 2].part4.sprite = selector.sprite;
                        collection_dict[index + "-" + 2].part4.material = null;
                        JudgeAward(key, cc);
                    });

                    selector.transform.DOScale(new Vector2(0.5f, 0.5f), 0.2f);
                    ShowEffect(collection_dict[index + "-" + 2].part4.transform.position);
                }
                else
                {
                    CancelSelect(true);
                    MediaManager.instance.PlayAudio("false");
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Works like OnC1Up, but for the third slot, whose entry is (compose_page - 1) * 3 + 3.
    /// </summary>
    public void OnC3Up(int index)
    {
        isEnter = false;
        if (isSelector && Input.GetMouseButtonUp(0))
        {
            isEnter = false;
            int key = (compose_page - 1) * 3 + 3;
            if (WelneLor.LoadConfigData._Config_ComposeManager.JudgeHasData(key))
            {
                Config_Compose cc = WelneLor.LoadConfigData._Config_ComposeManager.GetData(key);
                if (cc.part_1 == selector.sprite.name)
                {
                    MediaManager.instance.PlayAudio("get");
                    //放上去
                    if (collections_state.ContainsKey(key + "_" + 1))
                    {
                        collections_state[key + "_" + 1] = 2;
                    }
                    else
                    {
                        collections_state.Add(key + "_" + 1, 2);
                    }
                    selector.transform.position = collection_dict[index + "-" + 3].part1.transform.parent.position;
                    selector.transform.DOMove(collection_dict[index + "-" + 3].part1.transform.position, 0.3f).OnComplete(() =>
                    {
                        CancelSelect();
                        collection_dict[index + "-" + 3].part1.sprite = selector.sprite;
                        collection_dict[index + "-" + 3].part1.material = null;
                        JudgeAward(key, cc);
                    });

                    selector.transform.DOScale(new Vector2(0.5f, 0.5f), 0.2f);
                    ShowEffect(collection_dict[index + "-" + 3].part1.transform.position);
                }
                else if (cc.part_2 == selector.sprite.name)
                {
                    MediaManager.instance.PlayAudio("get");
                    //放上去
                    if (collections_state.ContainsKey(key + "_" + 2))
                    {
                        collections_state[key + "_" + 2] = 2;
                    }
                    else
                    {
                        collections_state.Add(key + "_" + 2, 2);
                    }
                    selector.transform.position = collection_dict[index + "-" + 3].part2.transform.parent.position;
                    selector.transform.DOMove(collection_dict[index + "-" + 3].part2.transform.position, 0.3f).OnComplete(() =>
                    {
                        CancelSelect();
                        collection_dict[index + "-" + 3].part2.sprite = selector.sprite;
                        collection_dict[index + "-" + 3].part2.material = null;
                        JudgeAward(key, cc);
                    });

                    selector.transform.DOScale(new Vector2(0.5f, 0.5f), 0.2f);
                    ShowEffect(collection_dict[index + "-" + 3].part2.transform.position);
                }
                else if (cc.part_3 == selector.sprite.name)
                {
                    MediaManager.instance.PlayAudio("get");
                    //放上去
                    if (collections_state.ContainsKey(key + "_" + 3))
                    {
                        collections_state[key + "_" + 3] = 2;
                    }
                    else
                    {
                        collections_state.Add(key + "_" + 3, 2);
                    }
                    selector.transform.position = collection_dict[index + "-" + 3].part3.transform.parent.position;
                    selector.transform.DOMove(collection_dict[index + "-" + 3].part3.transform.position, 0.3f).OnComplete(() =>
                    {
                        CancelSelect();
                        collection_dict[index + "-" + 3].part3.sprite = selector.sprite;
                        collection_dict[index + "-" + 3].part3.material = null;
                        JudgeAward(key, cc);
                    });

                    selector.transform.DOScale(new Vector2(0.5f, 0.5f), 0.2f);
                    ShowEffect(collection_dict[index + "-" + 3].part3.transform.position);
                }
                else if (cc.part_4 == selector.sprite.name)
                {
                    MediaManager.instance.PlayAudio("get");
                    //放上去
                    if (collections_state.ContainsKey(key + "_" + 4))
                    {
                        collections_state[key + "_" + 4] = 2;
                    }
                    else
                    {
                        collections_state.Add(key + "_" + 4, 2);
                    }
                    selector.transform.position = collection_dict[index + "-" + 3].part4.transform.parent.position;
                    selector.transform.DOMove(collection_dict[index + "-" + 3].part4.transform.position, 0.3f).OnComplete(() =>
                    {
                        CancelSelect();
                        collection_dict[index + "-" + 3].part4.sprite = selector.sprite;
                        collection_dict[index + "-" + 3].part4.material = null;
                        JudgeAward(key, cc);
                    });

                    selector.transform.DOScale(new Vector2(0.5f, 0.5f), 0.2f);
                    ShowEffect(collection_dict[index + "-" + 3].part4.transform.position);
                }
                else
                {
                    CancelSelect(true);
                    MediaManager.instance.PlayAudio("false");
                }
                // Saves collections_state after both a match and a mismatch on an existing entry.
                // A match is saved again by JudgeAward when its move finishes.
                PlayerInfo.SetCollectionData(collections_state);
            }
        }
    }

    //合成卷轴，第一项
    public void OnC1Click(int index)
    {
        // Handles a tap on the first compose slot. If any part is missing or 0 and the player
        // holds at least one item 10118, a dialog offers to reveal a part. If the player holds
        // none, a different dialog is shown. A complete entry does nothing.
        sc.index = index;
        sc.key = (compose_page - 1) * 3 + 1;
        // b ends up true only when all four part keys exist and each has a state above 0.
        bool b = collections_state.ContainsKey(sc.key + "_" + 1) && collections_state.ContainsKey(sc.key + "_" + 2)
            && collections_state.ContainsKey(sc.key + "_" + 3) && collections_state.ContainsKey(sc.key + "_" + 4);
        if (b)
        {
            b = collections_state[sc.key + "_" + 1] > 0 && collections_state[sc.key + "_" + 2] > 0
            && collections_state[sc.key + "_" + 3] > 0 && collections_state[sc.key + "_" + 4] > 0;
        }
        if (PlayerInfo.GetItemCount(10118) > 0 && !b)
        {
            // The confirm callback reads sc.key at the moment it runs, so it acts on the entry of
            // the most recent tap.
            UIManager.instance.ShowDialog(GameLanguage.GetWords(36), () =>
            {
                if (WelneLor.LoadConfigData._Config_ComposeManager.JudgeHasData(sc.key))
                {
                    // Only the first missing part, in the order 1 to 4, is revealed per
                    // confirmation; the break below ends the loop after one part.
                    for (int i = 1; i < 5; i++)
                    {
                        if (!collections_state.ContainsKey(sc.key + "_" + i) || collections_state[sc.key + "_" + i] < 1)
                        {
                            switch (i)
                            {
                                case 1:
                                    collection_dict[index + "-" + 1].part1.sprite =
                                        collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(sc.key).part_1];
                                    // Revealed parts get the shadow material, the same look
                                    // RefreshCompose gives to state 1.
                                    collection_dict[index + "-" + 1].part1.material = icon_shadow;
                                    break;
                                case 2:
                                    collection_dict[index + "-" + 1].part2.sprite =
                                        collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(sc.key).part_2];
                                    collection_dict[index + "-" + 1].part2.material = icon_shadow;
                                    break;
                                case 3:
                                    collection_dict[index + "-" + 1].part3.sprite =
                                        collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(sc.key).part_3];
                                    collection_dict[index + "-" + 1].part3.material = icon_shadow;
                                    break;
                                case 4:
                                    collection_dict[index + "-" + 1].part4.sprite =
                                        collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(sc.key).part_4];
                                    collection_dict[index + "-" + 1].part4.material = icon_shadow;
                                    break;
                            }
                            // The part's state is set to 1. Then the state is saved, one item
                            // 10118 is deducted and the count label is refreshed.
                            if (!collections_state.ContainsKey(sc.key + "_" + i))
                            {
                                collections_state.Add(sc.key + "_" + i, 1);
                            }
                            else
                            {
                                collections_state[sc.key + "_" + i] = 1;
                            }
                            PlayerInfo.SetCollectionData(collections_state);
                            PlayerInfo.SaveItem(10118, -1);
                            ShowScrollCount();
                            break;
                        }
                    }
                }
            }, null);
        }
        else if (!b)
        {
            // Shown when the player holds no item 10118; the extra argument 53 is passed to
            // ShowDialog unchanged.
            UIManager.instance.ShowDialog(GameLanguage.GetWords(35), null, 53);
        }
    }

    //合成卷轴，第二项
    public void OnC2Click(int index)
    {
        // Works like OnC1Click, but for the second slot, whose entry is (compose_page - 1) * 3 +
        // 2.
        sc.index = index;
        sc.key = (compose_page - 1) * 3 + 2;
        bool b = collections_state.ContainsKey(sc.key + "_" + 1) && collections_state.ContainsKey(sc.key + "_" + 2)
            && collections_state.ContainsKey(sc.key + "_" + 3) && collections_state.ContainsKey(sc.key + "_" + 4);
        if (b)
        {
            b = collections_state[sc.key + "_" + 1] > 0 && collections_state[sc.key + "_" + 2] > 0
            && collections_state[sc.key + "_" + 3] > 0 && collections_state[sc.key + "_" + 4] > 0;
        }
        if (PlayerInfo.GetItemCount(10118) > 0 && !b)
        {
            UIManager.instance.ShowDialog(GameLanguage.GetWords(36), () =>
            {
                if (WelneLor.LoadConfigData._Config_ComposeManager.JudgeHasData(sc.key))
                {
                    for (int i = 1; i < 5; i++)
                    {
                        if (!collections_state.ContainsKey(sc.key + "_" + i) || collections_state[sc.key + "_" + i] < 1)
                        {
                            switch (i)
                            {
                                case 1:
                                    collection_dict[index + "-" + 2].part1.sprite =
                                        collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(sc.key).part_1];
                                    collection_dict[index + "-" + 2].part1.material = icon_shadow;
                                    break;
                                case 2:
                                    collection_dict[index + "-" + 2].part2.sprite =
                                        collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(sc.key).part_2];
                                    collection_dict[index + "-" + 2].part2.material = icon_shadow;
                                    break;
                                case 3:
                                    collection_dict[index + "-" + 2].part3.sprite =
                                        collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(sc.key).part_3];
                                    collection_dict[index + "-" + 2].part3.material = icon_shadow;
                                    break;
                                case 4:
                                    collection_dict[index + "-" + 2].part4.sprite =
                                        collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(sc.key).part_4];
                                    collection_dict[index + "-" + 2].part4.material = icon_shadow;
                                    break;
                            }
                            if (!collections_state.ContainsKey(sc.key + "_" + i))
                            {
                                collections_state.Add(sc.key + "_" + i, 1);
                            }
                            else
                            {
                                collections_state[sc.key + "_" + i] = 1;
                            }
                            PlayerInfo.SetCollectionData(collections_state);
                            PlayerInfo.SaveItem(10118, -1);
                            ShowScrollCount();
                            break;
                        }
                    }
                }
            }, null);
        }
        else if (!b)
        {
            UIManager.instance.ShowDialog(GameLanguage.GetWords(35), null, 53);
        }
    }

    /// <summary>
    /// Works like OnC1Click, but for the third slot, whose entry is (compose_page - 1) * 3 + 3.
    /// </summary>
    public void OnC3Click(int index)
    {
        sc.index = index;
        sc.key = (compose_page - 1) * 3 + 3;
        bool b = collections_state.ContainsKey(sc.key + "_" + 1) && collections_state.ContainsKey(sc.key + "_" + 2)
            && collections_state.ContainsKey(sc.key + "_" + 3) && collections_state.ContainsKey(sc.key + "_" + 4);
        if (b)
        {
            b = collections_state[sc.key + "_" + 1] > 0 && collections_state[sc.key + "_" + 2] > 0
            && collections_state[sc.key + "_" + 3] > 0 && collections_state[sc.key + "_" + 4] > 0;
        }
        if (PlayerInfo.GetItemCount(10118) > 0 && !b)
        {
            UIManager.instance.ShowDialog(GameLanguage.GetWords(36), () =>
            {
                if (WelneLor.LoadConfigData._Config_ComposeManager.JudgeHasData(sc.key))
                {
                    for (int i = 1; i < 5; i++)
                    {
                        if (!collections_state.ContainsKey(sc.key + "_" + i) || collections_state[sc.key + "_" + i] < 1)
                        {
                            switch (i)
                            {
                                case 1:
                                    collection_dict[index + "-" + 3].part1.sprite =
                                        collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(sc.key).part_1];
                                    collection_dict[index + "-" + 3].part1.material = icon_shadow;
                                    break;
                                case 2:
                                    collection_dict[index + "-" + 3].part2.sprite =
                                        collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(sc.key).part_2];
                                    collection_dict[index + "-" + 3].part2.material = icon_shadow;
                                    break;
                                case 3:
                                    collection_dict[index + "-" + 3].part3.sprite =
                                        collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(sc.key).part_3];
                                    collection_dict[index + "-" + 3].part3.material = icon_shadow;
                                    break;
                                case 4:
                                    collection_dict[index + "-" + 3].part4.sprite =
                                        collection_sprite_dict[WelneLor.LoadConfigData._Config_ComposeManager.GetData(sc.key).part_4];
                                    collection_dict[index + "-" + 3].part4.material = icon_shadow;
                                    break;
                            }
                            if (!collections_state.ContainsKey(sc.key + "_" + i))
                            {
                                collections_state.Add(sc.key + "_" + i, 1);
                            }
                            else
                            {
                                collections_state[sc.key + "_" + i] = 1;
                            }
                            PlayerInfo.SetCollectionData(collections_state);
                            PlayerInfo.SaveItem(10118, -1);
                            ShowScrollCount();
                            break;
                        }
                    }
                }
            }, null);
        }
        else if (!b)
        {
            UIManager.instance.ShowDialog(GameLanguage.GetWords(35), null, 53);
        }
    }

    /// <summary>
    /// 取消点选
    /// </summary>
    public void CancelSelect(bool isFinish = false)
    {
        // Returns without doing anything when no icon is selected, so repeated calls have no
        // further effect.
        if (isSelector)
        {
            isSelector = false;
            selector_shake = false;
            selector_timer = 0;
            // Kills the shake tweens on the icon so that the ImageShake loop cannot move it again
            // after it is reset.
            selected.DOKill();
            if (isFinish)
            {
                // With isFinish, the selector first flies back to the icon over 0.16 s and the
                // reset happens in OnComplete. Without it, the icon is reset and the selector
                // hidden immediately.
                selector.transform.DOMove(selected.position, 0.16f).OnComplete(() =>
                {
                    selected.localPosition = origin_pos;
                    selected = null;
                    selector.gameObject.SetActive(false);
                });
            }
            else
            {
                selected.localPosition = origin_pos;
                selected = null;
                selector.gameObject.SetActive(false);
            }
        }
    }

    //发放奖励
    public void GetAward(int key, Config_Compose cc)
    {
        // Adds the "_0" marker that JudgeAward checks. Dictionary.Add throws if the marker already
        // exists, so callers must check for it first, as JudgeAward does.
        collections_state.Add(key + "_0", 1);
        PlayerInfo.SetCollectionData(collections_state);
        // Shows the reward panel with the coin sprite and cc.award, then adds that many coins and
        // refreshes the coin display.
        UIManager.instance.ShowGetItemPanel(10101, coin, cc.award, false, false);
        PlayerInfo.ChangeCurrentCoin(cc.award);
        UIManager.instance.ShowCoin();
    }

    /// <summary>
    /// 显示奖励表现
    /// </summary>
    /// <param name="pos"></param>
    public void ShowEffect(Vector2 pos)
    {
        // Restarts the burst at pos from scale 0 and full alpha, then grows it to 3 over 0.3 s.
        // Alpha drops by 0.1 on every tween update, so the fade speed follows the frame rate.
        effect.transform.localScale = Vector2.zero;
        effect.color = new Color(1, 1, 1, 1);
        effect.transform.position = pos;
        effect.gameObject.SetActive(true);
        effect.transform.DOScale(new Vector2(3, 3), 0.3f).OnUpdate(() =>
        {
            effect.color -= new Color(0, 0, 0, 0.1f);
        }).OnComplete(() =>
        {
            effect.gameObject.SetActive(false);
            // Restores the selector scale that the drop handlers shrank to 0.5.
            selector.transform.localScale = new Vector2(1, 1);
        });
    }

    //判断是否领取了奖励
    public void JudgeAward(int key, Config_Compose cc)
    {
        // Saves first, so a placed part is stored even when no award follows.
        PlayerInfo.SetCollectionData(collections_state);
        // Pays only when all four parts are in state 2 and no "_0" marker exists. Parts revealed
        // by a scroll, in state 1, do not count.
        if (collections_state.ContainsKey(key + "_" + 1) && collections_state.ContainsKey(key + "_" + 2)
            && collections_state.ContainsKey(key + "_" + 3) && collections_state.ContainsKey(key + "_" + 4)
            && collections_state[key + "_" + 1] == 2 && collections_state[key + "_" + 2] == 2 && collections_state[key + "_" + 3] == 2
            && collections_state[key + "_" + 4] == 2 && !collections_state.ContainsKey(key + "_" + 0))
        {
            GetAward(key, cc);
        }
    }

    public void ShowScrollCount()
    {
        // The label reads "X n", where n is the player's count of item 10118.
        scroll_text.text = "X " + PlayerInfo.GetItemCount(10118);
    }

    public void ShowTeach()
    {
        // Opens the teach panel and scales its image from 0 to 1.2 over 0.3 s; isShow turns true
        // only once that tween finishes.
        teach_panel.SetActive(true);
        teach_image.localScale = Vector2.zero;
        teach_image.DOScale(new Vector2(1.2f, 1.2f), 0.3f).OnComplete(() =>
        {
            isShow = true;
        });
        // Also sets UIManager.instance.isClick, which Update requires before it records a press
        // position for swipes.
        UIManager.instance.isClick = true;
    }

    public void HideTeach()
    {
        // Ignores calls until the opening tween has finished, then scales the image back to 0 and
        // hides the panel when that completes.
        if (isShow)
        {
            isShow = false;
            teach_image.DOScale(Vector2.zero, 0.3f).OnComplete(() =>
            {
                teach_panel.SetActive(false);
            });
        }
    }
}
