/*
 * Tints the sprite on the same object every frame with a fixed colour chosen by colorType, while
 * keeping whatever alpha the renderer currently has. All instances share one colour table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 美术物体颜色管理
/// </summary>
[AddComponentMenu("Scripts/ColorManager")]
[DisallowMultipleComponent]
[RequireComponent(typeof(SpriteRenderer))]
public class ColorManager : MonoBehaviour {

    //这里的alpha作为物体的透明度，这里的颜色只是叠加在精灵上
    private float alpha = 1;
    private SpriteRenderer spRenderer;

    public enum ColorType {
        Grass,//草丛-绿色
        Vine,//藤蔓-深绿色
        Leaves,//叶子-浅绿色
        Stone,//石头-灰色
    }

    /// <summary>
    /// 颜色叠加的作用
    /// </summary>
    public ColorType colorType = ColorType.Grass;

    /// <summary>
    /// 颜色字典
    /// </summary>
    static Dictionary<ColorType, Color> colorDic = new Dictionary<ColorType, Color>() {
        { ColorType.Grass, new Color(38/255f, 120/255f, 8/255f) },
        { ColorType.Vine, new Color(8/255f, 67/255f, 0) },
        { ColorType.Leaves, new Color(57/255f, 135/255f, 43/255f) },
        { ColorType.Stone, new Color(128/255f, 120/255f, 87/255f) },
    };

    void Awake() {
        
    }

    void LateUpdate() {
        spRenderer = gameObject.GetComponent<SpriteRenderer>();
        alpha = spRenderer.color.a;
        // Table colours have alpha 1, so adding alpha minus 1 restores the current alpha: with
        // alpha 0.4 the result is 1 + (0.4 - 1) = 0.4. The RGB is replaced, not blended. Running
        // in LateUpdate places it after any alpha changes made in Update.
        spRenderer.color = colorDic[colorType] + new Color(0, 0, 0, alpha - 1);//字典里的颜色alpha为1
        Debug.Log(gameObject.GetComponent<SpriteRenderer>().color);
    }
}
