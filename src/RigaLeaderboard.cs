/*
 * Row view that writes a position, a name and a score into three Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class RigaLeaderboard : MonoBehaviour {

	public Text scrittaPosizione;
	public Text scrittaNome;
	public Text scrittaPunteggio;

	public void SetPosizione(int posizione) {
		scrittaPosizione.text = posizione.ToString();
	}

	public void SetContenuto(string nome, int punteggio) {
		scrittaNome.text = nome;
		scrittaPunteggio.text = punteggio.ToString();
	}
}
