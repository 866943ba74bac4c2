/*
 * A collectible that, when the player touches its trigger, hides itself and adds 1 reward and 100
 * reward score through GameManager; one flagged isRandom is destroyed at start with even odds.
 */
using UnityEngine;

public class Reward : MonoBehaviour
{
    public bool isRandom;

    private GameManager gameManager = GameManager.GetInstance();


    void Start()
    {
        // 如果是路上随机生成的奖励就判定是否存活
        if (isRandom)
        {
            if (Random.Range(0, 2) == 1)
            {
                Destroy(gameObject);
            }
        }
    }

    void Update()
    {

    }

    // 触发器检测
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // 碰撞到玩家
        if (collision.tag == "Player")
        {
            gameObject.SetActive(false);
            gameManager.SetRewardData(1);
            gameManager.ComputeRewardScore(100);
        }
    }
}
