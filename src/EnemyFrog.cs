using UnityEngine;
using DG.Tweening;

/// <summary>
/// 青蛙脚本，用于控制青蛙的攻击和逻辑
/// </summary>
public class EnemyFrog : MonoBehaviour {

    private GameObject bubbleObj;
    private Animator frogAnim;

    /// <summary>
    /// idle动画片段的长度
    /// </summary>
    private float idleLength;
    /// <summary>
    /// 吐泡泡动作的计时器
    /// </summary>
    private float spitTimer;
    /// <summary>
    /// 青蛙的间隔随机因子
    /// </summary>
    private int intervalFactor;

    /// <summary>
    /// 单例模式的游戏管理器
    /// </summary>
    GameManager gMgr = GameManager.GetInstance();

    // Use this for initialization
    void Start () {
        bubbleObj = Resources.Load<GameObject>("Prefabs/Obstacle/bubble");
        frogAnim = GetComponent<Animator>();
        idleLength = frogAnim.GetCurrentAnimatorClipInfo(0)[0].clip.length;
        intervalFactor = Random.Range(10, 15);
    }
	
	// Update is called once per frame
	void Update () {
        //喷泡泡动画
        spitTimer += Time.deltaTime;
        if (spitTimer >= intervalFactor * idleLength) {
            gMgr.InstantiateObjTool("Prefabs/Obstacle/bubble").transform.position = transform.position + new Vector3(0, 0.1f, 0);
            spitTimer = 0f;
        }
	}

    /// <summary>
    /// 玩家碰撞
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision) {
        //判定是玩家碰撞且玩家处于由上向下的速度状态
        if(collision.gameObject.tag == "Player" && gMgr.playerCtrl.playerRd2D.velocity.y < 0) {
            //青蛙被压扁的动画
            Tweener tween = transform.DOScaleY(0, transform.localScale.y/-gMgr.playerCtrl.playerRd2D.velocity.y);
            tween.OnComplete(() => {
                gameObject.SetActive(false);
                tween.Kill();
            });
        }
    }
}
