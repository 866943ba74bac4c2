/*
 * Makes a platform one-way. Its collider stays a trigger so the player passes through from below,
 * and becomes solid only while the player is at or above it and not moving up.
 */
using UnityEngine;

/// <summary>
/// 路径触发检查脚本，检测ep进入和出碰撞体之后的正确处理
/// </summary>
public class PathTriggerCheck : MonoBehaviour {
    private GameObject player;
    private PlayerController playerCtrl;

    // Use this for initialization
    void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
        playerCtrl = player.GetComponent<PlayerController>();
        GetComponent<Collider2D>().isTrigger = true;
    }
	
	// Update is called once per frame
	void Update () {
        // A player rising through the platform keeps it passable; landing from above with y
        // velocity at or below 0 makes it solid.
        if(player.transform.position.y >= transform.position.y && playerCtrl.playerRd2D.velocity.y <= 0) {
            GetComponent<Collider2D>().isTrigger = false;
        } else {
            GetComponent<Collider2D>().isTrigger = true;
        }
	}
    
    /// <summary>
    /// 期间使用OnTriggerEnter2D方法进不去！所以使用退出时的事件触发
    /// </summary>
    /// <param name="collision"></param>
    void OnTriggerExit2D(Collider2D collision) {
        // A player leaving the trigger at or above the platform also makes it solid at once.
        if (collision.tag == "Player" && player.transform.position.y >= transform.position.y) {
            GetComponent<Collider2D>().isTrigger = false;
        }
    }
}
