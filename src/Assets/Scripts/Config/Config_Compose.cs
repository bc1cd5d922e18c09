/// <summary>
/// Row of the compose table; part_1 to part_4 name sprites under UI/Collections/items.
/// </summary>
public class Config_Compose
{
    public int id;//唯一ID
    public string part_1;//碎片1
    public string part_2;//碎片2
    public string part_3;//碎片3
    public string part_4;//碎片4 
    public int c_name;//图鉴名称
    public int award;//奖励
}
