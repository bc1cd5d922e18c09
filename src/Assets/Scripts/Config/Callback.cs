/*
 * Holds a no-argument callback type and scene indices matching Program's two builders.
 */
namespace Config
{
    public delegate void Callback();

    public enum SceneID
    {
        GATESCENE = 0,
        GAMESCENE = 1,
    }
}
