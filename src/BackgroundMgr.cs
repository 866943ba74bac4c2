/*
 * Scrolls two cloud objects left at 0.3 units per second and wraps each from local x -15 back to
 * 15, so the pair loops endlessly.
 */
using UnityEngine;
using DG.Tweening;

public class BackgroundMgr : MonoBehaviour {
    public GameObject cloud1;
    public GameObject cloud2;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        //云朵背景的循环移动
        cloud1.transform.Translate(Vector3.left * 0.3f * Time.deltaTime);
        cloud2.transform.Translate(Vector3.left * 0.3f * Time.deltaTime);
        // Only x is reset and y and z are kept; any overshoot is discarded, so a cloud at -15.01
        // jumps to exactly 15.
        if (cloud1.transform.localPosition.x <= -15) {
            cloud1.transform.localPosition = new Vector3(15, cloud1.transform.localPosition.y, cloud1.transform.localPosition.z);
        }
        if (cloud2.transform.localPosition.x <= -15) {
            cloud2.transform.localPosition = new Vector3(15, cloud2.transform.localPosition.y, cloud2.transform.localPosition.z);
        }

    }
}
