/*
 * Handles the bullet's trigger hits while the game is running, by collider tag. A barrier stops
 * the bullet's tweens and hands off to the player manager; a coin or dollar returns the bullet to
 * the pool, plays effects, updates the count and flies the pickup towards its UI counter before
 * destroying it.
 */
using DG.Tweening;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "barrier" && GameManager.instance.GetGameState() == GameState.gaming)
        {
            //DOKill bullet move
            transform.DOKill();
            PlayerManager.instance.OnBarrier();
        }
        else if(col.tag=="coin" && GameManager.instance.GetGameState() == GameState.gaming)
        {
            //DOKill bullet move
            transform.DOKill();
            MediaManager.instance.ShowParticle("effect/coin_huangse",col.transform.position);
            MediaManager.instance.PlayAudio("get");
            ObjectPool.instance.ReturnObject(gameObject);
            GameManager.instance.CoinCount();
            // Disabling the collider below keeps the flying coin from triggering another bullet.
            col.transform.GetComponent<CoinSelfRotate>().speed = 1200;
            // The 0.5 s scale ends before the 0.7 s move, so the coin is destroyed mid-flight; its
            // DOKill stops the move.
            col.transform.DOScale(new Vector3(1.5f,1.5f,1.5f),0.5f).OnComplete(()=> {
                col.transform.DOKill();
                Destroy(col.gameObject);
                UIManager.instance.coin_trans.DOKill();
                MediaManager.instance.PlayAudio("get");
                UIManager.instance.coin_trans.DOScale(new Vector2(1.2f, 1.2f), 0.1f).OnComplete(()=>{
                    UIManager.instance.coin_trans.DOScale(new Vector2(1, 1), 0.1f);
                });
            });
            col.transform.DOMove(UIManager.instance.coin_pos, 0.7f);
            col.transform.GetComponent<BoxCollider>().enabled = false;
        }
        else if(col.tag=="dollar" && GameManager.instance.GetGameState() == GameState.gaming)
        {
            transform.DOKill();
            MediaManager.instance.PlayAudio("get");
            MediaManager.instance.ShowParticle("effect/coin_huangse", col.transform.position);
            ObjectPool.instance.ReturnObject(gameObject);
            GameManager.instance.GetDollar();
            col.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f).OnComplete(() => {
                col.transform.DOKill();
                // The text is changed inside the pulse callback, so the new dollar value shows at
                // the peak of the 1.3x scale.
                UIManager.instance.game_dollar_text.transform.DOScale(new Vector2(1.3f, 1.3f),0.1f).OnComplete(()=> {
                    UIManager.instance.game_dollar_text.text = "$"+GameManager.instance.dollar;
                    UIManager.instance.game_dollar_text.transform.DOScale(new Vector2(1, 1), 0.1f);
                });
                Destroy(col.gameObject);
            });
            // Turns the UI text's position into a world point 20 units in front of the camera.
            col.transform.DOMove(PointVec2ToVec3(UIManager.instance.game_dollar_text.transform.position, 20f), 0.7f);
            col.transform.GetComponent<BoxCollider>().enabled = false;
        }
    }

    public Vector3 PointVec2ToVec3(Vector2 vec2, float z)
    {
        // Treats vec2 as pixels and normalises it: on a 1080x1920 screen, (540, 1800) becomes
        // viewport (0.5, 0.9375, 20).
        Vector3 vis = new Vector3(vec2.x / Screen.width, vec2.y / Screen.height, z);
        return Camera.main.ViewportToWorldPoint(vis);
    }
}
