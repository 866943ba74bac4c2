// The host's part in Unity's place: builds what the game's scene file and prefabs would hold.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static void Load()
    {
        EngineLoop.Clear();
        GameObject map = Map("Map"), waterMap = Map("WaterMap");
        GameObject camera = Make("MainCamera", null, 0, 10, typeof(Camera), typeof(CameraController), typeof(MapManager), typeof(GameSetting));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 10, -10);
        camera.GetComponent<MapManager>().mapPrefabs = new[] { map, waterMap };

        Make("Player", null, 0, 0, typeof(Rigidbody2D), typeof(Collider2D), typeof(Animator), typeof(AudioSource), typeof(PlayerController)).tag = "Player";
        Make("AudioSource", null, 0, 0, typeof(AudioSource));
        BackgroundMgr clouds = Make("clouds", null, 0, 8, typeof(BackgroundMgr)).GetComponent<BackgroundMgr>();
        clouds.cloud1 = Make("cloud1", clouds.gameObject, -5, 0);
        clouds.cloud2 = Make("cloud2", clouds.gameObject, 8, 1);

        GameObject canvas = Make("MainCanvas", null, 0, 0, typeof(RectTransform), typeof(UICenter), typeof(TouchCtrlCenter));
        Ui("pineconeNum", canvas, typeof(Text));
        Ui("btn_manual", canvas, typeof(Button));
        Ui("manual_bg", canvas);
        Ui("not_enough_tip", canvas);
        UICenter ui = canvas.GetComponent<UICenter>();
        ui.tipArrow = Ui("tipArrow", canvas);
        ui.rewardTip = Ui("rewardTip", canvas, typeof(Text));
        Ui("pinecone_icon", ui.rewardTip);

        GameObject start = Ui("StartPanel", canvas);
        Ui("btnStart", start, typeof(Button));
        Ui("btn_confirm", start, typeof(Button));
        Ui("btnCancel", start, typeof(Button));
        Ui("txt_consume", start, typeof(Text));
        foreach (string attribute in new[] { "performance", "dexterity", "wisdom" })
        {
            GameObject marks = Ui(attribute + "_img", start);
            for (int i = 1; i <= 5; i++) Ui("lit", Ui(attribute + i, marks, typeof(Button)));
        }

        GameObject main = Ui("MainPanel", canvas);
        Ui("scoreText", main, typeof(Text));
        Ui("btn_pause", main, typeof(Button));
        Ui("txt_speedtimes", Ui("panel_speedtimes", main), typeof(Text));
        GameObject rewardTime = Ui("panel_rewardtime", main);
        Ui("img_progress", rewardTime);
        Ui("txt_rewardtimes", rewardTime, typeof(Text));

        GameObject result = Ui("ResultPanel", canvas);
        Ui("finalScore", result, typeof(Text));
        Ui("pineconeRewardNum", result, typeof(Text));
        Ui("txt_highestscore", result, typeof(Text));
        Ui("score_highest", result);
        Ui("btn_back", result, typeof(Button));

        GameObject pause = Ui("panel_pause", canvas);
        Ui("btn_continue", pause, typeof(Button));
        Ui("btn_tomain", pause, typeof(Button));
        Ui("btn_music", pause, typeof(Button), typeof(Image)).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/music");

        GameObject particle = Make("FightParticle", null, 0, 0, typeof(ParticleSystem));
        Make("headIcon", particle, 0, 0).SetActive(false);
        Resources.Add("Prefabs/FightParticle", particle);
        Resources.Add("Prefabs/Role/EnemyEagle", Body("EnemyEagle", null, 0, 0, "Enemy", typeof(EnemyEagle), typeof(Animator)));
        GameObject bubble = Body("bubble", null, 0, 0, "SoftObstacle", typeof(Bubble));
        bubble.GetComponent<Collider2D>().isTrigger = true;
        Resources.Add("Prefabs/Obstacle/bubble", bubble);
        Resources.Add("Prefabs/Map/Map", map);
        Resources.Add("Prefabs/Map/WaterMap", waterMap);
    }

    // A map chunk 20 wide; the plain one holds every kind of hazard and reward.
    static GameObject Map(string name)
    {
        GameObject map = Make(name, null, 0, 0);
        GameObject background = Make("background", map, 0, 0);
        Make("terrain_base_plant", background, 0, 0);
        Make("terrain_base_final", background, 0, 0);
        Make("terrain_end_plant", background, 20, 0);
        Make("terrain_end_final", background, 20, 0);
        Body("ground", map, 10, 0, "Support");
        if (name == "WaterMap") return map;

        for (int i = 0; i < 3; i++) Body("pinecone", map, 3 + i, 1.5f, "Untagged", typeof(Reward)).GetComponent<Collider2D>().isTrigger = true;
        map.transform.GetChild(map.transform.childCount - 1).GetComponent<Reward>().isRandom = true;
        Body("EnemyFrog", map, 7, 0.5f, "Enemy", typeof(EnemyFrog), typeof(Animator));
        EnemyAI hedgehog = Body("hedgehog", map, 9, 0.5f, "Enemy", typeof(EnemyAI)).GetComponent<EnemyAI>();
        hedgehog.patrolPos = new[] { new Vector2(8, 0.5f), new Vector2(11, 0.5f) };
        hedgehog.moveSpeed = 1;
        Body("pipe", map, 13, 1, "HardObstacle");
        Body("thorns", map, 15, 0.5f, "SoftObstacle").GetComponent<Collider2D>().isTrigger = true;
        Body("branch", map, 6, 3, "TempSupport");
        Body("platform", map, 11, 3, "HardSupport", typeof(PathTriggerCheck));
        Body("wolf", map, 17, 0.5f, "QTEEnemy");
        ObstacleRespawn spawner = Make("spawner", map, 0, 0, typeof(ObstacleRespawn)).GetComponent<ObstacleRespawn>();
        spawner.internalTime = 5;
        spawner.needObject = Body("stone", null, 0, 0, "TempObstacle", typeof(TempObstacleCheck));
        Resources.Add("Prefabs/Obstacle/stone", spawner.needObject);
        Make("bush", map, 2, 0.5f, typeof(SpriteRenderer), typeof(ColorManager)).GetComponent<ColorManager>().colorType = ColorManager.ColorType.Leaves;
        return map;
    }

    static GameObject Body(string name, GameObject parent, float x, float y, string tag, params Type[] types)
    {
        GameObject o = Make(name, parent, x, y, types);
        o.AddComponent<Collider2D>();
        o.tag = tag;
        return o;
    }

    static GameObject Ui(string name, GameObject parent, params Type[] types)
    {
        Type[] all = new Type[types.Length + 1];
        all[0] = typeof(RectTransform);
        types.CopyTo(all, 1);
        return Make(name, parent, 0, 0, all);
    }

    static GameObject Make(string name, GameObject parent, float x, float y, params Type[] types)
    {
        GameObject o = new GameObject(name, types);
        o.transform.SetParent(parent == null ? null : parent.transform);
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }
}
