/// <summary>
/// Level row from the level table; isBoss is stored as an int.
/// </summary>
public class Config_Level
{
    public int id;//唯一ID
    public string name;//关卡名
    public string items;//道具组
    public int count;//生成图案数量
    public int group;//组序号
    public int isBoss;//Boss关卡
}
