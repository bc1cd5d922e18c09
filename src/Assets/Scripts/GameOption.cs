/*
 * Global static audio, music and shake toggles, plus a shared game state.
 */
using UnityEngine;

public class GameOptionState
{
    public static bool isAudio = true, isMusic = true,isShake=true;

    public static GameState game_state;
}
