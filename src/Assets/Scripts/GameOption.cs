using UnityEngine;

public class GameOptionState
{
    public static bool isAudio = true, isMusic = true,isSnake=true;

    public static GameState game_state;
}
