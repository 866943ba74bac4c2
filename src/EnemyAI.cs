/*
 * Patrols an enemy between the points in patrolPos, choosing a random point on each arrival and
 * flipping the sprite to face the direction of travel. On start, one enemy in three removes
 * itself; the rest are placed at a random x between the first two points.
 */
using UnityEngine;

/// <summary>
/// 敌人AI脚本
/// </summary>
public class EnemyAI : MonoBehaviour {
    public Vector2[] patrolPos;
    public float moveSpeed;
    
    private Vector2 curTargetPos;
    private int randomNum;

    // Use this for initialization
	void Start () {
        //保证一个随机产生的敌人
        randomNum = Random.Range(0, 3);
        if (randomNum == 1) {
            Destroy(gameObject);
        } else {
            if (patrolPos.Length >= 2) {
                // The y comes from the first point only.
                curTargetPos = new Vector2(Random.Range(patrolPos[0].x * 100, patrolPos[1].x * 100) / 100, patrolPos[0].y);
                transform.localPosition = curTargetPos;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (patrolPos.Length <= 0) {
            return;
        }

        //巡逻路线移动敌人
        if (Mathf.Abs(transform.localPosition.x - curTargetPos.x) == 0) {
            curTargetPos = patrolPos[Random.Range(0, patrolPos.Length)];
            if (Mathf.Abs(transform.localPosition.x - curTargetPos.x) != 0) {
                // The sign of current x minus target x sets scale.x: at x 2 heading to 5 this
                // gives (2-5)/3 = -1, so scale.x turns negative with its size kept.
                transform.localScale = new Vector3(((transform.localPosition.x - curTargetPos.x) / Mathf.Abs(transform.localPosition.x - curTargetPos.x)) * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
            }
        } else {
            transform.localPosition = Vector2.MoveTowards(transform.localPosition, curTargetPos, Time.deltaTime * moveSpeed);
        }
    }
}
