/*
 * Static UI helpers: they set a Text by object name, attach click listeners that play a button
 * sound before running the given action, and resize a RectTransform.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class UtilCollection
{
    /// <summary>
    /// 根据GameObject的名称设置Text文本的值
    /// </summary>
    /// <param name="textObjName"></param>
    /// <param name="valueString"></param>
    public static void SetTextValue(string textObjName, string valueString)
    {
        // GameObject.Find sees only active objects; a missing object is ignored silently, and the
        // found object must carry a Text component.
        GameObject textGameObject = GameObject.Find(textObjName);

        if (textGameObject != null)
        {
            textGameObject.GetComponent<Text>().text = valueString;
        }
    }

    public delegate void ButtonClickEvent();

    /// <summary>
    /// 注册click事件，添加音效
    /// </summary>
    /// <param name="btnObj"></param>
    /// <param name="action"></param>
    public static void RegisterBtnEvent(GameObject btnObj, ButtonClickEvent action)
    {
        Button button = btnObj.transform.GetComponent<Button>();
        if (button != null)
        {
            // Each call adds one more listener, so registering the same button twice runs the
            // action twice; objects without a Button are skipped.
            button.onClick.AddListener(() =>
            {
                AudioCenter.PlayNormalAudio("SFX_Button_Back", 0.7f);
                action();
            });
        }
    }

    /// <summary>
    /// 设置RectTransform宽高
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public static void SetRectSize(GameObject obj, float width, float height)
    {
        RectTransform rect = obj.GetComponent<RectTransform>();
        if (rect != null)
        {
            // sizeDelta equals the actual width and height only when the RectTransform's anchors
            // coincide.
            rect.sizeDelta = new Vector2(width, height);
        }
    }
}
