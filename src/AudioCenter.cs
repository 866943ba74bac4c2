/*
 * Plays game sounds through static helpers. Reward and named effects are loaded from the Sounds
 * resource folder and played as one-shot clips at a world position. Background music is driven
 * through a scene object named AudioSource. Named effects play at the position of mainCamera,
 * which must be assigned before PlayNormalAudio is called.
 */
using UnityEngine;

/// <summary>
/// 游戏音效控制类
/// </summary>
public class AudioCenter : MonoBehaviour {

    /// <summary>
    /// CameraController.Start assigns this, and PlayNormalAudio reads its transform, so that camera
    /// must have started before any named effect plays.
    /// </summary>
    public static GameObject mainCamera;

    /// <summary>
    /// 玩家获取奖励时播放音效
    /// </summary>
    /// <param name="position"></param>
    public static void PlayerRewardAudio(Vector3 position) {
        AudioClip clip = Resources.Load<AudioClip>("Sounds/sound_get");
        if (clip != null) {
            // A missing clip is skipped silently; otherwise it plays once at volume 0.8 at the
            // given world point.
            AudioSource.PlayClipAtPoint(clip, position, 0.8f);
        }
    }

    /// <summary>
    /// 播放背景音乐，可以控制音乐播放和停止
    /// </summary>
    /// <param name="isPlay"></param>
    /// <param name="isStop"></param>
    public static void PlayMainAudio(bool isPlay, bool isStop = false) {
        AudioSource mainAudio = GameObject.Find("AudioSource").GetComponent<AudioSource>();
        if (mainAudio != null) {
            // A MusicActiveMark of 1 overrides both flags and always stops the music, so isPlay
            // has no effect while it is set.
            if (PlayerDataCenter.MusicActiveMark == 1) {
                mainAudio.Stop();
                return;
            }

            if (isPlay) {
                mainAudio.Play();
                return;
            }

            if (isStop) {
                mainAudio.Stop();
                return;
            }

            // With neither flag set, the music is paused rather than stopped.
            mainAudio.Pause();
        }
    }

    /// <summary>
    /// 播放音效，需要传入音乐名字
    /// </summary>
    /// <param name="clipName"></param>
    /// <param name="volume"></param>
    public static void PlayNormalAudio(string clipName, float volume = 1) {
        AudioClip clip = Resources.Load<AudioClip>("Sounds/" + clipName);
        if (clip != null) {
            AudioSource.PlayClipAtPoint(clip, mainCamera.transform.position, volume);
        }        
    }
}
