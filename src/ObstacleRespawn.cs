using UnityEngine;

/// <summary>
/// 障碍物重生脚本
/// </summary>
public class ObstacleRespawn : MonoBehaviour {
    public GameObject needObject;
    public float internalTime;//重新生成时间
    private float timer = 0;

    // Use this for initialization
	void Start () {
        timer = internalTime;
	}
	
	// Update is called once per frame
	void Update () {
        timer -= Time.deltaTime;
        //定时生成障碍物，这样可以在障碍物收集到的时候重新回复
        if (timer <= 0) {
            timer = internalTime;
            if (needObject != null) {
                GameObject newObj = Instantiate(needObject);
                newObj.transform.SetParent(this.gameObject.transform);
                newObj.transform.localPosition = new Vector2(Random.Range(0, 13), 15);
            }
        }
	}
}
