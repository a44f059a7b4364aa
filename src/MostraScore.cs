/*
 * Builds leaderboard rows from a dreamlo board's scores, sorted high to low. After delay runs out,
 * one Update fetches the list and a later Update builds the rows for modalita once. It then sets
 * caricato so the build isn't repeated. CambiaModalita and Ricarica clear caricato to trigger a
 * rebuild. Each row is an ogg instance with position, name and score texts as children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MostraScore : MonoBehaviour {

	public string modalita;
	/// <summary>
	/// Counts the rows built in the current pass; Spawna uses it as the slot index.
	/// </summary>
	public int contaRisultati;
	public GameObject ogg;
	public GameObject nome;
	public GameObject posizione;
	public GameObject punteggio;
	public GameObject container;
	public int gap;
	public float delay;

	private int count;
	private GameObject oggTemp;
	private GameObject oggTemp2;
	private List<dreamloLeaderBoard.Score> scoreList;
	private dreamloLeaderBoard dl;

	public int maxRisultati;
	public bool caricato;

	void Start () {
		dl = dreamloLeaderBoard.GetSceneDreamloLeaderboard();
		// Starts loading now, so the list can be read once delay has elapsed.
		dl.LoadScores();
	}

	public void CambiaModalita(string mode) {
		modalita = mode;
		caricato = false;
	}

	void Update () {

		// Nothing else happens until delay has counted down to zero.
		if (delay > 0) {
			delay -= Time.deltaTime;
			return;
		}
		// The list is fetched on one frame and the rows are built on a later one, because of the
		// else-if.
		if(scoreList == null) {
			scoreList = dl.ToListHighToLow();
		}
		else if (!caricato) {
			int i = 0;
			//RITORNA LISTA ORDINATA DECRESCENTE
			contaRisultati = 0;
			if(modalita == "All") {
				i = 0;
				// Row i is placed at y = -160 - 90i (row 2 at -340). Its position, name and score
				// texts sit at local y 45, 8 and -13. At most maxRisultati rows are built.
				for (i = 0; i < maxRisultati; i++) {
					if(i >= scoreList.Count)
						break;
					//istanzio posizione
					oggTemp = Instantiate(ogg, new Vector3(0, -160-i*90, 0), Quaternion.identity);
					oggTemp.transform.SetParent(container.transform, false);
					oggTemp2 = Instantiate(posizione, new Vector3(oggTemp.transform.position.x,oggTemp.transform.position.y,oggTemp.transform.position.z), Quaternion.identity);
					oggTemp2.transform.SetParent(oggTemp.transform, false);
					oggTemp2.GetComponent<RectTransform>().transform.localPosition = new Vector3(0, 45, 0);
					oggTemp2.GetComponent<Text>().text = string.Empty+(i + 1);
					//istanzio nome
					oggTemp2 = Instantiate(nome, new Vector3(oggTemp.transform.position.x,oggTemp.transform.position.y,oggTemp.transform.position.z), Quaternion.identity);
					oggTemp2.transform.SetParent(oggTemp.transform, false);
					oggTemp2.GetComponent<RectTransform>().transform.localPosition = new Vector3(0, 8, 0);
					oggTemp2.GetComponent<Text>().text = string.Empty + scoreList[i].playerName;
					//istanzio punteggio
					oggTemp2 = Instantiate(punteggio, new Vector3(oggTemp.transform.position.x,oggTemp.transform.position.y,oggTemp.transform.position.z), Quaternion.identity);
					oggTemp2.transform.SetParent(oggTemp.transform, false);
					oggTemp2.GetComponent<RectTransform>().transform.localPosition = new Vector3(0, -13, 0);
					oggTemp2.GetComponent<Text>().text = string.Empty + scoreList[i].score.ToString();
				}
			}
			if(modalita == "Test") {
				i = 0;
				for (i = 0; i < maxRisultati; i++) {
					if(i >= scoreList.Count)
						break;
					// If a date fails to parse it stays DateTime.MinValue, so that entry is left
					// out.
					System.DateTime dateTime1;
					System.DateTime.TryParse(scoreList[i].dateString,out dateTime1);
					dateTime1 = dateTime1.AddHours(2);
					System.DateTime dateTime2 = System.DateTime.Now.AddHours(-1);
					// Adding 2 hours to the stamp and comparing with one hour ago keeps entries
					// newer than 3 hours before now.
					if(System.DateTime.Compare(dateTime1,dateTime2) > 0) {
						Spawna(i,scoreList, contaRisultati);
					}
					Debug.Log((i) + dateTime1.ToString());
					Debug.Log("UN ORA FA" + dateTime2.ToString());
				}
			}
			if(modalita == "Week") {
				Debug.Log(scoreList.Count);
				i = 0;
				// Week mode scans the whole list, with no maxRisultati cap, and keeps stamps less
				// than 7 days old after the 2-hour shift.
				for (i = 0; i < scoreList.Count; i++) {
					if(i >= scoreList.Count)
						break;
					System.DateTime dateTime1;
					System.DateTime.TryParse(scoreList[i].dateString,out dateTime1);
					dateTime1 = dateTime1.AddHours(2);
					System.DateTime dateTime2 = System.DateTime.Now.AddDays(-7);
					if(System.DateTime.Compare(dateTime1,dateTime2) > 0) {
						Spawna(i,scoreList, contaRisultati);
					}
				}
			}
			if(modalita == "Month") {
				i = 0;
				// Month mode keeps stamps less than one month old after the 2-hour shift, among
				// the first maxRisultati entries.
				for (i = 0; i < maxRisultati; i++) {
					if(i >= scoreList.Count)
						break;
					System.DateTime dateTime1;
					System.DateTime.TryParse(scoreList[i].dateString,out dateTime1);
					dateTime1 = dateTime1.AddHours(2);
					System.DateTime dateTime2 = System.DateTime.Now.AddMonths(-1);
					if(System.DateTime.Compare(dateTime1,dateTime2) > 0) {
						Spawna(i,scoreList, contaRisultati);
					}
				}
			}
			Debug.Log(contaRisultati);
			caricato = true;
		}
	}

	public void Spawna(int i, List<dreamloLeaderBoard.Score> scoreList, int indice2 = -1) {
		//istanzio posizione
		oggTemp = Instantiate(ogg, new Vector3(0, -160-contaRisultati*90, 0), Quaternion.identity);
		oggTemp.transform.SetParent(container.transform, false);
		oggTemp2 = Instantiate(posizione, new Vector3(oggTemp.transform.position.x,oggTemp.transform.position.y,oggTemp.transform.position.z), Quaternion.identity);
		oggTemp2.transform.SetParent(oggTemp.transform, false);
		oggTemp2.GetComponent<RectTransform>().transform.localPosition = new Vector3(0, 45, 0);
		oggTemp2.GetComponent<Text>().text = string.Empty + (contaRisultati+1);
		//istanzio nome
		oggTemp2 = Instantiate(nome, new Vector3(oggTemp.transform.position.x,oggTemp.transform.position.y,oggTemp.transform.position.z), Quaternion.identity);
		oggTemp2.transform.SetParent(oggTemp.transform, false);
		oggTemp2.GetComponent<RectTransform>().transform.localPosition = new Vector3(0, 8, 0);
		oggTemp2.GetComponent<Text>().text = string.Empty + scoreList[i].playerName;
		//istanzio punteggio
		oggTemp2 = Instantiate(punteggio, new Vector3(oggTemp.transform.position.x,oggTemp.transform.position.y,oggTemp.transform.position.z), Quaternion.identity);
		oggTemp2.transform.SetParent(oggTemp.transform, false);
		oggTemp2.GetComponent<RectTransform>().transform.localPosition = new Vector3(0, -13, 0);
		oggTemp2.GetComponent<Text>().text = string.Empty + scoreList[i].score.ToString();

		contaRisultati++;
	}

	/// <summary>
	/// Clears caricato and refetches the list; the next Update builds the rows again.
	/// </summary>
	public void Ricarica() {
		caricato = false;
		scoreList = dl.ToListHighToLow();
	}
}
