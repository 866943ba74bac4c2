/*
 * Estimates frames per second as frames counted over elapsed time, restarting the sample after 120
 * frames.
 */
using UnityEngine;

public class GameSetting : MonoBehaviour {
    private static float frameCount = 0;
    private static float passedTime = 0;

	// Use this for initialization
	void Start () {
        frameCount = 0;
        passedTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
        frameCount++;
        passedTime += Time.deltaTime;
        if (frameCount > 120) {
            frameCount = 0;
            passedTime = 0;
        }
    }

    public static float GetFPS() {
        // With 60 frames in 1.0 seconds this returns 60; just after a reset it returns 0.
        return passedTime > 0 ? frameCount / passedTime : 0;
    }
}
