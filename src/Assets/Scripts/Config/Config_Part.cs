/// <summary>
/// Fragment row filled by the config loaders; id is its lookup key.
/// </summary>
public class Config_Part
{
    public int id;//唯一ID
    public string name;//碎片名称
    public int num;//数量
}
