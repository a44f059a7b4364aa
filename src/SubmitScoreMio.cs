/*
 * Posts the last score, the player's name and a best-score flag to a web script. The reply is
 * split on '*' and the parts go to the object tagged ControllerLivello via AggiornaPosizioni. The
 * L key triggers this too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubmitScoreMio : MonoBehaviour {

	private Controller controller;

	void Start () {
		if(GameObject.FindGameObjectWithTag("Controller"))
			controller = GameObject.FindGameObjectWithTag("Controller").GetComponent<Controller>();
	}

	void Update () {

		if(Input.GetKeyDown(KeyCode.L)) {
			SpedisciPunteggio();
		}
	}

	public void SpedisciPunteggio () {
		if (!controller)
			return;
		int bestScore = 0;
		// The flag is 1 when the last score equals or beats bestScores[0]. For example, 120
		// against a best of 120 gives 1.
		if (controller.lastScoreUltimo >= controller.bestScores[0])
			bestScore = 1;

		StartCoroutine(SpedisciPunteggioCoroutine(controller.lastScoreUltimo, bestScore));
	}

	IEnumerator SpedisciPunteggioCoroutine(int score, int bestScore) {

		WWWForm form = new WWWForm();
		form.AddField("nome", controller.nome);
		form.AddField("score", score);

		form.AddField("bestScore", bestScore);

		string siteURL = "https://leaderboard.example/Games/PickPick/SubmitScore.php";

		// Passing a form makes WWW send a POST.
		WWW www = new WWW(siteURL, form);
		yield return www;

		//was there an error?
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log("<color='red'>♣ Punteggio non uppato</color>");
		}
		else if (www.isDone) {
			Debug.Log("♣ Punteggio di '" + score + "' submitted! :)");
			Debug.Log("Posizione: " + www.text);

			string temp = www.text.Trim();
			string[] riga = temp.Split('*');

			// The whole string array is the single message argument.
			GameObject.FindGameObjectWithTag("ControllerLivello").SendMessage("AggiornaPosizioni", riga);
		}
	}
}
