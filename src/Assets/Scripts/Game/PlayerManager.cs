/*
 * Controls the player piece of a Unity shooter: it reads mouse or touch input through UniRx
 * per-frame streams, fires pooled bullet objects at a target transform with DOTween, fills a power
 * meter that drives a timed laser mode, and runs looping scene animations. Start publishes the
 * static instance, subscribes three EveryUpdate streams gated on the GameManager state, then calls
 * GetHandle to look up scene transforms and start the animation loops that MovePlayer, OnBarrier
 * and PlayerReviveAnim later reuse. The streams, shots and laser methods share show_cube, count,
 * power, power_count, the laser timers, isLaser and teach. targetPos has to be set through
 * SetTargetPos before OnShoot runs, because OnShoot reads it.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class PlayerManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start; the OnBarrier callback reaches this object through it.
    /// </summary>
    public static PlayerManager instance { get; private set; }

    /// <summary>
    /// Seconds between laser hits. laser_time is compared first and incremented after, so at 60 fps
    /// it reaches 0.0833 after five frames and hits on the sixth, about one hit every 0.1 s.
    /// </summary>
    float laser_count = 0.08f;

    /// <summary>
    /// Time held since the last shot, compared with PlayerInfo.fire_rate_value in OnTouch and reset
    /// to 0 by OnShoot.
    /// </summary>
    float count;

    private Transform targetPos;

    /// <summary>
    /// Meter level shown by UIManager. It starts at 0; charging stops once it reaches 1, at which
    /// point it holds the value UIManager.PowerMax returns.
    /// </summary>
    public float power;
    /// <summary>
    /// Step timer for the meter: counts up while the button is held and down while it is released.
    /// </summary>
    public float power_count;

    /// <summary>
    /// laser_time paces the hits within a laser run; laser_duration ends the run at 1.5 s.
    /// </summary>
    public float laser_time;
    public float laser_duration;

    /// <summary>
    /// While true, presses show the laser instead of firing, holding fires nothing, and the third
    /// stream ticks the laser instead of the meter.
    /// </summary>
    public bool isLaser;

    private GameObject laser;

    /// <summary>
    /// Preview cube parented to the player. It is null until the first tap in the ready state
    /// creates it; OnShoot hides it and a button release or MovePlayer shows it again.
    /// </summary>
    private GameObject show_cube;

    /// <summary>
    /// Bullets shrink from cube_scale 0.7 to 0.6 during flight; the preview pops from 0.2 back to
    /// 0.7 when it reappears.
    /// </summary>
    Vector3 cube_min_scale = new Vector3(0.6f, 0.6f, 0.6f);
    Vector3 show_cube_min_scale = new Vector3(0.2f, 0.2f, 0.2f);
    Vector3 cube_scale = new Vector3(0.7f, 0.7f, 0.7f);
    Vector3 show_cube_scale = new Vector3(0.7f, 0.7f, 0.7f);

    /// <summary>
    /// -10 marks the resting z as not yet captured; PlayerShake records the real z on its first
    /// call.
    /// </summary>
    float origin_z = -10;

    /// <summary>
    /// Filled in GetHandle; suffixes 1 to 4 match the ground1 to ground4 scene objects.
    /// </summary>
    Transform left_handle_1;
    Transform left_handle_2;
    Transform left_handle_3;
    Transform left_handle_4;
    Transform right_handle_1;
    Transform right_handle_2;
    Transform right_handle_3;
    Transform right_handle_4;
    Transform left_robotarm_1;
    Transform left_robotarm_2;
    Transform left_robotarm_3;
    Transform left_robotarm_4;
    Transform right_robotarm_1;
    Transform right_robotarm_2;
    Transform right_robotarm_3;
    Transform right_robotarm_4;
    Transform ball;

    Transform fan;
    Transform fan_p;

    /// <summary>
    /// One extra life, granted in Start only when the current bullet id is 10104.
    /// </summary>
    int revive_count;
    /// <summary>
    /// Shooting tutorial counter: 0 means not started, then it grows by one per shot.
    /// </summary>
    int teach;

    private void Start()
    {
        instance = this;
        laser = transform.Find("Line").gameObject;
        if (PlayerInfo.current_bullet == 10104)
        {
            revive_count = 1;
        }

        Observable.EveryUpdate()
                  .Where(_ => (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) && (GameManager.instance.GetGameState() == GameState.gaming || GameManager.instance.GetGameState() == GameState.ready))
                  .Subscribe(_ =>
                  {
                      // Touch input passes the first finger id and mouse input passes -1, so a
                      // press over a UI element is ignored.
                      if (!EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
                      {
                          if (Input.GetMouseButtonDown(0))
                          {
                              switch (GameManager.instance.GetGameState())
                              {
                                  case GameState.gaming:
                                      // Clearing the step timer on a new press stops a negative
                                      // drain count from delaying the next charge step.
                                      power_count = 0;
                                      OnTouchDown();
                                      break;
                                  case GameState.ready:
                                      // Switching to change first means this branch runs once:
                                      // later presses in the change state are dropped by the
                                      // filter above.
                                      GameManager.instance.SetGameState(GameState.change);
                                      GameManager.instance.StartGame();
                                      UIManager.instance.StartGame();
                                      // The bullet id doubles as the pool key; the preview sits
                                      // 2.4 units ahead of the player in z.
                                      show_cube = ObjectPool.instance.CreateObject(PlayerInfo.current_bullet + "", new Vector3(transform.position.x, transform.position.y, transform.position.z + 2.4f), transform.rotation);
                                      show_cube.transform.SetParent(transform);
                                      show_cube.transform.localScale = show_cube_scale;
                                      break;
                              }
                          }
                          else if (Input.GetMouseButton(0) && GameManager.instance.GetGameState() == GameState.gaming)
                          {
                              // During a laser run, holding the button fires no bullets.
                              if (!isLaser)
                              {
                                  OnTouch();
                              }
                          }
                          else if (Input.GetMouseButtonUp(0) && show_cube != null && !show_cube.activeSelf)
                          {
                              // Brings back the preview that OnShoot hid, with a 0.1 s pop from
                              // 0.2 to 0.7 scale.
                              show_cube.SetActive(true);
                              show_cube.transform.localScale = show_cube_min_scale;
                              show_cube.transform.DOScale(show_cube_scale, 0.1f);
                          }
                      }
                  })
                  .AddTo(this);

        Observable.EveryUpdate()
                  .Where(_ => GameManager.instance.GetGameState() == GameState.part_finished)
                  .Subscribe(_ =>
                  {
                      // Between parts the camera follows only the player's x, keeping its own y
                      // and z, so it tracks the slide in MovePlayer.
                      Camera.main.transform.position = new Vector3(transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
                  })
                  .AddTo(this);

        Observable.EveryUpdate()
                  .Where(_ => GameManager.instance.GetGameState() == GameState.gaming )
                  .Subscribe(_ =>
                  {
                      if (isLaser)
                      {
                          // Example at 60 fps: one hit each 0.1 s gives about 15 calls to
                          // ChangeCube before laser_duration reaches 1.5 s and LaserOver ends the
                          // run.
                          if (laser_time >= laser_count)
                          {
                              MediaManager.instance.PlayShootAudio();
                              GameManager.instance.ChangeCube();
                              laser_time = 0;
                          }
                          else
                          {
                              laser_time += Time.deltaTime;
                          }
                          laser_duration += Time.deltaTime;

                          if (laser_duration >= 1.5f)
                          {
                              LaserOver();
                          }
                      }
                      else
                      {
                          if (Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
                          {
                              // Example: with PlayerInfo.laser_value 0.1, a step lands every 0.12
                              // s, so a meter from 0 is full after ten steps, about 1.2 s of
                              // holding.
                              power_count += Time.deltaTime;

                              if (power_count >= 0.12f && power < 1)
                              {
                                  power_count = 0;
                                  power += PlayerInfo.laser_value;
                                  // Any overshoot past 1 is replaced by UIManager.PowerMax, which
                                  // also stops further charging because the power < 1 test then
                                  // fails.
                                  power = power >= 1 ? UIManager.instance.PowerMax() : power;
                                  UIManager.instance.SetPowerProgress(power);
                              }
                          }
                          else if (power > 0 && power < 1)
                          {
                              // Drains only a partly filled meter; a full one keeps its level
                              // until the laser uses it. A leftover positive count is worked off
                              // first, so the first drop can take longer than 0.2 s.
                              power_count -= Time.deltaTime;
                              if (power_count <= -0.2f && power > 0)
                              {
                                  power_count = 0;
                                  // Example: from 0.5, twenty drops of 0.025 at 0.2 s each empty
                                  // the meter in about 4 s; the clamp keeps it from going below 0.
                                  power -= 0.025f;
                                  power = power < 0 ? 0 : power;
                                  UIManager.instance.SetPowerProgress(power);
                              }
                          }
                      }                      
                  })
                  .AddTo(this);

        // Runs after the subscriptions, so the scene lookups and animation loops start on the same
        // frame.
        GetHandle();
    }

    /// <summary>
    /// Looks up the fan, ball, handles and robot arms by path (the handles and arms under the
    /// parent object), then starts the looping animations that use them.
    /// </summary>
    public void GetHandle()
    {
        fan_p = transform.Find("body/F01");
        fan = transform.Find("body/fan");
        ball = transform.Find("body/ball");

        left_handle_1 = transform.parent.Find("GameSceneObj/ground1/Ornament/FixingDevice/left/handle");
        left_handle_2 = transform.parent.Find("GameSceneObj/ground2/Ornament/FixingDevice/left/handle");
        left_handle_3 = transform.parent.Find("GameSceneObj/ground3/Ornament/FixingDevice/left/handle");
        left_handle_4 = transform.parent.Find("GameSceneObj/ground4/Ornament/FixingDevice/left/handle");

        right_handle_1 = transform.parent.Find("GameSceneObj/ground1/Ornament/FixingDevice/right/handle");
        right_handle_2 = transform.parent.Find("GameSceneObj/ground2/Ornament/FixingDevice/right/handle");
        right_handle_3 = transform.parent.Find("GameSceneObj/ground3/Ornament/FixingDevice/right/handle");
        right_handle_4 = transform.parent.Find("GameSceneObj/ground4/Ornament/FixingDevice/right/handle");

        left_robotarm_1 = transform.parent.Find("GameSceneObj/ground1/Ornament/FixingDevice/left/handle");
        left_robotarm_2 = transform.parent.Find("GameSceneObj/ground2/Ornament/FixingDevice/left/handle");
        left_robotarm_3 = transform.parent.Find("GameSceneObj/ground3/Ornament/FixingDevice/left/handle");
        left_robotarm_4 = transform.parent.Find("GameSceneObj/ground4/Ornament/FixingDevice/left/handle");

        right_robotarm_1 = transform.parent.Find("GameSceneObj/ground1/Ornament/RoboticArm_r");
        right_robotarm_2 = transform.parent.Find("GameSceneObj/ground2/Ornament/RoboticArm_r");
        right_robotarm_3 = transform.parent.Find("GameSceneObj/ground3/Ornament/RoboticArm_r");
        right_robotarm_4 = transform.parent.Find("GameSceneObj/ground4/Ornament/RoboticArm_r");

        // These replace the values assigned just above, so the left arm fields end up on the
        // RoboticArm_l objects.
        left_robotarm_1 = transform.parent.Find("GameSceneObj/ground1/Ornament/RoboticArm_l");
        left_robotarm_2 = transform.parent.Find("GameSceneObj/ground2/Ornament/RoboticArm_l");
        left_robotarm_3 = transform.parent.Find("GameSceneObj/ground3/Ornament/RoboticArm_l");
        left_robotarm_4 = transform.parent.Find("GameSceneObj/ground4/Ornament/RoboticArm_l");

        HandleRotate();
        FanRotate();
        RobotArmAnim();
    }

    /// <summary>
    /// Each arm moves out over 8 s and back over 6 s. Only left_robotarm_1's return restarts this
    /// method, so that tween keeps all eight arms on one 14 s cycle.
    /// </summary>
    public void RobotArmAnim()
    {
        left_robotarm_1.DOLocalMoveX(19.06f, 8).OnComplete(() =>
        {
            left_robotarm_1.DOLocalMoveX(20.06f, 6).OnComplete(() => { RobotArmAnim(); });
        });

        left_robotarm_2.DOLocalMoveX(19.06f, 8).OnComplete(() =>
        {
            left_robotarm_2.DOLocalMoveX(20.06f, 6);
        });

        left_robotarm_3.DOLocalMoveX(19.06f, 8).OnComplete(() =>
        {
            left_robotarm_3.DOLocalMoveX(20.06f, 6);
        });

        left_robotarm_4.DOLocalMoveX(19.06f, 8).OnComplete(() =>
        {
            left_robotarm_4.DOLocalMoveX(20.06f, 6);
        });

        right_robotarm_1.DOLocalMoveX(-17.13f, 8).OnComplete(() =>
        {
            right_robotarm_1.DOLocalMoveX(-18.13f, 6);
        });

        right_robotarm_2.DOLocalMoveX(-17.13f, 8).OnComplete(() =>
        {
            right_robotarm_2.DOLocalMoveX(-18.13f, 6);
        });

        right_robotarm_3.DOLocalMoveX(-17.13f, 8).OnComplete(() =>
        {
            right_robotarm_3.DOLocalMoveX(-18.13f, 6);
        });

        right_robotarm_4.DOLocalMoveX(-17.13f, 8).OnComplete(() =>
        {
            right_robotarm_4.DOLocalMoveX(-18.13f, 6);
        });
    }

    public void FanRotate()
    {
        // -3600 degrees in 4 s at linear ease is ten turns per loop.
        fan.DOLocalRotate(new Vector3(-3600f, -90, -90f), 4).SetEase(Ease.Linear);

        // fan_p's completion restarts the method; the ball's four 1 s scale steps (0.31, 0.33,
        // 0.31, 0.33) fill the same 4 s loop.
        fan_p.DOLocalRotate(new Vector3(-720, 90, -270f), 4).SetEase(Ease.Linear).OnComplete(() => { FanRotate(); });
        ball.DOScale(new Vector3(0.31f, 0.31f, 0.31f), 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            ball.DOScale(new Vector3(0.33f, 0.33f, 0.33f), 1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                ball.DOScale(new Vector3(0.31f, 0.31f, 0.31f), 1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    ball.DOScale(new Vector3(0.33f, 0.33f, 0.33f), 1f).SetEase(Ease.Linear);
                });
            });
        });
    }

    /// <summary>
    /// Spins only the current part's handle pair two turns in 2 s. The right handle's completion
    /// re-enters, reading part again, so the loop follows part changes; any part other than 1 to 3
    /// uses set 4.
    /// </summary>
    public void HandleRotate()
    {
        if (GameManager.instance.part == 1)
        {
            left_handle_1.DOLocalRotate(new Vector3(-720, 0, 0), 2).SetEase(Ease.Linear);
            right_handle_1.DOLocalRotate(new Vector3(-720, 0, -180), 2).SetEase(Ease.Linear).OnComplete(()=> { HandleRotate(); });
        }
        else if (GameManager.instance.part == 2)
        {
            left_handle_2.DOLocalRotate(new Vector3(-720, 0, 0), 2).SetEase(Ease.Linear);
            right_handle_2.DOLocalRotate(new Vector3(-720, 0, -180), 2).SetEase(Ease.Linear).OnComplete(() => { HandleRotate(); });
        }
        else if (GameManager.instance.part == 3)
        {
            left_handle_3.DOLocalRotate(new Vector3(-720, 0, 0), 2).SetEase(Ease.Linear);
            right_handle_3.DOLocalRotate(new Vector3(-720, 0, -180), 2).SetEase(Ease.Linear).OnComplete(() => { HandleRotate(); });
        }
        else
        {
            left_handle_4.DOLocalRotate(new Vector3(-720, 0, 0), 2).SetEase(Ease.Linear);
            right_handle_4.DOLocalRotate(new Vector3(-720, 0, -180), 2).SetEase(Ease.Linear).OnComplete(() => { HandleRotate(); });
        }
    }

    public void OnBulletDestroy(GameObject go,bool isPlay=false)
    {
        // Sound plays only for bullets that hit during play and outside part 4; OnBarrier's
        // cleanup passes false and stays silent.
        if (GameManager.instance.GetGameState() == GameState.gaming && isPlay && GameManager.instance.part != 4)
        {
            MediaManager.instance.PlayShootAudio();
        }
        // Tweens are killed before the object returns to the pool, so a reused bullet is not moved
        // by old tweens.
        go.transform.DOKill();
        ObjectPool.instance.ReturnObject(go);
    }

    /// <summary>
    /// A fresh press fires at once, whatever the fire-rate count holds.
    /// </summary>
    private void OnTouchDown()
    {
        if (!isLaser)
        {   
            OnShoot();            
        }
        else
        {
            ShowLaser();
        }
    }

    private void OnTouch()
    {
        // count grows only on frames without a shot and OnShoot resets it, so a held button fires
        // about once per fire_rate_value seconds plus a frame.
        if (count >= PlayerInfo.fire_rate_value)
        {
            OnShoot();
        }
        else
        {
            count += Time.deltaTime;
        }
    }

    private void OnShoot()
    {
        // Trace: the first shot sets teach to 1 and the increment below makes it 2; shot N leaves
        // it at N+1, so FinishShootTeach runs from the ninth shot on, and on each shot after it.
        if (!PlayerInfo.isShootTeach&&teach<1)
        {
            teach = 1;
            UIManager.instance.ShowShootTeach2();
        }
        if(teach>0)
        {
            teach++;
            if(teach>9)
            {
                UIManager.instance.FinishShootTeach();
            }
        }
        // Tutorial counting happens before this check, so presses during a laser run still advance
        // it.
        if (isLaser)
        {
            return;
        }
        show_cube.SetActive(false);
        // The bullet starts 2.5 units ahead in z, just past the 2.4 of the preview.
        var go = ObjectPool.instance.CreateObject(PlayerInfo.current_bullet + "", new Vector3(transform.position.x, transform.position.y, transform.position.z + 2.5f), transform.rotation);
        PlayerShake();
        go.transform.localScale = cube_scale;
        // Parenting under GameManager.bullets lets OnBarrier find and remove every bullet still
        // flying.
        go.transform.SetParent(GameManager.instance.bullets);
        if (GameOptionState.isShake)
        {
            GameManager.instance.android_tools.Shake(20);
        }
        
        
        go.transform.DOScale(cube_min_scale, PlayerInfo.fly_rate_value).OnUpdate(() =>
        {
        });

        go.transform.DOLocalRotate(new Vector3(0, -720, 0), 1f);

        // The flight is linear to one unit above the target and lasts PlayerInfo.fly_rate_value,
        // the same time as the shrink above; on arrival the bullet returns to the pool and
        // ChangeCube runs.
        go.transform.DOMove(new Vector3(targetPos.position.x, targetPos.position.y+1, targetPos.position.z), PlayerInfo.fly_rate_value).SetEase(Ease.Linear).OnComplete(() =>
        {
            OnBulletDestroy(go, true);
            GameManager.instance.ChangeCube();
        });
        count = 0;
    }

    public void SetTargetPos(Transform target)
    {
        targetPos = target;
    }

    /// <summary>
    /// Opens all four handle sets to ±0.9; after set 1 opens, the player rises to y 8, slides to
    /// the target x and drops to y 1.5 (0.3 + 0.4 + 0.8 + 0.4 = 1.9 s in all). Then sets 2 to 4
    /// close to ±0.1, play resumes in the gaming state and the preview reappears.
    /// </summary>
    public void MovePlayer(float target)
    {
        left_handle_1.parent.DOLocalMoveX(-0.9f, 0.3f);
        right_handle_1.parent.DOLocalMoveX(0.9f, 0.3f).OnComplete(() =>
        {
            transform.DOMoveY(8, 0.4f).OnComplete(() =>
            {
                transform.DOMoveX(target, 0.8f).OnComplete(() =>
                {
                    transform.DOMoveY(1.5f, 0.4f).OnComplete(() =>
                    {
                        UIManager.instance.ResetWorldPos();
                        GameManager.instance.StartGame();
                        left_handle_2.parent.DOLocalMoveX(-0.1f, 0.3f);
                        right_handle_2.parent.DOLocalMoveX(0.1f, 0.3f);

                        left_handle_3.parent.DOLocalMoveX(-0.1f, 0.3f);
                        right_handle_3.parent.DOLocalMoveX(0.1f, 0.3f);

                        left_handle_4.parent.DOLocalMoveX(-0.1f, 0.3f);
                        right_handle_4.parent.DOLocalMoveX(0.1f, 0.3f);

                        GameManager.instance.SetGameState(GameState.gaming);
                        if (!show_cube.activeSelf)
                        {
                            show_cube.SetActive(true);
                            show_cube.transform.localScale = show_cube_min_scale;
                            show_cube.transform.DOScale(show_cube_scale, 0.1f);
                        }
                    });
                });
            });
        });
        // Sets 2 to 4 open at the same time as set 1, not after it.
        left_handle_2.parent.DOLocalMoveX(-0.9f, 0.3f);
        right_handle_2.parent.DOLocalMoveX(0.9f, 0.3f);

        left_handle_3.parent.DOLocalMoveX(-0.9f, 0.3f);
        right_handle_3.parent.DOLocalMoveX(0.9f, 0.3f);

        left_handle_4.parent.DOLocalMoveX(-0.9f, 0.3f);
        right_handle_4.parent.DOLocalMoveX(0.9f, 0.3f);
    }

    public void LaserStart()
    {
        // Setting this flag switches the third stream into laser ticking and makes presses show
        // the laser instead of firing.
        isLaser = true;
        ShowLaser();
        MediaManager.instance.PlayLaserAudio();
    }

    public void LaserOver()
    {
        // The guard makes repeat calls do nothing; a finished run also empties the meter.
        if (isLaser)
        {
            isLaser = false;
            laser_time = 0;
            laser_duration = 0;
            laser.SetActive(false);
            power = 0;
            UIManager.instance.LaserOver();
        }
    }

    public void ShowLaser()
    {
        laser.SetActive(true);
    }

    /// <summary>
    /// Hides the beam and resets the hit pacing but leaves isLaser and laser_duration as they are.
    /// </summary>
    public void HideLaser()
    {
        laser_time = 0;
        laser.SetActive(false);
    }

    /// <summary>
    /// Plays the crash: a copy of the bullet appears at z 14.1, the game is marked failed, and the
    /// copy rises 6 units in 0.45 s while drifting back to the player's z over 0.85 s. At the top
    /// all flying bullets are cleared, and after a 0.35 s fall the player is hidden and either
    /// revives or sees the fail panel after 1 s.
    /// </summary>
    public void OnBarrier()
    {
        var go = ObjectPool.instance.CreateObject(PlayerInfo.current_bullet + "", new Vector3(transform.position.x, transform.position.y, 14.1f), transform.rotation);
        go.transform.SetParent(transform);
        go.transform.localScale = new Vector3(0.68f, 0.68f, 0.68f);
        GameManager.instance.GameFail();
        if(GameOptionState.isShake)
        {
            // 650 here against 20 for a normal shot, passed to the same Shake call.
            GameManager.instance.android_tools.Shake(650);
        }
        MediaManager.instance.PlayAudio("cartoon_fishout");
        MediaManager.instance.ShowParticle("effect/hit_effect_0", go.transform.position);
        go.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.8f).SetEase(Ease.Linear);
        go.transform.DOMoveZ(transform.position.z, 0.85f).SetEase(Ease.Linear);
        go.transform.DOMoveY(transform.position.y + 6, 0.45f).OnComplete(() =>
        {            
            foreach(Transform child in GameManager.instance.bullets)
            {
                PlayerManager.instance.OnBulletDestroy(child.gameObject);
            }
            go.transform.DOMoveY(transform.position.y + 2f, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
            {
                GameManager.instance.bullets.gameObject.SetActive(true);
                MediaManager.instance.ShowParticle("effect/hit_effect_1", go.transform.position);
                MediaManager.instance.PlayAudio("cartoon_glass");
                OnBulletDestroy(go);
                gameObject.SetActive(false);
                if (revive_count>0)
                {
                    PlayerReviveAnim();
                    // The revive runs before the decrement, so with one life the next crash goes
                    // to the fail panel.
                    revive_count--;
                }
                else
                {
                    Invoke("ShowFailPanel",1);
                }
            });
            
        });
    }

    private void ShowFailPanel()
    {
        UIManager.instance.ShowFailedPanel();
    }

    //玩家震动
    public void PlayerShake()
    {
        // The first call stores the resting z used by every later shake.
        if (origin_z == -10)
        {
            origin_z = transform.position.z;
        }

        // Example: with origin_z 0 the player jumps to a z between -0.3 and 0.3 for 0.03 s, then
        // returns over another 0.03 s.
        float next_z =UnityEngine.Random.Range(origin_z - 0.3f, origin_z+0.3f);
        // Killing earlier tweens first keeps rapid shots from stacking offsets away from origin_z.
        transform.DOKill();
        transform.DOMoveZ(next_z,0.03f).OnComplete(()=> { transform.DOMoveZ(origin_z, 0.03f); });
    }

    /// <summary>
    /// Puts the player back at y 23 with the preview visible, opens handle sets 1 to 3, drops it
    /// over 0.8 s to the height it had when hidden, then closes those sets and calls
    /// GameManager.Revive.
    /// </summary>
    public void PlayerReviveAnim()
    {
        float origin_y = transform.position.y;
        transform.position= new Vector3(transform.position.x, 23, transform.position.z);
        show_cube.SetActive(true);
        show_cube.transform.localScale = show_cube_scale;
        gameObject.SetActive(true);

        left_handle_1.parent.DOLocalMoveX(-0.9f, 0.3f);
        right_handle_1.parent.DOLocalMoveX(0.9f, 0.3f);

        left_handle_2.parent.DOLocalMoveX(-0.9f, 0.3f);
        right_handle_2.parent.DOLocalMoveX(0.9f, 0.3f);

        left_handle_3.parent.DOLocalMoveX(-0.9f, 0.3f);
        right_handle_3.parent.DOLocalMoveX(0.9f, 0.3f);

        transform.DOMoveY(origin_y,0.8f).OnComplete(()=>
        {
            left_handle_1.parent.DOLocalMoveX(-0.1f, 0.3f);
            right_handle_1.parent.DOLocalMoveX(0.1f, 0.3f);

            left_handle_2.parent.DOLocalMoveX(-0.1f, 0.3f);
            right_handle_2.parent.DOLocalMoveX(0.1f, 0.3f);

            left_handle_3.parent.DOLocalMoveX(-0.1f, 0.3f);
            right_handle_3.parent.DOLocalMoveX(0.1f, 0.3f);
            GameManager.instance.Revive();
        });
    }
}
