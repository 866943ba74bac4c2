/*
 * Turns W/A/S/D presses and single-finger swipes into player commands or QTE answers. Outside a
 * QTE, up, down and left go to PlayerController.Controller; right has no movement command. During
 * a QTE, Update waits out a 1 s cooldown, then shows a random arrow through SetQTETip and opens a
 * 1 s answer window. A matching direction inside the window is a success and any other direction a
 * failure. QTEHandleSucceed closes the window, restarts the cooldown, hides the arrow and passes
 * the result to PlayerController.QTEStateChange; if no answer comes, the arrow's tween reports a
 * failure on its own.
 */
using DG.Tweening;
using UnityEngine;

public class TouchCtrlCenter : MonoBehaviour
{
    private PlayerController playerCtrl;
    private bool touchBegin = false;
    /// <summary>
    /// Index of the arrow shown, 0 to 3, compared against qteDirectCase values.
    /// </summary>
    private int qteDirect;
    private Tweener arrowTween;
    public UICenter uiCenter;
    private GameManager gMgr = GameManager.GetInstance();
    /// <summary>
    /// qteTimer is the answer time left, and at 0 no window is open; qteCD is the pause before the
    /// next arrow, 1 s at the start and again after each answer.
    /// </summary>
    private float qteTimer = 0f, qteCD = 1f;
    /// <summary>
    /// The values match the Random.Range(0, 4) draw and the rotations in SetQTETip.
    /// </summary>
    private enum qteDirectCase{ RightTip = 3, UpTip = 0, DownTip = 1, LeftTip = 2 }

    // Start is called before the first frame update
    void Start()
    {
        playerCtrl = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        uiCenter = GameObject.Find("MainCanvas").GetComponent<UICenter>();
    }

    // Update is called once per frame
    void Update()
    {
        #region 获取按键输入

        // A
        if (Input.GetKeyDown(KeyCode.A))
        {
            // In a QTE, a press counts only while a window is open and is ignored during the
            // cooldown; outside a QTE it drives the player.
            if (gMgr.inQTE && qteTimer > 0)
            {
                if (qteDirect == (int)qteDirectCase.LeftTip)
                    QTEHandleSucceed(true);
                else
                    QTEHandleSucceed(false);
            }
            else if(!gMgr.inQTE)
                playerCtrl.Controller(PlayerController.playerCtrlEnum.left);
        }
        // D
        if (Input.GetKeyDown(KeyCode.D) && gMgr.inQTE && qteTimer > 0)
        {
            // D only answers QTE arrows and does nothing outside a fight.
            if (qteDirect == (int)qteDirectCase.RightTip)
                QTEHandleSucceed(true);
            else
                QTEHandleSucceed(false);
        }
        // S
        if (Input.GetKeyDown(KeyCode.S))
        {
            if (gMgr.inQTE && qteTimer > 0)
            {
                if (qteDirect == (int)qteDirectCase.DownTip)
                    QTEHandleSucceed(true);
                else
                    QTEHandleSucceed(false);
            }
            else if (!gMgr.inQTE)
                playerCtrl.Controller(PlayerController.playerCtrlEnum.down);
        }
        // W
        if (Input.GetKeyDown(KeyCode.W))
        {
            if (gMgr.inQTE && qteTimer > 0)
            {
                if (qteDirect == (int)qteDirectCase.UpTip)
                    QTEHandleSucceed(true);
                else
                    QTEHandleSucceed(false);
            }
            else if (!gMgr.inQTE)
                playerCtrl.Controller(PlayerController.playerCtrlEnum.up);
        }

        /* Touch */
        if(Input.touchCount == 1)
        {
            // 点击时
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                // A swipe is armed when the touch begins and disarmed after the first direction it
                // fires, so one swipe gives a single command however many Moved frames follow.
                touchBegin = true;
            }


            // 手指在屏幕移动时判断方向
            if (Input.touches[0].phase == TouchPhase.Moved)
            {
                // Direction is judged from this frame's finger movement. The dominant axis wins
                // and must pass a threshold scaled to the screen using integer division, e.g.
                // 1920/300 = 6 pixels vertically and 1080/450 = 2 pixels horizontally.
                float moveX = Input.touches[0].deltaPosition.x;
                float moveY = Input.touches[0].deltaPosition.y;
                if (touchBegin)
                {
                    // 角色向上移动
                    if (Mathf.Abs(moveX) < Mathf.Abs(moveY) && moveY > Screen.height / 300)
                    {
                        if (gMgr.inQTE && qteTimer > 0)
                        {
                            if (qteDirect == (int)qteDirectCase.UpTip)
                                QTEHandleSucceed(true);
                            else
                                QTEHandleSucceed(false);
                        }
                        else if (!gMgr.inQTE)
                            playerCtrl.Controller(PlayerController.playerCtrlEnum.up);
                        touchBegin = false;
                    }

                    // 角色向下移动
                    if (Mathf.Abs(moveX) < Mathf.Abs(moveY) && moveY < -Screen.height / 300)
                    {
                        if (gMgr.inQTE && qteTimer > 0)
                        {
                            if (qteDirect == (int)qteDirectCase.DownTip)
                                QTEHandleSucceed(true);
                            else
                                QTEHandleSucceed(false);
                        }
                        else if (!gMgr.inQTE)
                            playerCtrl.Controller(PlayerController.playerCtrlEnum.down);
                        touchBegin = false;
                    }

                    // 角色向左移动
                    if (Mathf.Abs(moveX) > Mathf.Abs(moveY) && moveX < -Screen.width / 450)
                    {
                        if (gMgr.inQTE && qteTimer > 0)
                        {
                            if (qteDirect == (int)qteDirectCase.LeftTip)
                                QTEHandleSucceed(true);
                            else
                                QTEHandleSucceed(false);
                        }
                        else if (!gMgr.inQTE)
                            playerCtrl.Controller(PlayerController.playerCtrlEnum.left);
                        touchBegin = false;
                    }

                    //角色向右移动
                    if (Mathf.Abs(moveX) > Mathf.Abs(moveY) && moveX > Screen.width / 450)
                    {
                        // A right swipe only answers QTE arrows.
                        if (gMgr.inQTE && qteTimer > 0)
                        {
                            if (qteDirect == (int)qteDirectCase.RightTip)
                                QTEHandleSucceed(true);
                            else
                                QTEHandleSucceed(false);
                        }
                        touchBegin = false;
                    }
                }
            }
            
        }
        #endregion

