/*
 * Holds one lazily created shared state for a run: scores, game flags, the combo multiplier, the
 * UI, player and camera controllers, and the objects spawned through it. Scoring flows from
 * ComputeRewardScore into ComputeEventScore, and SetTotalScore then adds the base score.
 * StartGame, SetResult and ResetGame move between start, play and result panels through
 * ResetUIPanel. Lasting values such as reward count, best score and attribute levels live in
 * PlayerDataCenter. uiCenter and playerCtrl must be set before scoring or panel methods run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏管理器，单例模式
/// </summary>
public class GameManager {
    public int totalScore = 0;
    public float eventScore = 0;
    public float baseScore = 0;

    private static GameManager _instance;

    public bool gameStart = false;
    public bool inQTE = false;//是否处于QTE中
    public bool isOver = false;//游戏是否已结束
    public int comboTimes = 1;
    public UICenter uiCenter;
    public PlayerController playerCtrl;
    public CameraController cameraCtrl;
    public List<GameObject> objList = new List<GameObject>();

	/// <summary>
	/// Created on the first call and reused afterwards, so every script that asks sees the same
	/// state.
	/// </summary>
	public static GameManager GetInstance() {
        if (_instance == null) {
            _instance = new GameManager();
        }
        return _instance;
    }

    /// <summary>
    /// 计算松鼠收集到物品的得分
    /// </summary>
    /// <param name="scoreValue"></param>
    public void ComputeRewardScore(int scoreValue = 0) {
        // Only rewards use the combo multiplier: a 10 point item at comboTimes 3 adds 30 to
        // eventScore.
        ComputeEventScore(scoreValue * comboTimes);
        uiCenter.ShowRewardCombo(true);
    }

    /// <summary>
    /// 计算松鼠的得分
    /// </summary>
    /// <param name="scoreValue"></param>
    public void ComputeEventScore(int scoreValue = 0) {
        eventScore += scoreValue;
        uiCenter.ShowDataOnTop(scoreValue, false);
        AudioCenter.PlayerRewardAudio(playerCtrl.transform.position);
    }

    /// <summary>
    /// 获取松鼠整局最终的得分
    /// </summary>
    /// <param name="baseScore"></param>
    public void SetTotalScore(float baseScore) {
        // The float sum is truncated: base 120.7 plus event 30 gives 150. The score text updates
        // only while the game is running.
        totalScore = (int)(baseScore + eventScore);
        if (gameStart) {
            UtilCollection.SetTextValue("scoreText", totalScore.ToString());
        }
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame() {
        // gameStart is set before ResetUIPanel, so the main panel shows and the start panel hides.
        gameStart = true;
        AudioCenter.PlayMainAudio(true);
        SetRewardData(0);
        ResetUIPanel();
    }

    /// <summary>
    /// 判断游戏结束的结算界面展示
    /// </summary>
    public void SetResult() {
        // The result panel appears only if isOver is already true when this runs.
        ResetUIPanel();
        UtilCollection.SetTextValue("finalScore", totalScore.ToString());
        // totalScore / 500 is integer division done before the multiplier: 1250 gives 2, and with
        // WisdomLevel 2 that becomes 2 * 1.5 = 3.
        int addNum = (int)Mathf.Floor(totalScore / 500 * (1 + (PlayerDataCenter.WisdomLevel/4f)));//最大倍数为(1+10/4)
        UtilCollection.SetTextValue("pineconeRewardNum", "x " + addNum.ToString());
        SetRewardData(addNum);

        if(totalScore > PlayerDataCenter.TheHighestScore) {
            PlayerDataCenter.TheHighestScore = totalScore;
        }
        UtilCollection.SetTextValue("txt_highestscore", PlayerDataCenter.TheHighestScore.ToString());
        // Each finished run lowers every decay counter by one.
        SetDecayCountdown();
    }

    /// <summary>
    /// 设置奖励道具数据
    /// </summary>
    /// <param name="addNum"></param>
    public void SetRewardData(int addNum = 0) {
        int rewardNum = PlayerDataCenter.RewardNum;
        rewardNum += addNum;
        PlayerDataCenter.RewardNum = rewardNum;
        UtilCollection.SetTextValue("pineconeNum", rewardNum.ToString());
    }

    /// <summary>
    /// 设置动态变化倒计时
    /// </summary>
    public void SetDecayCountdown() {
        PlayerDataCenter.PerformanceDecay--;
        PlayerDataCenter.DexterityDecay--;
        PlayerDataCenter.WisdomDecay--;
        // Once a counter reaches zero or below, its level drops by one on every run, but never
        // below 0, because the counter keeps falling.
        if(PlayerDataCenter.PerformanceDecay <= 0 && PlayerDataCenter.PerformanceLevel > 0) {
            PlayerDataCenter.PerformanceLevel--;
        }
        if(PlayerDataCenter.DexterityDecay <= 0 && PlayerDataCenter.DexterityLevel > 0) {
            PlayerDataCenter.DexterityLevel--;
        }
        if (PlayerDataCenter.WisdomDecay <= 0 && PlayerDataCenter.WisdomLevel > 0) {
            PlayerDataCenter.WisdomLevel--;
        }
    }

    /// <summary>
    /// 重置游戏，将游戏从结算界面回到开始界面
    /// </summary>
    public void ResetGame() {
        SetRewardData(0);

        GameObject player = GameObject.FindWithTag("Player");
        GameObject mainCamera = GameObject.FindWithTag("MainCamera");
        // The player returns to the origin and the camera to (0, 10, -10); playerCtrl is fetched
        // from the Player object if it was never assigned.
        player.transform.position = new Vector3(0, 0, 0);
        mainCamera.transform.position = new Vector3(0, 10, -10);
        if(playerCtrl == null) {
            playerCtrl = player.GetComponent<PlayerController>();
        }
        playerCtrl.isTracked = false;

        MapManager mMgr = mainCamera.GetComponent<MapManager>();
        // Maps are cleared before ResetPos, so the next piece spawns from the fresh start
        // position.
        mMgr.ClearAllMap();
        mMgr.ResetPos();

        totalScore = 0;
        eventScore = 0;
        gameStart = false;
        isOver = false;
        if (playerCtrl.isDead) {
            playerCtrl.RespawnHandle();
        }

        // Walking backwards keeps indices valid during removal; entries already destroyed are just
        // dropped.
        for (int i = objList.Count - 1; i >= 0; i--) {
            if (objList[i] != null) {
                GameObject.Destroy(objList[i]);
            }
            objList.RemoveAt(i);
        }
        objList.Clear();

        ResetUIPanel();
    }

    /// <summary>
    /// 将玩家面板UI重置
    /// </summary>
    public void ResetUIPanel() {
        uiCenter.SetResultPanel(isOver);
        // The start panel shows only when the game is neither running nor over.
        uiCenter.SetStartPanel(!gameStart && !isOver);
        uiCenter.SetMainPanel(gameStart);
        uiCenter.ResetLevelImg();
        uiCenter.ShowRewardCombo(false);
    }

    /// <summary>
    /// 玩家等级提升时需要做的事件
    /// </summary>
    /// <param name="propertyDic"></param>
    public void LevelUpEventAction(Dictionary<string,int> propertyDic) {
        foreach(var item in propertyDic) {
            switch (item.Key) {
                case "performance":
                    PlayerDataCenter.PerformanceLevel = item.Value;
                    // Each level change resets that attribute's decay counter to 4 runs; unknown
                    // keys are ignored.
                    PlayerDataCenter.PerformanceDecay = 4;
                    break;
                case "dexterity":
                    PlayerDataCenter.DexterityLevel = item.Value;
                    PlayerDataCenter.DexterityDecay = 4;
                    break;
                case "wisdom":
                    PlayerDataCenter.WisdomLevel = item.Value;
                    PlayerDataCenter.WisdomDecay = 4;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 自定义游戏实例化物体方法，可以一定程度上防止内存问题
    /// </summary>
    /// <param name="objectPath"></param>
    /// <returns></returns>
    public GameObject InstantiateObjTool(string objectPath) {
        // Objects destroyed elsewhere compare equal to null in Unity, so pruning them first keeps
        // the list to live objects plus the new one.
        ClearDestroyedInstObj();

        GameObject newObj = GameObject.Instantiate(Resources.Load<GameObject>(objectPath));
        objList.Add(newObj);
        return newObj;
    }

    /// <summary>
    /// 清除已经达到条件进行销毁的物品
    /// </summary>
    public void ClearDestroyedInstObj() {
        for(int i = objList.Count - 1; i >= 0; i--) {
            if(objList[i] == null) {
                objList.RemoveAt(i);
            }
        }
    }
}
