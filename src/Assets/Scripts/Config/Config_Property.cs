/// <summary>
/// Property row with a display name and icon name, keyed by id.
/// </summary>
public class Config_Property
{
    public int id;//ID
    public string prop_name;//NameCN
    public string prop_icon;//ICON
}
