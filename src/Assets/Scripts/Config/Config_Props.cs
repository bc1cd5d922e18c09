/// <summary>
/// Props row; the rate and laser values are floats, attack and cost integers.
/// </summary>
public class Config_Props
{
    public int id;//唯一ID
    public float fire_rate;//冷却时间
    public float fly_rate;//飞行时间
    public int attack;//攻击力
    public float laser;//穿透激光比例
    public int cost;//价格
}
