/*
 * Makes the camera follow the player once the game has started, easing toward a point above the
 * player and, outside QTE, ahead of it, with height clamped at zero. Start registers the camera
 * with AudioCenter and the shared GameManager so other scripts can reach it. CameraShake adds a
 * short DOTween shake on demand.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 摄像机控制类
/// </summary>
public class CameraController : MonoBehaviour {
    public bool cameraFollow = true;
    
    private Transform playerTrans;
    private Transform cameraTrans;
    private Vector3 playerPos;
    private Vector3 vectorOffset;
    private Tweener cameraShake;

    /// <summary>
    /// 单例模式的游戏管理器
    /// </summary>
    private GameManager gMgr;

    // Use this for initialization
	void Start () {
        AudioCenter.mainCamera = gameObject;
        cameraFollow = false;

        cameraTrans = GetComponent<Transform>();
        // An object tagged Player must exist when the camera starts.
        playerTrans = GameObject.FindWithTag("Player").transform;
        gMgr = GameManager.GetInstance();
        gMgr.cameraCtrl = this;
    }
	
	// Update is called once per frame
	void Update () {
        //修正摄像机与玩家之间的位置关系，令摄像机始终位于玩家右上方
        if(gMgr.gameStart) {
            if (gMgr.inQTE) {
                playerPos = playerTrans.position;
                // MoveTowards caps each frame's step at 0.2 units whatever the frame time; during
                // QTE the camera centres on the player's x instead of sitting 3.5 units ahead.
                cameraTrans.position = Vector3.MoveTowards(cameraTrans.position, new Vector3(playerPos.x, playerPos.y + 2.0f, cameraTrans.position.z), 0.2f);
                // The camera never goes below y 0, even when the player falls lower.
                if(cameraTrans.position.y < 0) {
                    cameraTrans.position = new Vector3(cameraTrans.position.x, 0, cameraTrans.position.z);
                }
            } else {
                playerPos = playerTrans.position;
                cameraTrans.position = Vector3.MoveTowards(cameraTrans.position, new Vector3(playerPos.x + 3.5f, playerPos.y + 2.0f, cameraTrans.position.z), 0.2f);
                if (cameraTrans.position.y < 0) {
                    cameraTrans.position = new Vector3(cameraTrans.position.x, 0, cameraTrans.position.z);
                }
            }
        }
	}

    /// <summary>
    /// 摄像机抖动的特效
    /// </summary>
    /// <param name="shakeStrength"></param>
    public void CameraShake(float shakeStrength = 1.0f) {
        // Shakes for 0.2 seconds with vibrato 30 and randomness 90; the last argument fades the
        // shake out.
        cameraShake = cameraTrans.DOShakePosition(0.2f, shakeStrength, 30, 90, false, true);
        cameraShake.OnComplete(() => {
            cameraShake.Kill();
        });
    }
}
