/*
 * Runs the startup scene. It shows a splash, loads the game scene in the background behind a
 * progress bar, and meanwhile loads all configuration tables and builds lookup data for the
 * collection, language and shop panels. Init fills static collections on CollectionPanel,
 * GameLanguage and ShopPanel once, guarded by isConfigInit, then initialises PlayerInfo and sets
 * isInit. The LoadScene coroutine holds scene activation until isInit is true, then hides the
 * splash and destroys this object, which DontDestroyOnLoad keeps alive across the load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using WelneLor;
using Config;

public class GameGate : MonoBehaviour
{
    private AsyncOperation async;
    private Text progressText;
    private Scrollbar progressBar;
    public static bool isInit
    {
        get; private set;
    }
    public static bool isConfigInit = false;//ConfigInit
    private AndroidTools at;
    private void Awake()
    {
        Application.targetFrameRate = 60;
        at = new AndroidTools();
        at.ShowSplash("title_logo.png");
    }
    // Use this for initialization
    void Start()
    {
        progressBar = transform.Find("ProgressBar").GetComponent<Scrollbar>();
        progressText = transform.Find("ProgressBar/ProgressText").GetComponent<Text>();
        DontDestroyOnLoad(gameObject);

        // The coroutine runs up to its first yield and then Init runs synchronously within this
        // same Start, so isInit is already true when the coroutine reaches its wait, unless Init
        // throws.
        StartCoroutine("LoadScene");

        Init();
    }
    /// <summary>
    /// 需要热更新的游戏数据 Init
    /// </summary>
    public static void Init()
	{
        // The AudioManager prefab is instantiated on every call, even when config loading is
        // skipped.
        Instantiate(Resources.Load("Prefabs/AudioManager"));
        //加载config
        if (!isConfigInit)
        {
            LoadConfigData.Init();

            // Each item's type picks its collection group: 0 is room, 1 is outside, and any other
            // value is office. The group's static counter is bumped before use, so keys start at
            // 1; for example, the second type-0 item is stored as room2.
            for (int i = 0; i < LoadConfigData._Config_ItemManager.GetList().Count; i++)
            {
                Config_Item v = LoadConfigData._Config_ItemManager.GetList()[i];
                if (v.type == 0)
                {
                    SpriteData sd = new SpriteData();
                    sd.id = v.id;
                    sd.sprite = Resources.Load("UI/Collections/items/"+v.model, typeof(Sprite)) as Sprite;
                    CollectionPanel.room++;
                    CollectionPanel.sprite_dict.Add("room"+CollectionPanel.room,sd);
                }
                else if (v.type == 1)
                {
                    SpriteData sd = new SpriteData();
                    sd.id = v.id;
                    sd.sprite = Resources.Load("UI/Collections/items/"+v.model, typeof(Sprite)) as Sprite;
                    CollectionPanel.outside++;
                    CollectionPanel.sprite_dict.Add("outside"+CollectionPanel.outside,sd);

                }
                else
                {
                    SpriteData sd = new SpriteData();
                    sd.id = v.id;
                    sd.sprite = Resources.Load("UI/Collections/items/"+v.model, typeof(Sprite)) as Sprite;
                    CollectionPanel.office++;
                    CollectionPanel.sprite_dict.Add("office"+CollectionPanel.office,sd);
                }
                
            }
            for (int i = 0; i < LoadConfigData._Config_ComposeManager.GetList().Count; i++)
            {
                string part1 = LoadConfigData._Config_ComposeManager.GetList()[i].part_1;
                string part2 = LoadConfigData._Config_ComposeManager.GetList()[i].part_2;
                string part3 = LoadConfigData._Config_ComposeManager.GetList()[i].part_3;
                string part4 = LoadConfigData._Config_ComposeManager.GetList()[i].part_4;

                // Fragment sprites can be shared between compositions, so each name is loaded only
                // the first time it appears.
                if (!CollectionPanel.collection_sprite_dict.ContainsKey(part1))
                {
                    var item = Resources.Load("UI/Collections/items/" + part1, typeof(Sprite)) as Sprite;
                    CollectionPanel.collection_sprite_dict.Add(part1, item);
                }
                  
                if (!CollectionPanel.collection_sprite_dict.ContainsKey(part2))
                {
                    var item = Resources.Load("UI/Collections/items/" + part2, typeof(Sprite)) as Sprite;
                    CollectionPanel.collection_sprite_dict.Add(part2, item);
                }
                if (!CollectionPanel.collection_sprite_dict.ContainsKey(part3))
                {
                    var item = Resources.Load("UI/Collections/items/" + part3, typeof(Sprite)) as Sprite;
                    CollectionPanel.collection_sprite_dict.Add(part3, item);
                }
                
                if (!CollectionPanel.collection_sprite_dict.ContainsKey(part4))
                {
                    var item = Resources.Load("UI/Collections/items/" + part4, typeof(Sprite)) as Sprite;
                    CollectionPanel.collection_sprite_dict.Add(part4, item);
                }
            }
            //游戏配置文字

            if (PlayerInfo.language == Language.en)
            {
                for (int i = 0; i < LoadConfigData._Config_WordsManager.GetList().Count; i++)
                {
                    GameLanguage.words.Add((i + 1),LoadConfigData._Config_WordsManager.GetList()[i].en);
                }
            }
            else if(PlayerInfo.language == Language.cn)
            {
                for (int i = 0; i < LoadConfigData._Config_WordsManager.GetList().Count; i++)
                {
                    GameLanguage.words.Add((i + 1),LoadConfigData._Config_WordsManager.GetList()[i].ch);
                }
            }


			//商店信息，每4个一组
			int count = LoadConfigData._Config_ShopManager.GetList().Count;
			// Splits the shop rows into pages of up to four in list order. For example, 10 rows
			// give pages of 4, 4 and 2, with each early break adding the partial last page; zero
			// rows give no pages.
			int i1 = 0;
			while(i1 < count)
			{
				ShopData data;
				//第一个
				data = new ShopData();
				data.sd_list = new List<Config_Shop>();
				data.sd_list.Add(LoadConfigData._Config_ShopManager.GetList()[i1]);
				i1 += 1;
				if(i1 >= count)
				{
					ShopPanel.shop_data_list.Add(data);
					break;
				}
				//第2个
				data.sd_list.Add(LoadConfigData._Config_ShopManager.GetList()[i1]);
				i1 += 1;
				if(i1 >= count)
				{
					ShopPanel.shop_data_list.Add(data);
					break;
				}
				//第3个
				data.sd_list.Add(LoadConfigData._Config_ShopManager.GetList()[i1]);
				i1 += 1;
				if(i1 >= count)
				{
					ShopPanel.shop_data_list.Add(data);
					break;
				}

				//第4个
				data.sd_list.Add(LoadConfigData._Config_ShopManager.GetList()[i1]);
				i1 += 1;
				ShopPanel.shop_data_list.Add(data);
			}


            //图标
            for (int i = 0; i < count; i++)
            {
                Config_Shop v = LoadConfigData._Config_ShopManager.GetList()[i];
                if (!ShopPanel.icon_dict.ContainsKey(v.icon))
                {
                    var item = Resources.Load("UI/Shop/" + v.icon, typeof(Sprite)) as Sprite;
                    ShopPanel.icon_dict.Add(v.icon, item);
                }
                if (!ShopPanel.icon_dict.ContainsKey(v.cost_icon))
                {
                    var item = Resources.Load("UI/Shop/" + v.cost_icon, typeof(Sprite)) as Sprite;
                    ShopPanel.icon_dict.Add(v.cost_icon, item);
                }
            }

            // This is set only after all static tables are filled, so a later Init call skips
            // straight to PlayerInfo setup.
            isConfigInit = true;
        }

        PlayerInfo.InitPlayerInfo();
              
        isInit = true;
	}
    /// <summary>
    /// 加载Scene
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadScene()
    {
        #region 进度条加载场景
        // Progress runs in two phases: while Unity's real progress is under 0.8 it is shown
        // directly, then a simulated value climbs from 81 to 100, one step per frame plus 0.01 s.
        int count = 0;
        int virtualProgress = 80;
        int realProgress = 0;
        async = SceneManager.LoadSceneAsync((int)SceneID.GAMESCENE);
        async.allowSceneActivation = false;
        //真实值
        while (async.progress < 0.8f)
        {
            realProgress = (int)(async.progress * 100);
            count = SetLoadingPercentage(realProgress, count);
            yield return new WaitForEndOfFrame();
        }
        //虚值
        while (virtualProgress < 100)
        {
            virtualProgress++;
            count = SetLoadingPercentage(virtualProgress, count);
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(0.01f);
        }
        #endregion
        
        yield return new WaitForSeconds(0.08f);
        // Activation waits for Init; once isInit is true the splash is hidden and the scene is
        // allowed to activate.
        while (!isInit)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(0.02f);
        }
        at.HideSplash();
        async.allowSceneActivation = true;

        Destroy(gameObject);
    }

    /// <summary>
    /// 设置加载百分比及文字显示
    /// </summary>
    private int SetLoadingPercentage(int progress, int count)
    {
        // Count works as a call counter for the dots. Calls 0–15 show one dot, 16–31 show two, and
        // 32–47 show three; at 47 the count resets to 0, giving a 48-call cycle.
        if (progress <= 100)
        {
            if (count < 16)
            {
                progressText.text = "Loading.";
                count += 1;
            }
            else if (count < 32)
            {
                progressText.text = "Loading..";
                count += 1;
            }
            else if (count < 47)
            {
                progressText.text = "Loading...";
                count += 1;
            }
            else
            {
                progressText.text = "Loading...";
                count = 0;
            }
            // Bar size is the progress scaled to the range 0 to 1, so 85 becomes 0.85.
            progressBar.size = progress / 100f;
        }
        return count;
    }
}
