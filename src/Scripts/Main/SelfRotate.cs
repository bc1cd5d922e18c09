/*
 * Spins its object about its local up axis every frame: -150 degrees per second if named Coin,
 * otherwise -100.
 */
using UnityEngine;

/// <summary>
/// 道具物体自身旋转
/// </summary>
public class SelfRotate : MonoBehaviour
{
    public short speed;
    
    void Start()
    {
        if (gameObject.name == "Coin")
        {
            speed = -150;
        }
        else
        {
            speed = -100;
        }
    }

    void Update()
    {
        transform.Rotate(Vector3.up * speed * Time.deltaTime);
    }
}
