using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LocalizedText : MonoBehaviour {

    [TextArea(3, 10)]
    public String inglese;
    [TextArea(3, 10)]
    public String italiano;
    public int resize;
    // Use this for initialization
    public virtual void Start () {
        string lingua = Application.systemLanguage.ToString();
        if (lingua == "Italian")
        {
            ((Text)gameObject.GetComponent(typeof(Text))).text = italiano;
            if (resize != 0)
                ((Text)gameObject.GetComponent(typeof(Text))).fontSize = resize;
        }
        else
        {
            ((Text)gameObject.GetComponent(typeof(Text))).text = inglese;
        }
    }
}
