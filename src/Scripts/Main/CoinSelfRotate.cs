/// <summary>
/// 金币自身旋转，即 SelfRotate
/// </summary>
public class CoinSelfRotate : SelfRotate
{
}
