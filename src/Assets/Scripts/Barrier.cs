/*
 * Spins a barrier object around its vertical axis and picks, once at start, how that spin changes
 * over time. Start chooses the behaviour and a cycle length, SetSpeed scales the spin rate, and
 * Update turns the object each frame and runs the timed cycle. In each cycle the last 1.5 seconds
 * slow the spin towards zero; at the end the spin either resumes (PAUSE) or resumes reversed
 * (REVERSE).
 */
using UnityEngine;
using DG.Tweening;

public enum BarrierType
{
    STOP,
    ALONG,
    REVERSE,
    PAUSE,
}
public class Barrier : MonoBehaviour
{
    /// <summary>
    /// Rate actually applied each frame; stays 0 until SetSpeed is called.
    /// </summary>
    private float current_speed;
    /// <summary>
    /// Magnitude of _speed, used as the deceleration per second during the slow-down window.
    /// </summary>
    private float change_speed;
    private float time_meter;
    private float change_time;
    private float end_time;
    private BarrierType b_type;
    private float _speed = 50f;
    // Start is called before the first frame update
    void Start()
    {
        // Cycle length in seconds, from 12 up to just under 20; the slow-down starts 1.5 s before
        // its end.
        end_time = Random.Range(12, 20f);
        change_time = end_time - 1.5f;
        // Integer range gives 1..59: 20 values pick ALONG, 20 pick REVERSE, 19 pick PAUSE; STOP is
        // never picked.
        int i = Random.Range(1, 60);
        if (i <= 20)
        {
            b_type = BarrierType.ALONG;
        }
        else if (i > 40)
        {
            b_type = BarrierType.PAUSE;
        }
        else
        {
            b_type = BarrierType.REVERSE;
        }
    }

    public void SetSpeed(float speed)
    {
        // Multiplies the stored rate, so a second call compounds: SetSpeed(2) twice gives 50*2*2 =
        // 200.
        _speed = _speed * speed;
        current_speed = _speed;
        change_speed = _speed > 0 ? _speed : -_speed;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up * current_speed * Time.deltaTime);
        // ALONG has no case here, so it keeps a constant spin.
        switch (b_type)
        {
            case BarrierType.PAUSE:
                time_meter += Time.deltaTime;
                if (time_meter > end_time)
                {
                    current_speed = _speed;
                    time_meter = 0f;
                }
                else if (time_meter > change_time)
                {
                    // With change_speed 50 from 50, speed reaches about 0 after 1 s, then flips
                    // sign each frame, holding near zero until end_time.
                    if (current_speed > 0)
                    {
                        current_speed -= change_speed * Time.deltaTime;
                    }
                    else
                    {
                        current_speed += change_speed * Time.deltaTime;
                    }
                }
                break;
            case BarrierType.REVERSE:
                time_meter += Time.deltaTime;
                if (time_meter > end_time)
                {
                    _speed = -_speed;
                    current_speed = _speed;
                    time_meter = 0f;
                }
                else if (time_meter > change_time)
                {
                    if (current_speed > 0)
                    {
                        current_speed -= change_speed * Time.deltaTime;
                    }
                    else
                    {
                        current_speed += change_speed * Time.deltaTime;
                    }
                }
                break;
        }
    }
}
