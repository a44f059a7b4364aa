using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Holds an English and an Italian text for one UI element.
/// </summary>
public class TraduzioneUI : MonoBehaviour {

	[TextArea(3, 10)]
    public string inglese;
	[TextArea(3, 10)]
	public string italiano;

	void Start() {
	}
}
