/*
 * Downloads a leaderboard from a web script and lays it out as RigaLeaderboard rows in a
 * container. Each Carica coroutine clears its array, starts the matching Scarica download, polls
 * until the download ends or rows arrive, then calls Popola. bloccaTasti stays active throughout.
 * The shared isDownloading flag links the two coroutines. tipoClassifica decides which array
 * Popola reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One parsed leaderboard entry: position, name and score.
/// </summary>
[System.Serializable]
public class RigaClasse {
	public int posizione;
	public string nome;
	public int punteggio;

	public RigaClasse(int _posizione, string _nome, int _punteggio) {
		posizione = _posizione;
		nome = _nome;
		punteggio = _punteggio;
	}
}
public class Leaderboard : MonoBehaviour {

	public float delay;
	public float posIniziale;
	public float altezzaRigaConGap;

	public Transform container;
	public GameObject rigaPrefab;
	public GameObject bloccaTasti;
	public string tipoClassifica;

	public RigaClasse[] classificaGlobale;
	public RigaClasse[] classificaMensile;
	public bool isDownloading;

	/// <summary>
	/// These start with 100 empty slots, so Distruggi can run before the first Popola.
	/// </summary>
	private RigaLeaderboard[] scriptRighe = new RigaLeaderboard[100];
	private GameObject[] righe = new GameObject[100];
	private RectTransform[] righeRect = new RectTransform[100];

	IEnumerator Start () {
		yield return new WaitForSeconds(delay);
		// The mode is forced to "All" here, so the first load always shows the global board.
		tipoClassifica = "All";
		if(tipoClassifica == "All")
		CaricaBestPlayers();
	}

	public void Popola() {
		int length = classificaGlobale.Length;
		if(tipoClassifica == "Month")
			length = classificaMensile.Length;
		// With no rows the method returns early, leaving the container size and prefab untouched.
		if(length <= 0)
			return;

		// Height covers every row plus the start offset and 50 spare. Rows of 100 with 10 entries
		// and posIniziale -50 give 1000 + 50 + 50 = 1100.
		container.GetComponent<RectTransform>().sizeDelta = new Vector2(container.GetComponent<RectTransform>().sizeDelta.x, altezzaRigaConGap*length+Mathf.Abs(posIniziale)+50);
		scriptRighe = new RigaLeaderboard[length];
		righe = new GameObject[length];
		righeRect = new RectTransform[length];
		for(int i = 0; i < length; i++) {
			righe[i] = Instantiate(rigaPrefab, Vector3.zero, Quaternion.identity);
			righe[i].transform.SetParent(container, false);
			scriptRighe[i] = righe[i].GetComponent<RigaLeaderboard>();
			righeRect[i] = righe[i].GetComponent<RectTransform>();
			// Row i sits i steps below posIniziale; with -50 and step 100, row 2 is at -250.
			righeRect[i].anchoredPosition = new Vector2(0, posIniziale - i * altezzaRigaConGap);
			scriptRighe[i].SetPosizione(i+1);
			if(tipoClassifica == "All") {
				scriptRighe[i].SetContenuto(classificaGlobale[i].nome, classificaGlobale[i].punteggio);
			}
			else {
				scriptRighe[i].SetContenuto(classificaMensile[i].nome, classificaMensile[i].punteggio);
			}
		}

		// The template is hidden after cloning; CambiaModalita shows it again before the next
		// build.
		rigaPrefab.SetActive(false);
	}

	public void ScaricaBestPlayers() {
		StartCoroutine(ScaricaBestPlayersCoroutine());
	}

	IEnumerator ScaricaBestPlayersCoroutine() {

		string siteURL = "https://leaderboard.example/Games/PickPick/ScaricaCentoGiocatori.php";

		WWW www = new WWW(siteURL);
		yield return www;

		//was there an error?
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log("<color='red'>♣"+www.error+"</color>");
		}
		//no? start setting the HTML into a string.
		else if (www.isDone) {
			if(!string.IsNullOrEmpty(www.text)) {

				// The body holds rows split by '*' and fields split by '_'. The first field is the
				// position and the last is the score. Middle fields are rejoined with '_' so names
				// keep their underscores. For example, "1_a_b_30" gives 1, "a_b", 30.
				string temp = www.text.Trim(new char[] { '*' });
				string[] riga = temp.Split('*');
				classificaGlobale = new RigaClasse[riga.Length];
				for(int i = 0; i < riga.Length; i++) {
					string[] temp2 = riga[i].Split('_');
					classificaGlobale[i] = new RigaClasse(int.Parse(temp2[0]), string.Join("_", temp2, 1, temp2.Length - 2), int.Parse(temp2[temp2.Length - 1]));
				}
			}
		}
		// Clearing the flag releases the waiting Carica coroutine even when the download failed.
		isDownloading = false;
	}

	public void CaricaBestPlayers() {
		StartCoroutine(CaricaBestPlayersCoroutine());
	}

	IEnumerator CaricaBestPlayersCoroutine() {
		bloccaTasti.SetActive(true);
		isDownloading = true;
		// Emptying the array first makes the wait loop depend on this download and not on old
		// data.
		classificaGlobale = new RigaClasse[0];
		ScaricaBestPlayers();
		// The loop exits once the download clears isDownloading or rows appear, whichever comes
		// first.
		while(isDownloading && classificaGlobale.Length <= 0) {
			yield return null;
		}
		Popola();
		isDownloading = false;
		bloccaTasti.SetActive(false);
	}

	public void CaricaBestScores() {
		StartCoroutine(CaricaBestScoresCoroutine());
	}

	IEnumerator CaricaBestScoresCoroutine() {
		bloccaTasti.SetActive(true);
		isDownloading = true;
		// Same sequence as the global load, using the monthly array and the monthly download.
		classificaMensile = new RigaClasse[0];
		ScaricaBestScores();
		while(isDownloading && classificaMensile.Length <= 0) {
			yield return null;
		}
		Popola();
		isDownloading = false;
		bloccaTasti.SetActive(false);
	}

	public void ScaricaBestScores() {
		StartCoroutine(ScaricaBestScoresCoroutine());
	}

	IEnumerator ScaricaBestScoresCoroutine() {
		string siteURL = "https://leaderboard.example/Games/PickPick/ScaricaPunteggiMensili.php";

		WWW www = new WWW(siteURL);
		yield return www;

		//was there an error?
		if (!string.IsNullOrEmpty(www.error))
			Debug.Log("<color='red'>♣ Nessun giocatore ricevuto</color>");
		//no? start setting the HTML into a string.
		else if (www.isDone) {
			if(!string.IsNullOrEmpty(www.text)) {

				string temp = www.text.Trim(new char[] { '*' });
				string[] riga = temp.Split('*');
				classificaMensile = new RigaClasse[riga.Length];
				for(int i = 0; i < riga.Length; i++) {
					string[] temp2 = riga[i].Split('_');
					classificaMensile[i] = new RigaClasse(int.Parse(temp2[0]), string.Join("_", temp2, 1, temp2.Length - 2), int.Parse(temp2[temp2.Length - 1]));
				}
			}
		}
		isDownloading = false;
	}

	public void CambiaModalita(string tipo) {
		tipoClassifica = tipo;
		Distruggi();
		// Clones are made from rigaPrefab and copy its active state, so it must be active before
		// Popola runs again.
		rigaPrefab.SetActive(true);
		if(tipo == "All") {
			CaricaBestPlayers();
		}
		else{
			CaricaBestScores();
		}
	}

	void Distruggi() {
		// Destroys every row of the last build so the new mode starts empty.
		for(int i = 0; i < righe.Length; i++) {
			Destroy(righe[i]);
		}
	}
}
