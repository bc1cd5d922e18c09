/// <summary>
/// Word row; GameGate keys words by list position plus one, not by id.
/// </summary>
public class Config_Words
{
    public int id;//唯一ID
    public string en;//英文
    public string ch;//中文
}
