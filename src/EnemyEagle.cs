/*
 * Drives an eagle that hovers above the player, then dives at a point predicted ahead of it, and
 * leaves once it is far away or the game is over. Update acts as a small state machine on hadActed
 * and isTrapped. While hovering, actionTimer counts down; at zero, targetPos is fixed and a
 * DOTween dive starts. A collision with a solid object stops diving. The player and camera are
 * read through the shared GameManager, so both must be registered before the eagle starts.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 老鹰脚本，用于控制老鹰的攻击和逻辑
/// </summary>
public class EnemyEagle : MonoBehaviour {

    public bool isRandom = false;

    /// <summary>
    /// 预留的行动时间
    /// </summary>
    private float actionTimer = 7f;
    /// <summary>
    /// 攻击前摇时间
    /// </summary>
    private float actionTime = 2f;
    private int randomNum;
    /// <summary>
    /// 是否发起了攻击
    /// </summary>
    private bool hadActed = false;
    /// <summary>
    /// 是否被阻挡住
    /// </summary>
    private bool isTrapped = false;
    private float posY;
    
    private GameObject targetTipObj;
    private Tweener attackTween;
    private Vector2 startPos;
    private Vector2 targetPos;
    private Animator eagleAnim;

    /// <summary>
    /// 单例模式的游戏管理器
    /// </summary>
    GameManager gMgr = GameManager.GetInstance();

    // Use this for initialization
    void Start () {
        actionTimer = 7f;
        // Hover height is fixed here at 7 above the player's y at start and does not follow later
        // jumps.
        posY = gMgr.playerCtrl.transform.position.y + 7.0f;

        hadActed = false;
        isTrapped = false;

        // With isRandom set, one eagle in three destroys itself; the return skips the sound and
        // placement.
        if (isRandom) {
            randomNum = Random.Range(0, 3);
            if (randomNum == 1) {
                Destroy(gameObject);
                return;
            }
        }
        AudioCenter.PlayNormalAudio("eagle");

        //起始point设置在视野之外
        transform.position = new Vector2(gMgr.playerCtrl.transform.position.x - 5, gMgr.playerCtrl.transform.position.y + 15);
	}
	
	// Update is called once per frame
	void Update () {
        if (!gMgr.gameStart) {
            return;
        }

        Vector2 tempStartPos = transform.position;

        //给玩家反应时间，在玩家上方等待
        if (!hadActed) {
            // While hovering, the eagle moves at most 5 units per second toward the player's x at
            // the fixed height.
            transform.position = Vector2.MoveTowards(tempStartPos, new Vector2(gMgr.playerCtrl.transform.position.x, posY), 5.0f * Time.deltaTime);
            actionTimer -= Time.deltaTime;
        }

        //等待一定时间发起攻击
        if (actionTimer <= 0 && !hadActed) {
            AudioCenter.PlayNormalAudio("eagle");
            hadActed = true;
            // Aims where the player would be after actionTime seconds at maxSpeed: with maxSpeed 4
            // and actionTime 2, that is 8 units ahead at the player's current y.
            targetPos = new Vector2(gMgr.playerCtrl.transform.position.x + gMgr.playerCtrl.maxSpeed * actionTime, gMgr.playerCtrl.transform.position.y);
        }

        //发动攻击
        if (hadActed && !isTrapped){
            // While a dive is playing, the rest of Update is skipped for the frame, including the
            // leave check.
            if(attackTween != null && attackTween.IsPlaying()) {
                return;
            }
            // The dive ends 0.25 below the target; on completion the collider becomes a trigger
            // and stops blocking physically.
            attackTween = transform.DOMove(new Vector3(targetPos.x, targetPos.y - 0.25f, 0), actionTime);
            attackTween.OnComplete(() => {
                attackTween.Kill();
                transform.GetComponent<Collider2D>().isTrigger = true;
            });
        }

        // Within about 0.32 units of the player (squared distance 0.1), the eagle goes back to
        // hovering with a 5 second timer instead of 7.
        if (Vector2.SqrMagnitude(tempStartPos - new Vector2(gMgr.playerCtrl.transform.position.x, gMgr.playerCtrl.transform.position.y)) <= 0.1f && !isTrapped) {
            hadActed = false;
            actionTimer = 5;
        }

        // Leaving clears isTracked on the player, then the eagle tweens 30 units above the camera
        // in 0.1 seconds and destroys itself.
        if (Mathf.Abs(gMgr.playerCtrl.transform.position.x - tempStartPos.x) > 50f || gMgr.isOver) {
            gMgr.playerCtrl.isTracked = false;

            attackTween = transform.DOMove(new Vector3(gMgr.cameraCtrl.transform.position.x, gMgr.cameraCtrl.transform.position.y + 30, 0), 0.1f);
            attackTween.OnComplete(() => {
                attackTween.Kill();
                Destroy(gameObject);
            });
        }
	}

    /// <summary>
    /// 老鹰跟障碍物碰撞的时候
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision) {
        // Only tags containing neither Soft nor Temp trap the eagle; once trapped, no new dive
        // starts.
        if(!collision.transform.tag.Contains("Soft") && !collision.transform.tag.Contains("Temp")) {
            isTrapped = true;
            attackTween.Pause();
            attackTween.Kill();
        }
    }
}
