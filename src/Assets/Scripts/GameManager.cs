/*
 * Runs one level item. Start locates three trays plus a fourth part anchor. GetPartsObject then
 * builds cube grids for up to three parts from the level and item config, and CreateBarrier places
 * barriers, coins and dollar pickups. StartGame raises and turns the current part's tray; each
 * ChangeCube hit paints cubes from temp_list, and when the list runs out PassPart advances part,
 * swaps temp_list and moves the player. In part 4, the 15th coin ends the round and PassPart
 * schedules GameSuccess, which saves progress and chains ShowFinishObject, CallEndPanel,
 * ShowEndPanel and EndPanelAnimation through tween callbacks and Invoke.
 */
using WelneLor;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UniRx;
using Facebook.Unity;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    //硬币数量
    public int coin_count = 0;
    //零件下标
    private int index = 0;

    /// <summary>
    /// Number of part entries in the current item's config, set in GetPartsObject.
    /// </summary>
    private int part_count;

    /// <summary>
    /// Number of items in the current level; GameSuccess compares the advanced item index with it
    /// to decide when to move to the next level.
    /// </summary>
    private int item_count;

    /// <summary>
    /// Trays of grounds 1-3; Start derives parts_1..parts_3 from them, so each Tray child must
    /// exist.
    /// </summary>
    private Transform tray_1;
    private Transform tray_2;
    private Transform tray_3;

    /// <summary>
    /// parts_1..parts_3 receive the spawned cubes and are animated in StartGame and GameSuccess;
    /// parts_4 only serves as the player's target in part 4.
    /// </summary>
    private Transform parts_1;
    private Transform parts_2;
    private Transform parts_3;
    private Transform parts_4;

    //当前关卡
    private int current_item = 0;

    //当前玩法
    private int current_item_index = 0;

    //当前玩法获得的硬币数量
    private int current_coin_count = 0;

    /// <summary>
    /// Only gaming lets ChangeCube act; GameFail sets pause, PassPart sets part_finished and
    /// GameSuccess sets finished.
    /// </summary>
    private GameState game_state = GameState.not_start;

    /// <summary>
    /// Current stage: 1-3 are cube parts and 4 is the coin stage; in this class only PassPart
    /// advances it.
    /// </summary>
    public int part = 1;

    public AndroidTools android_tools;

    private string model_name;

    /// <summary>
    /// Cubes of parts 1-3 in spawn order; ChangeCube paints them one after another through
    /// temp_list and index.
    /// </summary>
    private List<GameObject> Objs1List = new List<GameObject>();
    private List<GameObject> Objs2List = new List<GameObject>();
    private List<GameObject> Objs3List = new List<GameObject>();

    /// <summary>
    /// X positions of the PlayerPos markers on grounds 2, 3 and 4 in that order; PassPart indexes
    /// it with part - 2, so part 2 uses element 0.
    /// </summary>
    List<float> player_pos = new List<float>();

    public Transform bullets;

    /// <summary>
    /// Loaded in Start and assigned to each cube as it is hit.
    /// </summary>
    Material full_material;

    /// <summary>
    /// Makes StartGame send level-start analytics only once, until something sets it back to true.
    /// </summary>
    public bool isStart = true;
    #region 单例模式
    /// <summary>
    /// Assigned only in Start, so it is null for any code that reads it before this object's Start
    /// runs.
    /// </summary>
    public static GameManager instance { get; private set; }
    #endregion
    #region 生命周期
    void Awake()
    {
        android_tools = new AndroidTools();
        // GameGate is initialized only if its isInit flag is still false.
        if (!GameGate.isInit) GameGate.Init();
    }
    // Use this for initialization
    void Start()
    {
        // dollar is this round's dollar gain; it is reset before CreateBarrier decides whether
        // dollar pickups are placed.
        dollar = 0;
        tray_1 = transform.Find("GameSceneObj/ground1/Tray");
        tray_2 = transform.Find("GameSceneObj/ground2/Tray");
        tray_3 = transform.Find("GameSceneObj/ground3/Tray");

        parts_1 = tray_1.Find("Parts");
        parts_2 = tray_2.Find("Parts");
        parts_3 = tray_3.Find("Parts");
        parts_4 = transform.Find("GameSceneObj/ground4/Tray/Parts");

        instance = this;

        // Must follow the Find calls above, because it parents cubes to parts_1..parts_3 and moves
        // those trays.
        GetPartsObject();

        full_material = Resources.Load("Materials/full_material") as Material;

        player_pos.Add(transform.Find("GameSceneObj/ground2/PlayerPos").position.x);
        player_pos.Add(transform.Find("GameSceneObj/ground3/PlayerPos").position.x);
        player_pos.Add(transform.Find("GameSceneObj/ground4/PlayerPos").position.x);

        bullets = transform.Find("bullets");
        game_state = GameState.ready;
    }
    #endregion
    #region 游戏方法
    public GameState GetGameState()
    {
        return game_state;
    }

    public void SetGameState(GameState state)
    {
        game_state = state;
    }

    //开始游戏
    public void StartGame()
    {
        if(isStart)
        {
            isStart = false;
            // The item is reported one-based, matching the level label built in GetPartsObject.
            SDKManager.instance.LevelStartAnalytics(PlayerInfo.current_level, PlayerInfo.current_item + 1);
        }
        

        // Bullets are reactivated here because PassPart and GameFail hide them.
        bullets.gameObject.SetActive(true);

        // Parts 1-3 drop the tray to y = 0 in 0.2s, turn it to 210 degrees in 0.6s, then add
        // PartsRoate; play starts only when the turn completes, so ChangeCube ignores hits during
        // those 0.8s.
        switch (part)
        {
            case 1:
                PlayerManager.instance.SetTargetPos(parts_1);
                parts_1.DOMoveY(0f, 0.2f).OnComplete(() =>
                  {
                      parts_1.DORotate(new Vector3(0f, 210f, 0f), 0.6f).OnComplete(() =>
                      {
                          // Unlike parts 2 and 3, this sets gaming even if GameFail paused the
                          // game during the animation.
                          game_state = GameState.gaming;
                          parts_1.gameObject.AddComponent<PartsRoate>();
                           
                      });
                  });
                
                break;
            case 2:
                PlayerManager.instance.SetTargetPos(parts_2);
                parts_2.DOMoveY(0f, 0.2f).OnComplete(() =>
                { 
                    parts_2.DORotate(new Vector3(0f, 210f, 0f), 0.6f).OnComplete(() =>
                    {
                        // A pause set by GameFail during the 0.8s animation is kept.
                        if (game_state != GameState.pause)
                            game_state = GameState.gaming;
                        parts_2.gameObject.AddComponent<PartsRoate>();
                    });
                });
                break;
            case 3: 
                PlayerManager.instance.SetTargetPos(parts_3);
                parts_3.DOMoveY(0f, 0.2f).OnComplete(() =>
                { 
                    parts_3.DORotate(new Vector3(0f, 210f, 0f), 0.6f).OnComplete(() =>
                    {
                        if (game_state != GameState.pause)
                            game_state = GameState.gaming;
                        parts_3.gameObject.AddComponent<PartsRoate>();
                    });

                });
                break;
            // Part 4 has no cube tray: the player only gets parts_4 as target, and game_state is
            // not changed here.
            case 4:
                PlayerManager.instance.SetTargetPos(parts_4);
                break;
            default:
                Debug.LogError("开始游戏时，发生错误！");
                break;
        }
    }
    public void PassPart()
    {
        // Runs before part is incremented, so GetDollarOnPassPart tests the part just cleared; no
        // dollar is collected at part 4.
        if (part < 4 && dollar_part > 0)
        {
            GetDollarOnPassPart();
        }
          
        PlayerManager.instance.LaserOver();
        bullets.gameObject.SetActive(false);
        foreach(Transform tran in bullets)
        {
            PlayerManager.instance.OnBulletDestroy(tran.gameObject,false);
        }
        // part_finished makes ChangeCube return until StartGame's tray animation sets gaming
        // again.
        game_state = GameState.part_finished;
        // Parts 1 and 2 advance to the next cube part, point temp_list at its cubes, reset index
        // and move the player; e.g. finishing part 1 gives part 2, Objs2List and player_pos[0].
        if (part < 3)
        {
            part++;
            if (part == 2)
            {
                MediaManager.instance.ShowParticle("effect/part_finish_effect", parts_1.position + new Vector3(0, 3, 0));
               
                temp_list = Objs2List;
            }
            else if (part == 3)
            { 
                MediaManager.instance.ShowParticle("effect/part_finish_effect", parts_2.position + new Vector3(0, 3, 0));
                
                temp_list = Objs3List;
            }

            index = 0;
            PlayerManager.instance.MovePlayer(player_pos[part - 2]);
        }
        else if(part == 3)
        {
            part++;
            PlayerManager.instance.MovePlayer(player_pos[part - 2]);
        }
        else
        {
            // Reached at part 4, which CoinCount triggers after 15 coins; GameSuccess runs after a
            // 1.2s Invoke delay.
            MediaManager.instance.ShowParticle("effect/part_finish_effect", parts_3.position + new Vector3(0, 3, 0));
          
            game_state = GameState.finished;
            PlayerManager.instance.LaserOver();
            
            Invoke("GameSuccess", 1.2f);
        }
    }

    //获取零件对象
    public void GetPartsObject()
    {
        // The level's items field is a comma list of item ids, indexed by PlayerInfo.current_item.
        Config_Level level_data = LoadConfigData._Config_LevelManager.GetData(PlayerInfo.current_level);
        Transform tray = parts_1;

        string[] item = level_data.items.Split(',');
        // E.g. items "5,7,9" with current_item 1 selects item 7, and item_count becomes 3.
        current_item = int.Parse(item[PlayerInfo.current_item]);
        current_item_index = PlayerInfo.current_item;

        // Display label: level 101003 with item index 1 gives "3-2".
        temp_level = PlayerInfo.current_level - 101000 + "-" + (current_item_index + 1);
    
        Config_Item item_data = LoadConfigData._Config_ItemManager.GetData(current_item);
        current_coin_count = item_data.coin_award;
        // Each part entry has the form id:layers; the id plus 103000 names a resource under
        // parts/, and layers is how many copies of the grid are stacked in z.
        string[] parts = item_data.parts.Split(',');

        //获取玩法总数
        item_count = item.Length;

        //把模型名称取出来
        model_name = LoadConfigData._Config_ItemManager.GetData(int.Parse(item[PlayerInfo.current_item])).model;
        //获取这个玩法中的，零件总数
        part_count = parts.Length;
        
        for (int item_index = 0; item_index < part_count; item_index++)
        {
            // Entries 0, 1 and 2 go to parts_1, parts_2 and parts_3; an entry past the third keeps
            // parts_3 as tray, and its cubes join no list.
            if (item_index == 1)
                tray = parts_2;
            else if (item_index == 2)
                tray = parts_3;

            //激活托盘
            tray.gameObject.SetActive(true);
           
            //零件数据
            string[] datas = parts[item_index].Split(':');
            string file_name = (103000 + int.Parse(datas[0])).ToString();
            int part_type = int.Parse(datas[1]);
            TextAsset text = Resources.Load("parts/" + file_name) as TextAsset;
            //解密
            string load_str = DataEncryption.Decipher(text.text);
            // The deciphered text holds the grid size before ':' and a ';'-separated list of x,y
            // cells after it.
            string[] load_temp = load_str.Split(':');
            string[] cube_data = load_temp[1].Split(';');
            string[] plane_data = load_temp[0].Split(',');
            // Centers the grid in x: width 4 gives plane_x 1.5, so cells 0..3 land at -1.5..1.5.
            float plane_x = float.Parse(plane_data[0])  * 0.5f - 0.5f;
            float plane_y = float.Parse(plane_data[1]) +0.5f;
            // Centers layers in z: 3 layers give last_z 1, so z runs -1, 0, 1.
            float last_z = part_type * 0.5f - 0.5f;
            for (int i = 0; i < part_type; i++)
            {
#region 生成1层小格子
                // The last split element is skipped, so the cell list is expected to end with ';'.
                for (int cube_index = 0; cube_index < cube_data.Length - 1; cube_index++)
                {
                    string[] cube_indexs = cube_data[cube_index].Split(',');
                    GameObject cube = Instantiate(Resources.Load("Objs/NullCube")) as GameObject;

                    cube.transform.SetParent(tray);
                    //坐标偏移
                    float x = float.Parse(cube_indexs[0]) - plane_x;
                    float y = float.Parse(cube_indexs[1]) + 0.77f;
                    float z = i - last_z;
                    cube.transform.localPosition = new Vector3(x, y, z);
                    switch (item_index)
                    {
                        case 0:
                            Objs1List.Add(cube);
                            break;
                        case 1:
                            Objs2List.Add(cube);
                            break;
                        case 2:
                            Objs3List.Add(cube);
                            break;
                    }

                }
#endregion
                // Puts the tray at y = -plane_y so that StartGame's move to y = 0 raises it by the
                // grid height plus 0.5; each layer sets the same value again.
                tray.DOMoveY(-plane_y, 0);
            }
        }

        // Play starts on part 1's cubes; cube_count covers all three parts, so the progress bar
        // spans the whole item.
        temp_list = Objs1List;
        cube_count = Objs1List.Count + Objs2List.Count + Objs3List.Count;
        CreateBarrier(item_data);
    }

  

    //零件发生改变
    public void ChangeCube()
    {
        // Only acts while gaming, so hits during tray animations, part transitions, pause or
        // finish are dropped.
        if (game_state != GameState.gaming)
            return;
        {
            #region 一个零件一个零件地消除
            if (part < 4)
            {
                // Progress adds the attack value rather than the cubes actually painted; float
                // division keeps it fractional, e.g. 12 of 40 gives 0.3.
                current_cube_count += PlayerInfo.attack_value;
                UIManager.instance.ShowLevelProcess(current_cube_count / cube_count);
                // Paints up to attack_value cubes: with attack 3, index 8 and 10 cubes, cubes 8
                // and 9 are painted, index reaches 10 and PassPart runs.
                for (int i = 0; i < PlayerInfo.attack_value; i++)
                {   //第一个零件面
                    if (index < temp_list.Count)
                    {
                        temp_list[index].GetComponent<MeshRenderer>().material = full_material;
                        temp_list[index].GetComponent<MeshRenderer>().material.DOColor(new Color(1, 1, 1, 1), 1);
                        MediaManager.instance.ShowShootParticle(temp_list[index].transform.position);
                        index++;
                    }
                } if (index >= temp_list.Count)
                {
                    PassPart();
                }

            }
            #endregion
        }
    }



    //游戏成功
    public void GameSuccess()
    {
        // Saves the level just finished under KEY_LEVEL before the counters below advance, and
        // adds this round's coins to the player's total.
        UIManager.instance.isClick = false;
        SDKManager.instance.LevelSuccessAnalytics(PlayerInfo.current_level, PlayerInfo.current_item + 1);
        PlayerInfo.SaveData(PlayerInfo.KEY_LEVEL, PlayerInfo.current_level + string.Empty);
       
        PlayerInfo.ChangeCurrentCoin(coin_count);
        game_state = GameState.finished;

        //boss镜头
        Camera.main.transform.DOLocalMoveX(parts_3.position.x * 0.5f, 0.6f);
        Camera.main.transform.DOLocalMoveY(50, 0.6f);
        Camera.main.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.6f).OnComplete(() =>
        {
            Transform effect = MediaManager.instance.ShowParticle("effect/obj_trail_effect", parts_1.position);
            // Each tray is reparented into a trail effect and shrunk, so it travels with the
            // effect to (0, 0.5, 9) before the camera and is destroyed along with it.
            parts_1.SetParent(effect);
            parts_1.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            effect.SetParent(Camera.main.transform);
            effect.DOLocalMove(new Vector3(0, 0.5f, 9), 0.6f).OnComplete(() =>
            {
                effect.DOKill();
                Destroy(effect.gameObject);
                // Destroy is deferred to the end of the frame, so parts_1 and effect still give
                // valid positions right after the call.
                effect = MediaManager.instance.ShowParticle("effect/obj_finish_effect_1", parts_1.position);
                effect.SetParent(Camera.main.transform);
                effect.localPosition = new Vector3(0, 0, 9);
                effect.DOScaleX(1, 0.8f).OnComplete(() =>
                {
                    // Only the parts_1 chain goes on to the finished model; the parts_2 and
                    // parts_3 effects just end.
                    ShowFinishObject();
                    effect.DOKill();
                    Destroy(effect.gameObject);
                    effect = MediaManager.instance.ShowParticle("effect/obj_finish_effect_2", effect.position);
                    effect.SetParent(Camera.main.transform);
                    effect.localPosition = new Vector3(0, 0, 9);
                });
            });
            Transform effect2 = MediaManager.instance.ShowParticle("effect/obj_trail_effect", parts_2.position);
            parts_2.SetParent(effect2);
            parts_2.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            effect2.SetParent(Camera.main.transform);
            effect2.DOLocalMove(new Vector3(0, 0.5f, 9), 0.6f).OnComplete(() =>
            {
                effect2.DOKill();
                Destroy(effect2.gameObject);
            });
            Transform effect3 = MediaManager.instance.ShowParticle("effect/obj_trail_effect", parts_3.position);
            parts_3.SetParent(effect3);
            parts_3.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            effect3.SetParent(Camera.main.transform);
            effect3.DOLocalMove(new Vector3(0, 0.5f, 9), 0.6f).OnComplete(() =>
            {
                effect3.DOKill();
                Destroy(effect3.gameObject);
            });
        });

        // With 3 items, index 2 becomes 3 here, which wraps to item 0 of the next level below.
        PlayerInfo.current_item += 1;

        // Captured before the level advances; ShowFinishObject passes it to ShowFinishAnim.
        this_level = PlayerInfo.current_level;

        //当玩法数超过了玩法总数，则把玩法置0，关卡加1

        if (item_count <= PlayerInfo.current_item)
        {
            PlayerInfo.current_item = 0;

            PlayerInfo.current_level += 1;
            // Levels are numbered from 101001: with 10 configured levels, 101011 - 101000 = 11
            // exceeds 10 and wraps to 101001.
            if (PlayerInfo.current_level - 101000 > LoadConfigData._Config_LevelManager.GetList().Count)
            {  //当通关后，循环关卡

                PlayerInfo.current_level = 101001;

            }
        }

        // Persists the advanced level and item.
        PlayerInfo.SaveLevelData();
    }

    public void ShowFinishObject()
    {
        // Spawns the item model under the camera at depth 10, grows it from 0.1 to 1.4 in 0.4s,
        // plays the finish sound, spins it -720 degrees in 0.8s, then shows the finish animation
        // with CallEndPanel as callback.
        GameObject go = Instantiate(Resources.Load("item/" + model_name + "/prefab"), Camera.main.transform) as GameObject;
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 10);
        go.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        go.transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.4f).OnComplete(() =>
        {
            MediaManager.instance.PlayAudio("finish");
            go.transform.DORotate(new Vector3(0f, -720f, 0f), 0.8f).OnComplete(()=> {
                UIManager.instance.ShowFinishAnim(this_level, CallEndPanel); 
            });
        });
    }
    int this_level = 0;
    //显示完成界面
    public void CallEndPanel()
    {
        // ShowEndPanel follows 0.8s later and starts the coin animation after another 0.6s.
        Invoke("ShowEndPanel", 0.8f);
    }
    public void ShowEndPanel()
    {
        UIManager.instance.ShowEndPanel(current_item_index, temp_level);
        Invoke("EndPanelAnimation", 0.6f);
    }
    string temp_level;
    List<GameObject> temp_list;
    public int temp_coin = 0;

    public void EndPanelAnimation()
    {
        // Each call raises temp_coin by one while it is below coin_count and updates the panel
        // 0.03s later; temp_coin is not reset in this class.
        if (coin_count > temp_coin)
        {
            temp_coin++;
            Invoke("CallUIManager", 0.03f);
        }
    }
    void CallUIManager()
    {
        UIManager.instance.ShowEndPanelAnimation(temp_coin);
    }
    //游戏失败
    public void GameFail()
    {
        // pause keeps ChangeCube idle and stops StartGame on parts 2 and 3 from switching to
        // gaming; bullets are hidden and each child is handed to OnBulletDestroy.
        game_state = GameState.pause;
        PlayerManager.instance.LaserOver(); 
        bullets.gameObject.SetActive(false);
        foreach (Transform tran in bullets)
        {
            PlayerManager.instance.OnBulletDestroy(tran.gameObject, false);
        }
    }
    //游戏复活
    public void Revive()
    {   
        // Resumes play directly in gaming; part, index and the trays are left as they were.
        PlayerManager.instance.gameObject.SetActive(true);

        bullets.gameObject.SetActive(true);
        game_state = GameState.gaming;
    }

    #endregion
    #region 根据玩法创建障碍物
    private void CreateBarrier(Config_Item item)
    {
        // Without isShootTeach no barriers, coins or dollars are placed, and dollar_part stays 0.
        if (!PlayerInfo.isShootTeach) return;

        // Anchor lists per ground: children c1..c4 of each barrier, used later as coin and dollar
        // spots.
        List<Transform> trans1 = new List<Transform>();
        List<Transform> trans2 = new List<Transform>();
        List<Transform> trans3 = new List<Transform>();

        // One comma entry per ground 1-3; "1" selects a single barrier, anything else two barriers
        // moving opposite ways.
        string[] barrier_count = item.barrier_count.Split(',');

        Transform ground = transform.Find("GameSceneObj/ground1");
        for (int i = 0; i < barrier_count.Length; i++)
        {
            if (i == 1)
            {
                ground = transform.Find("GameSceneObj/ground2");
            }
            if (i == 2)
            {
                ground = transform.Find("GameSceneObj/ground3");
            }
            if (barrier_count[i].Equals("1"))
            {
                ground.Find("Workbench_1").gameObject.SetActive(true);
                ground.Find("Workbench_2").gameObject.SetActive(false);

                // Random.Range with ints excludes the upper bound: prefabs 104101-104111 beyond
                // level 101005, otherwise 104101-104106.
                int temp = PlayerInfo.max_level > 101005 ? Random.Range(1, 12) : Random.Range(1, 7);
                GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/barriers/" + (104100 + temp)) as GameObject, ground.Find("Barrier"));
                go.GetComponent<Barrier>().SetSpeed(item.barrier_speed);
                for (int j = 1; j < 5; j++)
                {
                    Transform t = go.transform.Find("c" + j);
                    if (t != null)
                    {
                        switch (i)
                        {
                            case 0:
                                trans1.Add(t);
                                break;
                            case 1:
                                trans2.Add(t);
                                break;
                            case 2:
                                trans3.Add(t);
                                break;
                        }
                    }
                }
            }
            else
            {
                ground.Find("Workbench_1").gameObject.SetActive(false);
                ground.Find("Workbench_2").gameObject.SetActive(true);

                int temp = Random.Range(1, 7);
                GameObject go = Instantiate(Resources.Load("Prefabs/barriers/" + (104100 + temp)) as GameObject, ground.Find("Barrier"));
                go.GetComponent<Barrier>().SetSpeed(item.barrier_speed);
                for (int j = 1; j < 5; j++)
                {
                    Transform t = go.transform.Find("c" + j);
                    if (t != null)
                    {
                        switch (i)
                        {
                            case 0:
                                trans1.Add(t);
                                break;
                            case 1:
                                trans2.Add(t);
                                break;
                            case 2:
                                trans3.Add(t);
                                break;
                        }
                    }
                }
                temp = Random.Range(1, 7);
                GameObject go2 = Instantiate(Resources.Load("Prefabs/barriers/" + (104200 + temp)) as GameObject, ground.Find("Barrier"));
                // The second barrier moves the other way at one of the three speeds other than the
                // item's, e.g. speed 1.2 gives -1, -1.4 or -1.6; any other speed draws from 1, 1.2
                // and 1.4.
                if (item.barrier_speed == 1f)
                {
                    float[] sp = new float[] { 1.2f, 1.4f, 1.6f };
                    go2.GetComponent<Barrier>().SetSpeed(-sp[Random.Range(0, 3)]);
                }
                else if (item.barrier_speed == 1.2f)
                {
                    float[] sp = new float[] { 1f, 1.4f, 1.6f };
                    go2.GetComponent<Barrier>().SetSpeed(-sp[Random.Range(0, 3)]);
                }
                else if (item.barrier_speed == 1.4f)
                {
                    float[] sp = new float[] { 1f, 1.2f, 1.6f };
                    go2.GetComponent<Barrier>().SetSpeed(-sp[Random.Range(0, 3)]);
                }
                else
                {
                    float[] sp = new float[] { 1f, 1.2f, 1.4f };
                    go2.GetComponent<Barrier>().SetSpeed(-sp[Random.Range(0, 3)]);
                }
                for (int j = 1; j < 5; j++)
                {
                    Transform t = go2.transform.Find("c" + j);
                    if (t != null)
                    {
                        switch (i)
                        {
                            case 0:
                                trans1.Add(t);
                                break;
                            case 1:
                                trans2.Add(t);
                                break;
                            case 2:
                                trans3.Add(t);
                                break;
                        }
                    }
                }
            }
        }

        //---------------------生成硬币-----------

        int all_coin = item.coin_random / 3;
        // Coins split evenly, with the remainder on ground 3: coin_random 7 gives 2, 2 and 3.
        int last_coin = item.coin_random % 3;

        // Each used anchor is removed so no anchor gets two coins; each list needs at least as
        // many anchors as coins.
        for (int i = 0; i < all_coin; i++)
        {
            int random = Random.Range(0, trans1.Count);
            Object.Instantiate(Resources.Load("item/coin/coin"), trans1[random]);
            trans1.RemoveAt(random);
        }
        for (int i = 0; i < all_coin; i++)
        {
            int random = Random.Range(0, trans2.Count);
            Object.Instantiate(Resources.Load("item/coin/coin"), trans2[random]);
            trans2.RemoveAt(random);
        }
        for (int i = 0; i < all_coin + last_coin; i++)
        {
            int random = Random.Range(0, trans3.Count);
            Object.Instantiate(Resources.Load("item/coin/coin"), trans3[random]);
            trans3.RemoveAt(random);
        }

        // A dollar goes on one remaining anchor per ground when the saved total is below 8.6,
        // isDollar is set and GetMaxThanCurrent is false; dollar_part = 1 lets PassPart collect
        // from part 1.
        if (PlayerInfo.dollar < 8.6f && PlayerInfo.isDollar && ! PlayerInfo.GetMaxThanCurrent())
        {
            int random = Random.Range(0, trans1.Count);
            dollar_trans_1 = (Object.Instantiate(Resources.Load("Prefabs/dollar"), trans1[random]) as GameObject).transform;
            random = Random.Range(0, trans2.Count);
            dollar_trans_2 = (Object.Instantiate(Resources.Load("Prefabs/dollar"), trans2[random]) as GameObject).transform;
            random = Random.Range(0, trans3.Count);
            dollar_trans_3 = (Object.Instantiate(Resources.Load("Prefabs/dollar"), trans3[random]) as GameObject).transform;
            dollar_part = 1; 
        } 
    }
    #endregion
    #region 界面逻辑
    //金币计数
    public void CoinCount()
    {
        // Each coin adds the item's coin_award: award 5 and 4 coins give coin_count 20.
        coin_count += current_coin_count;
        UIManager.instance.ShowGameCoin(coin_count);


        // In the coin stage, the 15th coin ends the round through PassPart.
        if (part == 4)
        {
            award_coin_count++;
            if (award_coin_count >= 15)
            {
                PassPart();
            }
        }
    }

    public Transform dollar_trans_1;
    public Transform dollar_trans_2;
    public Transform dollar_trans_3;
    /// <summary>
    /// This round's dollar gain, shown in the game dollar text after each collection.
    /// </summary>
    public float dollar = 0;
    /// <summary>
    /// Float, so ChangeCube's division by cube_count yields a fraction.
    /// </summary>
    public float current_cube_count = 0;

    /// <summary>
    /// 0 when no dollar pickups were placed; otherwise the part whose dollar PassPart collects
    /// next, advanced by GetDollar.
    /// </summary>
    public int dollar_part = 0;
    public int cube_count
    {
        get; private set;
    }
    #endregion
    public Vector3 PointVec2ToVec3(Vector2 vec2, float z)
    {
        // Pixels become viewport fractions first: (540, 960) on a 1080x1920 screen becomes (0.5,
        // 0.5) at distance z.
        Vector3 temp = new Vector3(vec2.x / Screen.width, vec2.y / Screen.height, z);
        return Camera.main.ViewportToWorldPoint(temp);
    }
    private void GetDollarOnPassPart()
    { 
        Transform dollar_trans = null;
        // Collects only when the cleared part equals dollar_part; each collection advances
        // dollar_part, so dollars are taken in the order 1, 2, 3.
        if( part == 1 && part == dollar_part)
        {
            dollar_trans = dollar_trans_1;
        }
        else if( part == 2 && part == dollar_part)
        {
            dollar_trans = dollar_trans_2;
        }
        else if(part == dollar_part)
        {
            dollar_trans = dollar_trans_3;
        }
        else
        {
            return;
        }
        MediaManager.instance.PlayAudio("get");
        MediaManager.instance.ShowParticle("effect/coin_huangse", dollar_trans.position);
        GetDollar();

        // When the 0.5s shrink ends, the pickup's tweens, including the 0.7s move toward the
        // dollar text, are killed; the text pulses and shows the new total, and the pickup is
        // destroyed.
        dollar_trans.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f).OnComplete(() => { 
            dollar_trans.DOKill();
            UIManager.instance.game_dollar_text.transform.DOScale(new Vector2(1.3f, 1.3f), 0.1f).OnComplete(() =>
            {
                UIManager.instance.game_dollar_text.text = "$" + instance.dollar;
                UIManager.instance.game_dollar_text.transform.DOScale(new Vector2(1f, 1f), 0.1f);
            });
            Destroy(dollar_trans.gameObject);
        });

        dollar_trans.DOMove(PointVec2ToVec3(UIManager.instance.game_dollar_text.transform.position, 20), 0.7f);
    }
    int award_coin_count = 0;

    public void GetDollar()
    {   
        dollar_part++;
        // Gain shrinks as the saved total grows: below 3 it adds 0.05-0.1, below 6 it adds
        // 0.02-0.04, else 0.01-0.02; the "f3" round trip keeps three decimals, e.g. 0.0734 becomes
        // 0.073.
        if (PlayerInfo.dollar <3f)
        { 
            dollar += float.Parse(UnityEngine.Random.Range(0.05f, 0.1f).ToString("f3"));
        }
        else if(PlayerInfo.dollar < 6)
        {
            dollar += float.Parse(UnityEngine.Random.Range(0.02f, 0.04f).ToString("f3"));
        }
        else
        {
            dollar += float.Parse(UnityEngine.Random.Range(0.01f, 0.02f).ToString("f3"));
        }
    }
}
