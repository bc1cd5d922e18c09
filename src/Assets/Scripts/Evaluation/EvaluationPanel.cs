/*
 * Runs a rate-and-redeem panel. It opens with a scale-up and shows the player's dollar balance, a
 * countdown, and rate, redeem and home buttons. Rating opens a store page, records the rating and
 * swaps the rate button for the redeem button. Redeeming plays a video ad; its callback flies a
 * dollar image to the balance, updates the balance and then closes the panel. Several tween
 * completions set UIManager.instance.isClick back to true.
 */
using WelneLor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class EvaluationPanel : MonoBehaviour
{
    private Transform bg;
    /// <summary>
    /// 倒计时时间
    /// </summary>
    private Text timer;
    private Text dollar;
    private Button home;
    private Button rate;
    private Button redeem;

    private Transform dollar_icon;
    private Transform dollar_ob;
    private Vector2 start_pos;
    private Vector2 pos;
    private void Start()
    {
        bg = transform.Find("bg");
        dollar = transform.Find("dollar_bar/Text").GetComponent<Text>();
        dollar.text = "$"+PlayerInfo.dollar;
        timer = transform.Find("dollar_bar/timer").GetComponent<Text>();
        dollar_icon = transform.Find("dollar_bar/icon");
        dollar_ob = bg.Find("Image");
        // These positions are captured once so the flying dollar image can move to the icon and
        // later be put back where it started.
        pos = dollar_icon.position;
        start_pos = dollar_ob.position;
        UIManager.instance.BindButton(ref rate, bg,"rate", null, OnClickRate);
        UIManager.instance.BindButton(ref redeem,bg,"redeem", null, OnClickRedeem);

        UIManager.instance.BindButton(ref home, transform,"btn_return",null,OnClickHome);
        
        bg.localScale = Vector2.zero;
        bg.DOScale(new Vector2(1, 1), 0.3f);
        

    }

    private void Update()
    {
        // Gives the seconds left of a three-day window (259200 s) counted from
        // PlayerInfo.create_time, floored at 0. For example, 90061 s left shows as 25:01:01, since
        // the hours are not wrapped at 24.
        int tim = Mathf.Max(0, 3*24*60*60- ((int)TimeTools.GetCurrentTimestamp(false) - PlayerInfo.create_time));
        int h = tim / 3600;
        int m = (tim - h * 3600) / 60;
        int s = tim % 60;
        this.timer.text =h+":"+(m<10? "0" + m : m + "")+":"+(s<10? "0" + s : s + "");
    }
    /// <summary>
    /// 点击评价
    /// </summary>
    private void OnClickRate()
    {
        Application.OpenURL("https://store.example/apps/details?id=com.example.game");
        // Invoke finds OpenClick by its name string and runs it 0.2 s later.
        Invoke("OpenClick",0.2f);
    }
    private void OpenClick()
    {
        PlayerInfo.SetRate();
        redeem.transform.localScale = Vector2.zero;
        redeem.gameObject.SetActive(true);
        redeem.transform.DOScale(new Vector2(1, 1), 0.3f).OnComplete(()=> { UIManager.instance.isClick = true; });
        rate.transform.DOScale(Vector2.zero , 0.2f).OnComplete(() => { UIManager.instance.isClick = true; }); 
    }

    /// <summary>
    /// 点击兑换
    /// </summary>
    private void OnClickRedeem()
    {
        //观看广告
        SDKManager.instance.ShowVideoAd("comment_dollar", () => 
        {
            UIManager.instance.isClick = true;
            redeem.gameObject.SetActive(false);
            PlayerInfo.SetDollar(GameManager.instance.dollar);
            dollar_ob.DOMove(pos, 1);
            dollar_ob.DOScale(new Vector2(0.6f, 0.6f), 1).OnComplete(() =>
            {
                dollar.transform.DOScale(new Vector2(1.5f, 1.5f), 0.3f).OnComplete(() =>
                {
                    PlayerInfo.SetDollar(0.99f);
                    dollar.text = "$" + PlayerInfo.dollar;
                    dollar.transform.DOScale(new Vector2(1f, 1f), 0.3f).OnComplete(() => { OnClickHome(); });
                });
            });
        });
        
    }
    /// <summary>
    /// 点击home
    /// </summary>
    private void OnClickHome()
    {
        bg.DOScale(new Vector2(0, 0), 0.3f).OnComplete(()=> 
        {
            // Restores the dollar image's position and scale so the panel can be shown again from
            // the same starting state.
            dollar_ob.position = start_pos;
            dollar_ob.localScale = new Vector2(1,1);
            UIManager.instance.isClick = true;
            gameObject.SetActive(false);
        });
        
    }


}
