// Stand-in for the camera's blur image effect: nothing is rendered; UIManager only switches it off.
using UnityEngine;

public class RapidBlurEffect : MonoBehaviour
{
}
