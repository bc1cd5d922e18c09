/// <summary>
/// Turntable row giving an item id, a count and an integer weight.
/// </summary>
public class Config_Turntable
{
    public int id;//唯一ID
    public int item_id;//item id
    public int count;//数量
    public int weight;//权重
}
