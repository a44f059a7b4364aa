/*
 * Fills a scroll view with EasyLeaderboard rows and shows the player's own rank. Start looks up
 * the tagged Controller for its id, then requests up to 100 scores and the rank asynchronously.
 * Results come back through callbacks. When no EasyLeaderboard instance exists, 100 blank rows are
 * built instead, so the layout still fills.
 */
using UnityEngine;
using EasyLeaderboardNamespace;
using UnityEngine.UI;

public class GestoreEasyLeaderboard : MonoBehaviour {

	public GameObject prefabRiga;
	public Transform containerPrefab;
	public float gap = 10;
	public Text scrittaPosizione;

	private RectTransform rectPrefab;
	private GameObject[] righeCreate;
	private RigaLeaderboard[] scriptRigheCreate;
	private Controller controller;

	void Start() {
		controller = GameObject.FindGameObjectWithTag("Controller").GetComponent<Controller>();
		rectPrefab = prefabRiga.GetComponent<RectTransform>();
		ScaricaLeaderboard();
		PrendiPosizione();
	}
	
	public void PrendiPosizione() {
		if(EasyLeaderboard.instance != null) {
			// The rank arrives later through ScriviPosizione; with no instance the position text
			// is left unchanged.
			EasyLeaderboard.instance.GetPosition(controller.id, ScriviPosizione);
		}
	}

	void ScriviPosizione(int pos) {
		// A rank of 5 is shown as "5°".
		scrittaPosizione.text = pos.ToString() + "°";
	}

	public void ScaricaLeaderboard() {
		if (EasyLeaderboard.instance != null) {
			EasyLeaderboard.instance.GetScores(100, PopolaScrollRect);
		}
		else {
			ClasseRigaLeaderboard[] temp = new ClasseRigaLeaderboard[100];
			for (int i = 0; i < 100; i++) {
				temp[i] = new ClasseRigaLeaderboard();
			}
			PopolaScrollRect(temp);
		}
	}

	void PopolaScrollRect(ClasseRigaLeaderboard[] classifica) {
		righeCreate = new GameObject[classifica.Length];
		scriptRigheCreate = new RigaLeaderboard[classifica.Length];

		// The height is fixed to 102 row steps whatever the result count: a prefab 80 high with
		// gap 10 gives 102 × 50 = 5100.
		containerPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(containerPrefab.GetComponent<RectTransform>().sizeDelta.x ,102f*(rectPrefab.sizeDelta.y / 2 + gap));
		for(int i = 0; i < righeCreate.Length; i++) {
			righeCreate[i] = Instantiate(prefabRiga, Vector3.zero-Vector3.up*i, Quaternion.identity);
			righeCreate[i].transform.SetParent(containerPrefab);
			RectTransform rect = righeCreate[i].GetComponent<RectTransform>();
			// Each clone copies the template's rect, then moves down i steps of half its height
			// plus gap. With height 80 and gap 10, row 3 sits 150 below the template.
			rect.anchoredPosition = rectPrefab.anchoredPosition;
			rect.sizeDelta = rectPrefab.sizeDelta;
			rect.localScale = rectPrefab.localScale;
			rect.anchoredPosition -= Vector2.up*i*(rectPrefab.sizeDelta.y/2+gap);
			scriptRigheCreate[i] = righeCreate[i].GetComponent<RigaLeaderboard>();
			scriptRigheCreate[i].SetPosizione(i+1);
			scriptRigheCreate[i].SetContenuto(classifica[i].username, classifica[i].score);
		}
		// The template stays in the container as the layout origin but is hidden once the clones
		// exist.
		prefabRiga.SetActive(false);
	}
}
