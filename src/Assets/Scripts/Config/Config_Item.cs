/// <summary>
/// Item row; type 0 and 1 pick a collection group, any other value the third.
/// </summary>
public class Config_Item
{
    public int id;//唯一ID
    public string item_name_zh;//item名称zh
    public string item_name_cn;//item名称cn
    public string model;//模型
    public int type;//类型
    public string parts;//掉落碎片
    public string barrier_count;//生成障碍数量
    public float barrier_speed;//障碍速度
    public int coin_award;//五个金币奖励
    public int coin_level;//掉落量计算等级
    public int coin_random;//掉落衡量
}
