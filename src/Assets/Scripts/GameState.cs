/// <summary>
/// Two enums: the phases of play, and the two interface languages.
/// </summary>
public enum GameState
{
    not_start,
    ready,
    change,
    gaming,
    part_finished,
    finished,
    pause,
}

public enum Language
{
    en,
    cn,
}
