/*
 * Sets the Text on this object to italiano when the system language is Italian, otherwise to
 * inglese; a non-zero resize changes the font size only in the Italian case.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LocalizedText : MonoBehaviour {

    [TextArea(3, 10)]
    public string inglese;
    [TextArea(3, 10)]
    public string italiano;
    public int resize;
    // Use this for initialization
    public virtual void Start () {
        string lingua = Application.systemLanguage.ToString();
        if (lingua == "Italian")
        {
            GetComponent<Text>().text = italiano;
            if (resize != 0)
                GetComponent<Text>().fontSize = resize;
        }
        else
        {
            GetComponent<Text>().text = inglese;
        }
    }
}
