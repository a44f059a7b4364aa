/*
 * Posts a score to the dreamlo board under the Controller's name. The score is either the last
 * score or the best score, depending on sync. The share button then shrinks away.
 */
using UnityEngine;

public class SubmitScore : MonoBehaviour {

	public bool sync;

	public GameObject pulsanteShare;
	public GameObject scrittaShare;

	private int score;
	private Controller controller;
	private dreamloLeaderBoard dl;

	private string nome = string.Empty;

	void Awake () {
		controller = GameObject.FindWithTag("Controller").GetComponent<Controller>();
		nome = controller.nome;
	}
	
	void Start () {
		dl = dreamloLeaderBoard.GetSceneDreamloLeaderboard();
	}

	public void Submit() {
		if(!sync)
			score = controller.lastScoreUltimo;
		if(sync) {
			score = controller.bestScores[0];
			scrittaShare.SetActive(false);
		}
		// Nothing is posted for a zero score or an empty name.
		if(score > 0 && !string.IsNullOrEmpty(nome)) {
			dl.AddScore(nome, score);
		}
		// The button shrinks even when no score was posted.
		LeanTween.scale(pulsanteShare, new Vector3(0,0,0), 0.5f).setEase(LeanTweenType.easeInBack).setUseEstimatedTime(true);
		Debug.Log("Submit!");
	}
}
