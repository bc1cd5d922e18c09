/// <summary>
/// Player info table row: an id, a default value and info text.
/// </summary>
public class Config_PlayerInfo
{
    public int id;
    public string default_value;//默认值
    public string info;//信息
}
