/// <summary>
/// Shop row; icon and cost_icon name sprites under UI/Shop.
/// </summary>
public class Config_Shop
{
    public int id;//id
    public int item_id;//道具id
    public int cost_type;//类型
    public string icon;//icon
    public string cost_icon;//消耗
    public int cost_count;//消耗
    public int skill_content;//技能描述
    public int is_clip;//是否裁切   0裁切  1不裁切
    public int is_one;//是否只能购买一次
    public int is_role;//是否是角色
}
