/*
 * Runs a bubble that spins and drifts 15 units left over 20 seconds, then destroys itself when the
 * spin ends or when it touches the Player.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 小青蛙吐泡泡脚本
/// </summary>
public class Bubble : MonoBehaviour {

    private float bubbleTimer = 3f;
    private Tweener rotateTween;

    // Use this for initialization
    void Start () {
        // The 3 on the field is overwritten here, so both tweens run 20 seconds and end together.
        bubbleTimer = 20f;
        rotateTween = transform.DOLocalRotate(new Vector3(0f, 0f, 720), bubbleTimer, RotateMode.LocalAxisAdd);
        transform.DOMoveX(transform.position.x - 15f, bubbleTimer);
        rotateTween.OnComplete(() => {
            Destroy(gameObject);
        });
    }
	
	// Update is called once per frame
	void Update () {
        
    }

    //处理碰撞逻辑
    void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.tag == "Player") {
            Destroy(gameObject);
        }
    }
}
