/*
 * Spins its object about its own up axis at 30 degrees a second.
 */
using UnityEngine;

/// <summary>
/// 零件托盘旋转
/// </summary>
public class PartsRoate : MonoBehaviour
{
    private float speed = 30f;

    void Update()
    {
        transform.Rotate(Vector3.up * speed * Time.deltaTime);
    }
}