        // QTE提示计时处理
        if (gMgr.inQTE)
        {
            // The cooldown runs first and returns early, so the window timer does not move until
            // it ends.
            if(qteCD > 0)
            {
                qteCD -= Time.deltaTime;
                return;
            }

            if (qteTimer <= 0)
            {
                // Without a UICenter no arrow is drawn, but the window still opens.
                if (uiCenter != null)
                {
                    // Random.Range with int arguments excludes the upper bound, so this gives 0 to
                    // 3.
                    int qteNum = Random.Range(0, 4);
                    qteDirect = qteNum;
                    SetQTETip(qteNum);
                }

                // Opens a 1 s window; if it runs out with no answer, the next frame draws a new
                // arrow.
                qteTimer = 1f;
            }
            else
            {
                qteTimer -= Time.deltaTime;
            }
        }
    }

    // 处理QTE结果
    private void QTEHandleSucceed(bool isSucceed)
    {
        // A failure stops the player's fight sound and shakes the camera; after either result, the
        // window closes and the 1 s cooldown restarts.
        if (!isSucceed)
        {
            playerCtrl.playerAudio.Stop();
            playerCtrl.cameraCtrl.CameraShake(1f);
        }
        qteTimer = 0;
        qteCD = 1f;
        // Killing the tween keeps its OnComplete from reporting a second failure for an arrow that
        // was already answered.
        arrowTween.Kill();
        uiCenter.tipArrow.SetActive(false);
        playerCtrl.QTEStateChange(isSucceed);
    }

    // 设置QTE提示
    public void SetQTETip(int directCase)
    {
        // Each arrow restarts the player's fight sound, which a failure stops.
        playerCtrl.playerAudio.Play();
        // The rotations assume the arrow art points up: 0 is up, 180 down, -90 right and 90 left.
        switch (directCase)
        {
            case (int)qteDirectCase.UpTip:
                uiCenter.tipArrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
            case (int)qteDirectCase.DownTip:
                uiCenter.tipArrow.transform.localRotation = Quaternion.Euler(0, 0, 180);
                break;
            case (int)qteDirectCase.RightTip:
                uiCenter.tipArrow.transform.localRotation = Quaternion.Euler(0, 0, -90);
                break;
            case (int)qteDirectCase.LeftTip:
                uiCenter.tipArrow.transform.localRotation = Quaternion.Euler(0, 0, 90);
                break;
            default:
                break;
        }
        uiCenter.tipArrow.SetActive(true);
        // The arrow grows from zero height over 0.2 s and then shakes for 0.8 s, matching the 1 s
        // window; if the shake finishes, no answer came and a failure is reported.
        uiCenter.tipArrow.transform.localScale = new Vector3(1, 0, 1);
        arrowTween = uiCenter.tipArrow.transform.DOScaleY(1, .2f).OnComplete(() =>
        {
            arrowTween = uiCenter.tipArrow.transform.DOShakeRotation(.8f,15f,70).OnComplete(() =>
            {
                QTEHandleSucceed(false);
            });
        });    
    }
}
