/*
 * Drives the game's on-screen UI: it finds the panels by name, wires their buttons, runs the combo
 * countdown and shows floating reward numbers. Start locates the panels and registers every click
 * handler, then hands control to the game manager through ResetGame. The level-up screen shares
 * three pieces of state: levelImgDic holds the star images per property, propertyDic holds the
 * pending target levels, and totalLevelConsume holds their summed cost. A star click updates
 * propertyDic and recomputes the cost, and the confirm button either spends the reward count or
 * shows a short "not enough" tip. Update drains comboTimer each frame, and ShowRewardCombo refills
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class UICenter : MonoBehaviour {
    #region 成员属性
    /// <summary>
    /// Reward cost of the pending upgrades in propertyDic, rebuilt from zero by ComputeLevelConsume
    /// and deducted on confirm.
    /// </summary>
    private int totalLevelConsume;
    /// <summary>
    /// Seconds left in the current combo window; a value of zero or below makes Update close the
    /// combo panel.
    /// </summary>
    private float comboTimer;
    /// <summary>
    /// Full length of the combo window, used to refill comboTimer and to scale the progress bar;
    /// SetMainPanel overwrites it from the wisdom level.
    /// </summary>
    public float comboTime = 3f;

    private GameManager gMgr = GameManager.GetInstance();

    private GameObject startPanel;
    private GameObject resultPanel;
    private GameObject hideTip;
    private GameObject panelManual;
    private GameObject mainPanel;
    private GameObject panelTimer;
    private GameObject panelSpeedreward;
    private GameObject timeImg;
    public GameObject rewardTip;
    public GameObject tipArrow;
    private GameObject panelPause;
    private GameObject highestObj;

    private Button confirmBtn;

    private Transform[] childrenTrans;
    private Transform playerTrans;

    private Tweener tipTween;

    /// <summary>
    /// Star images per property key ("performance", "dexterity", "wisdom"), in child order, so list
    /// index n is level n+1.
    /// </summary>
    private Dictionary<string, List<GameObject>> levelImgDic = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// Pending target level per property chosen on the start panel; a key is absent until one of
    /// its stars is clicked.
    /// </summary>
    private Dictionary<string, int> propertyDic = new Dictionary<string, int>();
    #endregion

    #region Mono
    private void Awake()
    {
        // Collected once here; GetComponentsInChildren skips inactive children, so Start can only
        // find panels that are active at this point.
        childrenTrans = gameObject.GetComponentsInChildren<Transform>();
        AudioCenter.PlayMainAudio(true);
        tipArrow.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        rewardTip.SetActive(false);
        // Registers this instance with the game manager, which calls back into the panel setters
        // and ShowRewardCombo.
        gMgr.uiCenter = this;

        // GameObject.Find returns only active objects, so each panel is looked up before it is
        // hidden; reversing the order would leave the reference null.
        panelManual = GameObject.Find("manual_bg");
        panelManual.SetActive(false);
        panelSpeedreward = GameObject.Find("panel_speedtimes");
        panelTimer = GameObject.Find("panel_rewardtime");
        timeImg = GameObject.Find("img_progress");

        hideTip = GameObject.Find("not_enough_tip");
        hideTip.SetActive(false);

        panelPause = GameObject.Find("panel_pause");
        panelPause.SetActive(false);

        highestObj = GameObject.Find("score_highest");

        foreach (Transform tra in childrenTrans)
        {
            if (tra.name == "StartPanel")
            {
                startPanel = tra.gameObject;
            }

            if(tra.name == "ResultPanel")
            {
                resultPanel = tra.gameObject;
            }

            if (tra.name == "MainPanel")
            {
                mainPanel = tra.gameObject;
            }
        }

        if (resultPanel != null)
        {
            resultPanel.GetComponentInChildren<Button>().onClick.AddListener(() =>
            {
                gMgr.ResetGame();
            });
        }

        if(startPanel != null)
                {
            foreach (Transform childTrans in startPanel.GetComponentsInChildren<Transform>())
            {
                if (childTrans.gameObject.name == "btn_confirm")
                {
                    confirmBtn = childTrans.GetComponent<Button>();
                    if (confirmBtn != null)
                    {
                        // Disabling the Button component blocks confirm clicks until a star is
                        // picked or after a cancel resets the selection.
                        confirmBtn.enabled = false;
                        UtilCollection.RegisterBtnEvent(childTrans.gameObject, () =>
                        {
                            OnLevelSureButtonClick();
                        });
                    }
                }

                if (childTrans.gameObject.name == "btnStart")
                {
                    UtilCollection.RegisterBtnEvent(childTrans.gameObject, () =>
                    {
                        gMgr.StartGame();
                    });
                }

                if (childTrans.gameObject.name == "performance_img")
                {
                    RegisterLevelBtnEvent(childTrans, "performance");
                }

                if (childTrans.gameObject.name == "dexterity_img")
                {
                    RegisterLevelBtnEvent(childTrans, "dexterity");
                }

                if (childTrans.gameObject.name == "wisdom_img")
                {
                    RegisterLevelBtnEvent(childTrans, "wisdom");
                }

                if (childTrans.gameObject.name == "btnCancel")
                {
                    UtilCollection.RegisterBtnEvent(childTrans.gameObject, () =>
                    {
                        ResetLevelImg();
                    });
                }
            }
        }
        

        UtilCollection.RegisterBtnEvent(GameObject.Find("btn_manual"), () =>
        {
            panelManual.SetActive(true);
        });

        if (panelPause != null)
        {
            UtilCollection.RegisterBtnEvent(GameObject.Find("btn_pause"), () =>
            {
                // Pausing sets timeScale to zero, which also freezes the combo countdown in Update
                // because Time.deltaTime becomes zero.
                gMgr.gameStart = false;
                AudioCenter.PlayMainAudio(false);
                panelPause.SetActive(true);
                Time.timeScale = 0.0f;
            });

            UtilCollection.RegisterBtnEvent(panelPause.transform.Find("btn_continue").gameObject, () =>
            {
                gMgr.gameStart = true;
                AudioCenter.PlayMainAudio(true);
                panelPause.SetActive(false);
                Time.timeScale = 1.0f;
            });

            UtilCollection.RegisterBtnEvent(panelPause.transform.Find("btn_tomain").gameObject, () =>
            {
                gMgr.ResetGame();
                panelPause.SetActive(false);
                Time.timeScale = 1.0f;
            });

            GameObject btnMusic = panelPause.transform.Find("btn_music").gameObject;
            UtilCollection.RegisterBtnEvent(btnMusic, () =>
            {
                // A mark of 0 switches music off and stores 1; the other branch stores 0 and only
                // swaps the icon back.
                if(PlayerDataCenter.MusicActiveMark == 0)
                {
                    PlayerDataCenter.MusicActiveMark = 1;
                    AudioCenter.PlayMainAudio(false, true);
                    btnMusic.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/music-forbidden");
                }
                else
                {
                    PlayerDataCenter.MusicActiveMark = 0;
                    btnMusic.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/music");
                }
            });
        }

        gMgr.ResetGame();
    }
    #endregion

    #region 按钮点击事件
    /// <summary>
    /// Collects every direct child of parentObj that contains a Button as a star, in order, and
    /// stores each star's first child as its lit image. Clicking star k (1-based) lights stars up
    /// to k or up to the saved level, whichever is higher, stores k as the pending target and
    /// recomputes the cost. The loop reads btnObjs[0..4], so each property needs at least five star
    /// children.
    /// </summary>
    private void RegisterLevelBtnEvent(Transform parentObj, string propertyKey)
    {
        List<GameObject> btnObjs = new List<GameObject>();
        foreach (Transform childTrans in parentObj)
        {
            if (childTrans.GetComponentInChildren<Button>() != null)
            {
                btnObjs.Add(childTrans.gameObject);

                if (levelImgDic.ContainsKey(propertyKey))
                {
                    levelImgDic[propertyKey].Add(childTrans.GetChild(0).gameObject);
                }
                else
                {
                    levelImgDic[propertyKey] = new List<GameObject>();
                    levelImgDic[propertyKey].Add(childTrans.GetChild(0).gameObject);
                }

                UtilCollection.RegisterBtnEvent(childTrans.gameObject, () =>
                {
                    if (confirmBtn)
                    {
                        confirmBtn.enabled = true;
                    }

                    // The position in btnObjs gives the target level: the first star is 1 and the
                    // fifth is 5.
                    int i = btnObjs.IndexOf(childTrans.gameObject) + 1;

                    for (int index = 1; index <= 5; index++)
                    {
                        int levelValue = 0;
                        if (propertyKey == "performance")
                        {
                            levelValue = PlayerDataCenter.PerformanceLevel;
                        }

                        if (propertyKey == "dexterity")
                        {
                            levelValue = PlayerDataCenter.DexterityLevel;
                        }

                        if (propertyKey == "wisdom")
                        {
                            levelValue = PlayerDataCenter.WisdomLevel;
                        }

                        // Stars at or below the saved level stay lit even when a lower star is
                        // clicked, so the display never drops below what the player already owns.
                        if (index <= i || index <= levelValue)
                        {
                            btnObjs[index - 1].transform.GetChild(0).gameObject.SetActive(true);
                        }
                        else
                        {
                            btnObjs[index - 1].transform.GetChild(0).gameObject.SetActive(false);
                        }
                    }

                    // A later click on the same property replaces the earlier target instead of
                    // adding to it.
                    if (propertyDic.ContainsKey(propertyKey))
                    {
                        propertyDic[propertyKey] = i;
                    }
                    else
                    {
                        propertyDic.Add(propertyKey, i);
                    }

                    ComputeLevelConsume();
                });
            }
        }
    }

    /// <summary>
    /// 重置点击操作
    /// </summary>
    public void ResetLevelImg()
    {
        // Restores each property's stars to its saved level: with a level of 2, list indices 0 and
        // 1 are lit and the rest are hidden.
        foreach (KeyValuePair<string, List<GameObject>> keyValuePair in levelImgDic)
        {
            switch (keyValuePair.Key)
            {
                case "performance":
                    foreach (GameObject imgObj in keyValuePair.Value)
                    {
                        if (keyValuePair.Value.IndexOf(imgObj) <= PlayerDataCenter.PerformanceLevel - 1)
                        {
                            imgObj.SetActive(true);
                        }
                        else
                        {
                            imgObj.SetActive(false);
                        }
                    }
                    break;
                case "dexterity":
                    foreach (GameObject imgObj in keyValuePair.Value)
                    {
                        if (keyValuePair.Value.IndexOf(imgObj) <= PlayerDataCenter.DexterityLevel - 1)
                        {
                            imgObj.SetActive(true);
                        }
                        else
                        {
                            imgObj.SetActive(false);
                        }
                    }
                    break;
                case "wisdom":
                    foreach (GameObject imgObj in keyValuePair.Value)
                    {
                        if (keyValuePair.Value.IndexOf(imgObj) <= PlayerDataCenter.WisdomLevel - 1)
                        {
                            imgObj.SetActive(true);
                        }
                        else
                        {
                            imgObj.SetActive(false);
                        }
                    }
                    break;
            }
        }

        // Clearing the pending targets and recomputing makes the cost text read "x 0".
        propertyDic.Clear();

        if (confirmBtn)
        {
            confirmBtn.enabled = false;
        }

        ComputeLevelConsume();
    }

    /// <summary>
    /// Sums the cost of every level strictly above the saved level up to the pending target. For
    /// example, with a saved performance level of 1 and target 3, it adds Compute(2) and
    /// Compute(3), giving 150 + 350 = 500. A target at or below the saved level adds nothing.
    /// </summary>
    private void ComputeLevelConsume()
    {
        totalLevelConsume = 0;
        foreach(KeyValuePair<string, int> kvp in propertyDic)
        {
            switch (kvp.Key)
            {
                case "performance":
                    for(int i = PlayerDataCenter.PerformanceLevel + 1; i <= kvp.Value; i++)
                    {
                        Compute(i);
                    }
                    break;
                case "dexterity":
                    for (int i = PlayerDataCenter.DexterityLevel + 1; i <= kvp.Value; i++)
                    {
                        Compute(i);
                    }
                    break;
                case "wisdom":
                    for (int i = PlayerDataCenter.WisdomLevel + 1; i <= kvp.Value; i++)
                    {
                        Compute(i);
                    }
                    break;
                default:
                    break;
            }
        }

        UtilCollection.SetTextValue("txt_consume", "x " + totalLevelConsume.ToString());
    }

    /// <summary>
    /// Cost table for reaching a single level: 50, 150, 350, 750 and 1250 for levels 1 to 5; any
    /// other level adds nothing.
    /// </summary>
    private void Compute(int level)
    {
        if (level <= 0)
        {
            return;
        }

        switch (level)
        {
            case 1:
                totalLevelConsume += 50; break;
            case 2:
                totalLevelConsume += 150; break;
            case 3:
                totalLevelConsume += 350; break;
            case 4:
                totalLevelConsume += 750; break;
            case 5:
                totalLevelConsume += 1250; break;
            default:
                break;
        }
    }

    public void OnLevelSureButtonClick()
    {
        // The cost is not deducted when the balance falls short; the tip shows and is hidden again
        // by HideTip.
        if(PlayerDataCenter.RewardNum < totalLevelConsume)
        {
            hideTip.SetActive(true);
            StartCoroutine(HideTip());
        }
        else
        {
            // The pending targets are handed to the game manager first, then the cost is deducted
            // and the game is reset.
            gMgr.LevelUpEventAction(propertyDic);

            PlayerDataCenter.RewardNum -= totalLevelConsume;
            gMgr.ResetGame();
        }
    }

    private IEnumerator HideTip()
    {
        // WaitForSeconds uses scaled time, so the tip stays up longer if the game is paused.
        yield return new WaitForSeconds(1.5f);
        hideTip.SetActive(false);
    }
    #endregion  

    /// <summary>
    /// 更新+显示连击面板
    /// </summary>
    void Update()
    {
        if(comboTimer > 0)
        {
            comboTimer -= Time.deltaTime;
            if (timeImg != null)
            {
                // The bar width shrinks in proportion to the time left: with comboTime 3 and
                // comboTimer 1.5 it is 129 of 258.
                UtilCollection.SetRectSize(timeImg, comboTimer / comboTime * 258f, 54);
            }
        }
        else
        {
            // This runs every frame while no combo is active, so comboTimes stays at 1 and
            // comboTimer at -1 until the next reward.
            ShowRewardCombo(false);
        }

        if (panelManual.activeSelf && Input.anyKeyDown)
        {
            panelManual.SetActive(false);
        }
    }

    /// <summary>
    /// 显示连击
    /// </summary>
    public void ShowRewardCombo(bool isShow = true)
    {
        if (isShow)
        {
            panelTimer.SetActive(true);
            comboTimer = comboTime;

            // Each reward inside the window restarts the timer and raises the multiplier by one,
            // up to a maximum of 10.
            if (gMgr.comboTimes < 10)
            {
                gMgr.comboTimes++;
            }
            UtilCollection.SetTextValue("txt_rewardtimes", "x " + gMgr.comboTimes);
        }
        else
        {
            gMgr.comboTimes = 1;
            comboTimer = -1;
            panelTimer.SetActive(false);
        }
    }

    public void SetStartPanel(bool isShow)
    {
        if(startPanel != null)
        {
            startPanel.SetActive(isShow);
        }
    }

    public void SetResultPanel(bool isShow)
    {
        if (resultPanel != null)
        {
            resultPanel.SetActive(isShow);
        }
    }

    public void SetMainPanel(bool isShow)
    {
        if (mainPanel != null)
        {
            mainPanel.SetActive(isShow);
        }
        if (panelSpeedreward != null)
        {
            panelSpeedreward.SetActive(PlayerDataCenter.PerformanceLevel > 0);
            // Speed multiplier text is 1 + level / 4 in float division, so performance level 2
            // shows "x 1.5".
            UtilCollection.SetTextValue("txt_speedtimes", "x " + (1f + PlayerDataCenter.PerformanceLevel / 4f));
        }
        // Each wisdom level lengthens the combo window by 1.2 seconds: level 2 gives 3 + 2.4 =
        // 5.4.
        comboTime = 3f + PlayerDataCenter.WisdomLevel * 1.2f;
    }

    public void ShowDataOnTop(int dataNum, bool isPinecone = false)
    {
        if (gMgr.playerCtrl == null)
        {
            return;
        }

        // Killing the running tween lets a new reward restart the tip from the player instead of
        // waiting for the old move to finish.
        if (tipTween != null)
        {
            tipTween.Kill();
        }

        if (rewardTip != null)
        {
            Vector3 worldPos = gMgr.playerCtrl.transform.position;
            // The player's world position is projected to screen pixels and nudged up by one pixel
            // to place the tip.
            Vector2 screenPos = gMgr.cameraCtrl.GetComponent<Camera>().WorldToScreenPoint(worldPos)
                + new Vector3(0, 1f, 0);

            rewardTip.SetActive(true);
            UtilCollection.SetTextValue(rewardTip.name, "+" + dataNum);
            rewardTip.transform.position = screenPos;
            // The tip's first child is shown only for pinecone rewards.
            rewardTip.transform.GetChild(0).gameObject.SetActive(isPinecone);

            float duration = 1;
            // Over one second the tip drifts right by the player's maxSpeed times duration and 50
            // pixels up, and it is hidden when the move completes.
            tipTween = rewardTip.transform.DOMove(new Vector3(screenPos.x + gMgr.playerCtrl.maxSpeed * duration, screenPos.y + 50f, 0), duration);
            tipTween.OnComplete(() =>
            {
                rewardTip.SetActive(false);
            });
        }
    }
}
