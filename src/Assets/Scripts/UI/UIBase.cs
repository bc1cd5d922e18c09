/*
 * Base for UI scripts: BindButton wires up a button found under a parent, and ShowNextPanel swaps
 * the visible panel. A bound click runs only while isClick is true. It clears isClick, plays the
 * shoot sound and runs now, then scales the button to 0.9 and back over 0.08 s each way. Without
 * after, isClick returns to true when the animation ends; with after, that callback or
 * ShowNextPanel must set it back.
 */
using Config;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI 基类：绑定按钮，切换界面
/// </summary>
public class UIBase : MonoBehaviour
{
    //为true时才响应点击，处理函数负责把它设回true
    public bool isClick = true;

    protected Transform current_panel;

    /// <summary>
    /// 绑定按钮：now 点击时立即执行，after 按钮动画结束后执行
    /// </summary>
    public void BindButton(ref Button btn, Transform parent, string path, Callback now, Callback after = null)
    {
        Button button = parent.Find(path).GetComponent<Button>();
        btn = button;
        button.onClick.AddListener(() =>
        {
            if (!isClick)
            {
                return;
            }
            isClick = false;
            MediaManager.instance.PlayAudio("shoot");
            if (now != null)
            {
                now();
            }
            button.transform.DOScale(new Vector3(0.9f, 0.9f, 1), 0.08f).OnComplete(() =>
            {
                button.transform.DOScale(Vector3.one, 0.08f).OnComplete(() =>
                {
                    if (after != null)
                    {
                        after();
                    }
                    else
                    {
                        isClick = true;
                    }
                });
            });
        });
    }

    /// <summary>
    /// 隐藏当前界面，显示下一个界面
    /// </summary>
    public void ShowNextPanel(Transform panel, Callback done)
    {
        if (current_panel != null)
        {
            current_panel.gameObject.SetActive(false);
        }
        panel.gameObject.SetActive(true);
        current_panel = panel;
        isClick = true;
        if (done != null)
        {
            done();
        }
    }
}
