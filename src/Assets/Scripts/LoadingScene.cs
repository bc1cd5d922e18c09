/*
 * Switches scenes by passing the SceneID's number to SceneManager.LoadScene.
 */
using Config;
using UnityEngine.SceneManagement;

public class LoadingScene
{
    public static void LoadNextScene(SceneID id)
    {
        SceneManager.LoadScene((int)id);
    }
}
