/*
 * Drives the player character: each frame while the game runs and no QTE fight is active, it
 * pushes the body right, caps horizontal speed from the stored performance level and the total
 * score, and reports distance as score to the shared GameManager. Controller takes up, down and
 * left commands from TouchCtrlCenter to jump, dive, drop through a temporary support or brake for
 * 0.75 s. Collision and trigger callbacks sort contacts by tag into death, hurt (which later
 * spawns an eagle), frog stomps, QTE fights and landings. QTEStateChange counts three rounds fed
 * by TouchCtrlCenter, and QTEOver ends the fight and restores gravity and music.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class PlayerController : RoleController
{
    private GameObject playerObj;               // 玩家
    /// <summary>
    /// Instantiated once in Start and kept hidden; shown only for the length of a QTE fight.
    /// </summary>
    private GameObject fightParticle;           // 头顶图标

    private Transform playerTrans;              // transform
    private Animator playerAnim;                // 动画机

    public AudioSource playerAudio;             // 玩家音效播放器

    /// <summary>
    /// Set by a jump, a drop-through or leaving a support; cleared on landing on a support or on
    /// resting contact with zero vertical speed. While set, a new jump and braking are refused.
    /// </summary>
    private bool isJump;                        // 当前是否在跳
    public bool isDead;                         // 是否已经死亡
    /// <summary>
    /// True only while the latest collision was with a TempSupport; this lets the down command drop
    /// through it.
    /// </summary>
    private bool onTemp;                        // 是否落在临时支撑柱上
    /// <summary>
    /// Allows a single dive per airtime; landing on a support clears it.
    /// </summary>
    private bool isFlyDown;                     // 飞行状态是否已经下落
    /// <summary>
    /// Set by the left command and cleared 0.75 s later by BackToRun; while set, the rightward push
    /// is replaced by a small leftward one.
    /// </summary>
    private bool isBrake;                       // 急停
    /// <summary>
    /// Once set, TriggerEagleTrack spawns no further eagle.
    /// </summary>
    public bool isTracked;                      // 是否被老鹰追踪

    /// <summary>
    /// Wins in the current QTE fight; reset when a fight starts and read by QTEOver to pick death,
    /// partial win or full win.
    /// </summary>
    private int QTEVictoryCount;                // QTE敌人战斗成功次数
    private GameObject qteEnemy;                // QTE敌人

    private Vector3 playerPos;                  // 初始坐标
    /// <summary>
    /// Velocity captured on collision enter, so a landing keeps the horizontal speed it had before
    /// impact.
    /// </summary>
    private Vector2 speedRecord;                // 速度记录（以便于落地时恢复速度）

    public Rigidbody2D playerRd2D;              // 玩家刚体
    private Collider2D playerCollider;          // 碰撞体

    private Camera mainCamera;                  // 主摄像机

    public GameObject mainCameraObj;            // 镜头
    

    public float maxSpeed;                      // 最大速度

    public CameraController cameraCtrl;         // 摄像机控制器
    /// <summary>
    /// Rounds left in a QTE fight; each result in QTEStateChange takes one, and QTEOver puts it
    /// back to 3.
    /// </summary>
    private int QTEcount = 3;
    /// <summary>
    /// Shared game state (gameStart, inQTE, isOver, scoring) that this class both reads and writes.
    /// </summary>
    private GameManager gameManager = GameManager.GetInstance();
    // 控制状态设置
    public enum playerCtrlEnum { up, down, left, right }

    void Awake()    // 数据初始化
    {

    }

    void Start()    // 实际逻辑控制及动作设置
    {
        playerObj = gameObject;
        playerTrans = transform;

        // 获取玩家动画控制器
        playerAnim = GetComponent<Animator>();
        // 获取玩家刚体组件
        playerRd2D = GetComponent<Rigidbody2D>();
        // 找到碰撞器
        playerCollider = GetComponent<Collider2D>();
        // QTE战斗图标
        playerAudio = GetComponent<AudioSource>();
        fightParticle = Instantiate(Resources.Load<GameObject>("Prefabs/FightParticle"));
        fightParticle.SetActive(false);

        // Starting cap: 1.5 plus 0.2 per performance level, e.g. level 3 gives 2.1.
        maxSpeed = 1.5f + PlayerDataCenter.PerformanceLevel * 0.2f;

        // 找到主摄像头
        mainCameraObj = GameObject.Find("MainCamera");
        cameraCtrl = mainCameraObj.transform.GetComponent<CameraController>();
        if (mainCameraObj != null)
        {
            mainCamera = mainCameraObj.GetComponent<Camera>();
        }

        playerRd2D.drag = 0f;
        playerRd2D.gravityScale = 1f;

        gameManager.playerCtrl = this;
    }

    void Update()   // 刷新控制漫游
    {
        #region 玩家动作逻辑处理

        // Movement runs only while the game is started and no QTE is active; a fight freezes the
        // body in place.
        if (gameManager.gameStart && !gameManager.inQTE)
        {
            if (!isBrake)
            {
                playerAnim.SetBool("isBrake", false);
                playerAnim.SetBool("isRun", true);
                // A force of 3 every frame; the clamp further down stops the speed from growing
                // without limit.
                AddForce("RIGHT", 3f);
            }
            else
            {
                // Braking pushes back only while still moving right, so it slows the player
                // without reversing it.
                if (playerRd2D.velocity.x > 0)
                {
                    AddForce("LEFT", 0.1f);
                    playerAnim.SetBool("isBrake", true);
                    playerAnim.SetBool("isRun", false);
                }
            }
            //保证玩家防止突然受到前进阻力倒退
            if (playerRd2D.velocity.x <= 0f && !isDead && gameManager.gameStart && !isBrake)
            {
                // If an obstacle stops or pushes the body back, it is moved forward directly at
                // maxSpeed units per second, so the runner never drifts backward while alive and
                // not braking.
                transform.Translate(Vector3.right * Time.deltaTime * maxSpeed);
            }
        }

        #endregion

        #region 玩家状态判断

        // 计算最大速度（包括成绩、难度系数）
        maxSpeed = 1.5f + PlayerDataCenter.PerformanceLevel * 0.2f + gameManager.totalScore / 15000 * 0.2f;

        // 判断速度是否超过最大速度
        if(playerRd2D.velocity.x >= maxSpeed)
        {
            // Only x is clamped; y stays with gravity and jumps. Example: with a cap of 1.9 and a
            // velocity of (2.4, -1), the result is (1.9, -1).
            playerRd2D.velocity = new Vector3(maxSpeed, playerRd2D.velocity.y, 0f);
        }

        // 将玩家根据距离获得的分数添加到总分里
        gameManager.SetTotalScore(playerTrans.position.x * 10 * (1 + PlayerDataCenter.PerformanceLevel / 4f));

        // 判断玩家下坠状态
        if (playerRd2D.velocity.y < 0 && !isFlyDown && isJump)
        {
            // Falling in a normal jump keeps the jump animation on; a dive has its own isFlyDown
            // animation.
            playerAnim.SetBool("isJump", true);
        }

        #endregion
    }

    // 由触控中心控制（TouchCtrlCenter脚本）
    public void Controller(playerCtrlEnum ctrlCase)
    {
        // Commands are ignored while dead or during a QTE; in a fight, TouchCtrlCenter treats
        // input as answers instead.
        if (isDead || gameManager.inQTE)
            return;
        #region 动作
        // 按键控制
        switch (ctrlCase)
        {
            case playerCtrlEnum.up:
                // One jump per airtime, and none while braking.
                if (isJump || isBrake)
                    return;
                AddForce("UP", 30f);    // 施加向上的力
                isJump = true;
                playerAnim.SetBool("isJump", true);
                AudioCenter.PlayNormalAudio("sound_jump", 1f);
                break;
            case playerCtrlEnum.down:
                // In the air, down dives once with a force of 30 plus 5 per dexterity level, e.g.
                // level 2 gives 40.
                if (isJump && !isFlyDown)
                {
                    isFlyDown = true;
                    AddForce("DOWN", 30 + 5 * PlayerDataCenter.DexterityLevel);
                    playerAnim.SetBool("isFlyDown", true);
                    break;
                }
                // On a temporary support, down turns the player's collider into a trigger so it
                // falls through; OnTriggerExit2D or the next collision makes it solid again.
                if (onTemp)
                {
                    isJump = true;
                    playerCollider.isTrigger = true;
                    playerAnim.SetBool("isJump", true);
                    break;
                }
                break;
            case playerCtrlEnum.left:
                // Braking is allowed only on the ground; BackToRun ends it after 0.75 s.
                if (!isJump)
                {
                    isBrake = true;
                    StartCoroutine(BackToRun());
                }
                break;
            default:
                break;
        }
        #endregion
    }

    // 施加力
    private void AddForce(string forceDirect, float forceValue)
    {
        // Any string other than the four upper-case names is ignored.
        switch (forceDirect)
        {
            case "UP":
                playerRd2D.AddForce(Vector2.up * forceValue);
                break;
            case "LEFT":
                playerRd2D.AddForce(Vector2.left * forceValue);
                break;
            case "RIGHT":
                playerRd2D.AddForce(Vector2.right * forceValue);
                break;
            case "DOWN":
                playerRd2D.AddForce(Vector2.down * forceValue);
                break;
            default:
                break;
        }
    }

    // 重生处理函数
    public void RespawnHandle()
    {
        // Resets to the origin at rest and re-enables the collider that DeadHandle disabled;
        // camera follow is left off.
        isDead = false;
        playerAnim.Play("squirrel-idle");
        playerCollider.isTrigger = false;
        playerTrans.position = new Vector3(0, 0, 0);
        playerRd2D.velocity = new Vector2(0, 0);
        cameraCtrl.cameraFollow = false;
        GetComponent<Collider2D>().enabled = true;

        // 初始速度
        maxSpeed = 1.5f + PlayerDataCenter.PerformanceLevel * 0.2f;
    }

    // 受伤处理
    private void HurtHandle()
    {
        // A hurt does not kill: it shakes the camera, plays a sound and, half a second later,
        // calls TriggerEagleTrack by name, so renaming that method breaks the call.
        cameraCtrl.CameraShake(0.3f);
        AudioCenter.PlayNormalAudio("scared", 1f);
        Invoke("TriggerEagleTrack", 0.5f);
    }

    // 触发老鹰追踪事件
    private void TriggerEagleTrack()
    {
        // Only the first hurt spawns an eagle; touching that eagle is fatal in OnCollisionEnter2D.
        if (isTracked)
            return;
        isTracked = true;
        gameManager.InstantiateObjTool("Prefabs/Role/EnemyEagle");
    }

    // 死亡处理
    private void DeadHandle()
    {
        fightParticle.SetActive(false);
        // Clearing gameStart stops Update's movement, and isOver marks the run as finished.
        gameManager.gameStart = false;
        gameManager.isOver = true;
        isDead = true;
        playerAnim.SetTrigger("DeadHurt");
        // A small upward pop for the death animation; with the collider disabled below, the body
        // then falls through everything.
        playerRd2D.velocity = new Vector2(0, 5);
        cameraCtrl.cameraFollow = false;
        cameraCtrl.CameraShake(1f);

        GetComponent<Collider2D>().enabled = false;
        AudioCenter.PlayMainAudio(false, true);
        AudioCenter.PlayNormalAudio("game_over", 0.7f);

        // The result is set after a 0.3 s delay in ResultSet.
        StartCoroutine(ResultSet());
    }
    private IEnumerator ResultSet()
    {
        yield return new WaitForSeconds(0.3f);
        gameManager.SetResult();
        StopCoroutine(ResultSet());
    }
    private IEnumerator BackToRun()
    {
        yield return new WaitForSeconds(.75f);
        isBrake = false;
        StopCoroutine(BackToRun());
    }

    // 碰撞检测（高级支撑柱及空气墙体）
    public void OnCollisionExit2D(Collision2D collision)
    {
        // Leaving a raised support puts the player in the air, which blocks a new jump until
        // landing. It also restores the gravity that a QTE fight sets to zero.
        if (collision.gameObject.tag == "HardSupport" || collision.gameObject.tag == "TempSupport")
        {
            onTemp = false;
            isJump = true;

            // 从高级支撑柱上脱离时恢复重力
            playerRd2D.gravityScale = 1f;
        }
    }
    // 碰撞检测（地面及青蛙）
    public void OnCollisionEnter2D(Collision2D collision)
    {
        // Any solid contact ends a drop-through that the down command started.
        playerCollider.isTrigger = false;

        // 判断支撑柱类型
        onTemp = collision.gameObject.tag == "TempSupport";
        // 撞击前玩家速度记录
        speedRecord = playerRd2D.velocity;

        // 根据碰撞体类型分类处理
        switch (collision.gameObject.tag)
        {
            // A HardObstacle is always fatal.
            case "HardObstacle":            // 撞到管道直接死亡
                DeadHandle();
                return;
            case "Enemy":                   // 撞到敌人
                {
                    // Enemies are told apart by object name through Contains, so instance names
                    // with suffixes still match.
                    if (collision.gameObject.name.Contains("EnemyEagle")) // 撞到老鹰
                    {
                        DeadHandle();
                        return;
                    }
                    else if (collision.gameObject.name.Contains("EnemyFrog"))
                    {
                        // Falling onto a frog scores 1000 and leaves its collider solid; any other
                        // frog contact hurts.
                        if (playerRd2D.velocity.y < 0)  // 从上落下时踩到青蛙
                        {
                            gameManager.ComputeEventScore(1000);
                            return;
                        }
                        else                            // 撞到青蛙
                        {
                            HurtHandle();
                            collision.gameObject.transform.GetComponent<Collider2D>().isTrigger = true;
                        }
                    }
                    else                                // 撞到其他敌人
                    {
                        HurtHandle();
                    }

                    // After a hurt, the enemy's collider becomes a trigger, so the player passes
                    // through instead of being hurt again.
                    collision.transform.GetComponent<Collider2D>().isTrigger = true;
                }
                return;
            case "QTEEnemy":                // 接触到特定敌人（该敌人会发动QTE）
                {
                    // QTE fights need a performance level of 3 or more; below that, contact is
                    // fatal.
                    if (PlayerDataCenter.PerformanceLevel >= 3) // 如果成绩达到一定程度则发动QTE
                    {
                        QTEVictoryCount = 0;

                        gameManager.inQTE = true;
                        // Zero velocity and zero gravity hold the player still, while inQTE stops
                        // Update's push.
                        playerRd2D.velocity = new Vector2(0,0);
                        playerRd2D.gravityScale = 0f;

                        fightParticle.transform.position = new Vector3(playerTrans.position.x, playerTrans.position.y - .1f, playerTrans.position.z);
                        fightParticle.GetComponent<ParticleSystem>().Play();
                        fightParticle.SetActive(true);
                        AudioCenter.PlayMainAudio(false, false);
                        playerAudio.Play();
                        qteEnemy = collision.gameObject;
                        // The enemy is hidden rather than destroyed, so QTEOver can show it again.
                        qteEnemy.SetActive(false);
                    }
                    else           // 成绩不足则直接死亡
                    {
                        DeadHandle();
                    }
                }
                return;
            // Any other tag goes on to the landing check.
            default:                        // 其他时候为落地时
                break;
        }

        // 落地时处理
        if (isJump && (collision.gameObject.tag == "Support" || collision.gameObject.tag == "TempSupport" || collision.gameObject.tag == "HardSupport"))
        {
            // On landing on any support, dive state is cleared, the pre-impact horizontal speed is
            // kept and vertical speed drops to zero.
            playerCollider.isTrigger = false;

            // 动作设置
            isFlyDown = false;
            playerAnim.SetBool("isFlyDown", false);
            playerAnim.SetTrigger("JumpOverTri");
            // 速度处理
            playerRd2D.velocity = new Vector2(speedRecord.x, 0);
            // 是否起跳判断
            isJump = false;
            playerAnim.SetBool("isJump", false);
        }
    }

    // QTE转换处理函数
    public void QTEStateChange(bool isSucceed = false)
    {
        // Each result uses one of three rounds. A success adds 10 rewards and 500 event score, and
        // ends the fight when rounds reach zero. A failure takes off 10 rewards and slides the
        // head icon 1 unit left over 0.7 s; a last-round failure ends the fight only once that
        // slide completes.
        QTEcount--;
        GameObject headIcon = fightParticle.transform.GetChild(0).gameObject;
        if (isSucceed)      // QTE操作成功
        {
            QTEVictoryCount++;
            gameManager.SetRewardData(10);
            gameManager.ComputeEventScore(500);
            if (QTEcount <= 0)  // 战斗结束
            {
                QTEOver();
            }
        }
        else              // QTE操作失败
        {
            headIcon.SetActive(true);
            AudioCenter.PlayNormalAudio("scared", 1f);
            headIcon.transform.DOLocalMoveX(headIcon.transform.localPosition.x - 1f, 0.7f).OnComplete(() =>
            {
                // Putting the icon back at its local origin makes the next failure start its slide
                // from the same spot.
                headIcon.transform.localPosition = new Vector3(0, 0, 0);
                headIcon.SetActive(false);
                if (QTEcount <= 0)
                {
                    QTEOver();
                }
            } );
            gameManager.SetRewardData(-10);
        }
    }

    public void QTEOver()
    {
        // Outcome depends on wins: none kills the player and shows the enemy again; one or two
        // show it with its collider off, so it cannot start another fight; three leave it hidden.
        playerAudio.Stop();
        AudioCenter.PlayMainAudio(true, false);
        // Rounds reset for the next fight.
        QTEcount = 3;
        playerRd2D.gravityScale = 1f;
        // QTE结束并且没有获得胜利
        if (QTEVictoryCount <= 0)
        {
            DeadHandle();
            qteEnemy.SetActive(true);
        }
        else if (QTEVictoryCount > 0 && QTEVictoryCount < 3) // 有获得部分胜利           
        {
            qteEnemy.SetActive(true);
            qteEnemy.GetComponent<Collider2D>().enabled = false;
        }
        fightParticle.GetComponent<ParticleSystem>().Stop();
        fightParticle.SetActive(false);
        gameManager.inQTE = false;
    }

    // 碰撞检测（地面）
    void OnCollisionStay2D(Collision2D collision)
    {
        // Resting contact with zero vertical speed also counts as landed, whatever the contact's
        // tag.
        if (playerRd2D.velocity.y == 0)
        {
            playerAnim.SetBool("isJump", false);
            playerAnim.SetTrigger("JumpOverTri");
            isJump = false;
        }
    }

    // 触发检测（核管道）
    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Entering any trigger makes the player's own collider solid again.
        playerCollider.isTrigger = false;

        // A SoftObstacle hurts but does not kill.
        if (collision.tag == "SoftObstacle")
        {
            HurtHandle();
        }
    }

    public void OnTriggerStay2D(Collider2D collision)
    {

    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving a support after dropping through it restores solid collision.
        if (collision.tag == "TempSupport" || collision.tag == "HardSupport")
        {
            playerCollider.isTrigger = false;
        }
    }
}
