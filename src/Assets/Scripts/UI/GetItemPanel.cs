/*
 * Shows an awarded item's icon and count, and can grant it again through a video ad. Init must run
 * first to bind the icon and count text. ShowAward stores the id and count for OnPassDoubleClick,
 * which hands ShowVideoAd a callback that saves the same count once more and shows the doubled
 * count.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获得道具界面
/// </summary>
public class GetItemPanel : MonoBehaviour
{
    private Image icon;
    private Text count_text;
    private int item_id;
    private int count;

    public void Init()
    {
        icon = transform.Find("item/icon").GetComponent<Image>();
        count_text = transform.Find("item/Text").GetComponent<Text>();
    }

    public void ShowAward(int item_id, Sprite sprite, int count, bool isSuipian, bool isDouble)
    {
        this.item_id = item_id;
        this.count = count;
        icon.sprite = sprite;
        count_text.text = "X " + count;
        transform.Find("item/suipian").gameObject.SetActive(isSuipian);
        transform.Find("btn_double").gameObject.SetActive(isDouble);
    }

    //看视频再领一次
    public void OnPassDoubleClick()
    {
        SDKManager.instance.ShowVideoAd("award_double", () =>
        {
            PlayerInfo.SaveItem(item_id, count);
            count_text.text = "X " + count * 2;
            UIManager.instance.ShowCoin();
        }, null);
    }
}
