/*
 * Streams map pieces ahead of the camera and removes them behind it. Each frame Update compares
 * nextMapPos with the camera's x. GenerateMapUnit then instantiates a random prefab there, picks
 * the following position, toggles edge decorations by the rise and gap to neighbouring pieces, and
 * prunes pieces 30 or more units behind. ResetPos and ClearAllMap restore the start state for a
 * new run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地图管理器
/// </summary>
public class MapManager : MonoBehaviour {

    private List<ObstacleMap> mapList = new List<ObstacleMap>();
    private int randomNum;//随机地图编号

    public GameObject[] mapPrefabs;//每一块地图预制件

    /// <summary>
    /// Start sets this to this object's own transform; ResetGame finds this component on the
    /// MainCamera object.
    /// </summary>
    private Transform mainCameraT;//地图边界
    public Vector3 lastPosition;//最后一块地图的位置
    public Vector3 nextMapPos;

    // Use this for initialization
	void Start () {
        mainCameraT = transform;
        ResetPos();
	}

    public void ResetPos() {
        // The integer Random.Range excludes its upper bound, so the first piece lands 20 to 22
        // units right of (-4, -2, 0) and 0 or 1 unit higher.
        lastPosition = new Vector3(-4, -2, 0);
        int addX = Random.Range(20, 23);
        int addY = Random.Range(0, 2);
        nextMapPos = lastPosition + (new Vector3(addX, addY, 0));
    }

    // Update is called once per frame
	void Update () {
        //判定当最后一块地图的位置小于摄角色20个单位之后生成新的地图
        if (nextMapPos.x <= mainCameraT.position.x + 20) {
            GenerateMapUnit(nextMapPos);
        }
	}

    /// <summary>
    /// 生成新的地图
    /// </summary>
    /// <param name="mapPosition"></param>
    private void GenerateMapUnit(Vector3 mapPosition) {
        randomNum = Random.Range(0, mapPrefabs.Length);
        // An empty array makes randomNum 0, which fails this test, so nothing spawns.
        if (randomNum < mapPrefabs.Length) {
            GameObject tempMapObj = GameObject.Instantiate(mapPrefabs[randomNum]);
            tempMapObj.transform.position = mapPosition;
            //每次生成之后移动nextMapPos到下一个生成位置
            nextMapPos = mapPosition + new Vector3(Random.Range(20, 23), Random.Range(0, 2), 0);
            // Water pieces ignore the random offset: each sits exactly 20 right of the previous
            // piece at that piece's height, and the next piece follows 20 further on.
            if (tempMapObj.name.Contains("WaterMap")) {
                mapPosition = lastPosition + new Vector3(20, 0, 0);
                tempMapObj.transform.position = mapPosition;
                nextMapPos = mapPosition + new Vector3(20, Random.Range(0, 2), 0);
            }
            Transform backTransform = tempMapObj.transform.Find("background");
            // The plant start edge shows when this piece is no higher than the previous one and at
            // most 20 away; otherwise the final edge shows. Example: previous at (-4, -2) and this
            // at (17, -1) rises by 1, so the final edge shows.
            backTransform.Find("terrain_base_plant").gameObject.SetActive(mapPosition.y - lastPosition.y <=0 && mapPosition.x - lastPosition.x <= 20);
            backTransform.Find("terrain_base_final").gameObject.SetActive(mapPosition.y - lastPosition.y > 0 || mapPosition.x - lastPosition.x > 20);

            // The same test against nextMapPos chooses the end edge.
            backTransform.Find("terrain_end_plant").gameObject.SetActive(nextMapPos.y - mapPosition.y <= 0 && nextMapPos.x - mapPosition.x <= 20);
            backTransform.Find("terrain_end_final").gameObject.SetActive(nextMapPos.y - mapPosition.y > 0 || nextMapPos.x - mapPosition.x > 20);
            // Water pieces hide all four edges.
            if (tempMapObj.name.Contains("WaterMap")) {
                backTransform.Find("terrain_base_plant").gameObject.SetActive(false);
                backTransform.Find("terrain_base_final").gameObject.SetActive(false);
                backTransform.Find("terrain_end_plant").gameObject.SetActive(false);
                backTransform.Find("terrain_end_final").gameObject.SetActive(false);
            }

            // lastPosition advances only after the edge tests, which need the previous piece's
            // position.
            lastPosition = mapPosition;
            ObstacleMap newMap = new ObstacleMap(tempMapObj);
            mapList.Add(newMap);
        }
        ClearMapData();
    }
    
    /// <summary>
    /// 释放落后的地图
    /// </summary>
    /// <param name="force"></param>
    public void ClearMapData(bool force = false ) {
        for (int i = 0; i < mapList.Count; i++) {
            // The i-- after RemoveAt re-checks the element that shifted into slot i.
            if (mapList[i].oMapObj.transform.position.x <= mainCameraT.position.x - 30) {
                Object.Destroy(mapList[i].oMapObj);
                mapList.RemoveAt(i--);
            }
        }
    }

    /// <summary>
    /// 重置地图的道具与数据
    /// </summary>
    public void ClearAllMap() {
        for (int i = 0; i < mapList.Count; i++) {
            Object.Destroy(mapList[i].oMapObj);
        }
        // A new list replaces the old one; nextMapPos stays as it is until ResetPos is called.
        mapList = new List<ObstacleMap>();
    }
}

/// <summary>
/// 障碍物地图单元
/// </summary>
public class ObstacleMap {
    /// <summary>
    /// Holds one instantiated map piece, which ClearMapData and ClearAllMap destroy through this
    /// reference.
    /// </summary>
    public GameObject oMapObj;

    public ObstacleMap(GameObject prefabObj) {
        oMapObj = prefabObj;
    }
}
