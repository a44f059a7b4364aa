/*
 * Shows cambiaUsername only if EasyLeaderboard reports a working connection.
 */
using UnityEngine;

using EasyLeaderboardNamespace;

public class NascondiChangeYourName : MonoBehaviour {

	public GameObject cambiaUsername;

	void Start () {
		EasyLeaderboard.instance.CheckConnection(OnCheckConnection);
	}

	void OnCheckConnection(bool val) {
		cambiaUsername.SetActive(val);
	}
}
