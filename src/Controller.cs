/*
 * Keeps one persistent object that loads and saves player progress through PlayerPrefs, sends the
 * first launch to the name screen and later launches to the home menu, and links the player to the
 * online leaderboard. Start runs once: it sets defaults, lets Carica overwrite them from saved
 * data, saves, then loads a scene. Each later scene load calls OnLevelWasLoaded. On the home menu
 * it registers the player, with the new id arriving in SalvaID, or submits bestScores[0]. Other
 * objects reach this one through SendMessage, for example Perso, CompraMano and the connection
 * flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EasyLeaderboardNamespace;
using UnityEngine.UI;

public class Controller : MonoBehaviour {

	public string nome;
	public AudioClip[] suoni;
	/// <summary>
	/// Zero or below means the player is not registered yet, so OnLevelWasLoaded registers instead
	/// of submitting.
	/// </summary>
	public int id = -1;
	public int sogliaPartite;
	public int contaPartite;
	public int partite;
	public int lastScoreUltimo;
	public int[] bestScores;
	public bool autoSubmit;
	public bool primaVolta;
	public bool freePlay;
	public bool story;
	public float volume;
	public bool adCaricato;
	public float tempoGioco;
	public int accensioni;
	public bool tempoGiocoAttivo;
	public float sogliaTempoAds;
	public GameObject gestoreAds;
	public bool connessoServerAd;
	public int manoEquipaggiata;
	public bool[] maniComprate;
	public bool[] maniComprateReceipt;
	public bool maniControllate;
	public bool maniDaControllare;

	private IEnumerator Start(){

		DontDestroyOnLoad (this.gameObject);
		Application.targetFrameRate = 60;

		yield return new WaitForSeconds (0.25f);

		primaVolta = true;

		// These defaults apply only when nothing is saved, since Carica overwrites them.
		// maniComprate is not allocated here, so it must already hold at least one element.
		nome = string.Empty;
		bestScores = new int[4];
		maniComprate [0] = true;
		volume = 1;

		Carica();

		accensioni++;

		yield return new WaitForSeconds (1f);

		Salva ();

		// primaVolta is still true only if no save exists or MenuHome was never reached, because
		// OnLevelWasLoaded clears it there.
		if (primaVolta) {
			nome = string.Empty;
			autoSubmit = false;
			Application.LoadLevel ("SchermataNome");
		} 
		else {
			Application.LoadLevel ("MenuHome");
		}
	}

	public void Click(){
		GetComponent<AudioSource> ().clip = suoni [0];
		GetComponent<AudioSource> ().Play ();
	}

	public void Salva(){
		
		PlayerPrefs.SetFloat ("Volume", volume);
		PlayerPrefsX.SetIntArray ("BestScores", bestScores);
		PlayerPrefsX.SetBool ("PrimaVolta", primaVolta);
		PlayerPrefsX.SetBool ("AutoSubmit", autoSubmit);
		PlayerPrefs.SetInt ("Partite", partite);
		PlayerPrefs.SetInt ("Accensioni", accensioni);
		PlayerPrefs.SetString ("Nome", nome);
		PlayerPrefsX.SetBoolArray ("ManiComprate", maniComprate);
		PlayerPrefs.SetInt ("ManoEquipaggiata", manoEquipaggiata);
		PlayerPrefs.SetInt ("id", id);

		PlayerPrefs.Save ();
	}

	public void Carica(){
		// The Partite key marks that a save exists. Without it, every field keeps its default.
		if (PlayerPrefs.HasKey ("Partite")) {

			volume = PlayerPrefs.GetFloat ("Volume");
			bestScores = PlayerPrefsX.GetIntArray ("BestScores");
			autoSubmit = PlayerPrefsX.GetBool ("AutoSubmit");
			primaVolta = PlayerPrefsX.GetBool ("PrimaVolta");
			partite = PlayerPrefs.GetInt ("Partite");
			accensioni = PlayerPrefs.GetInt ("Accensioni");
			nome = PlayerPrefs.GetString ("Nome");

			if(PlayerPrefs.HasKey("ManiComprate")){
				// Saved hand flags are merged. If the save is shorter than the current array, for
				// example 2 saved against 3, entries 0 and 1 are copied and entry 2 keeps its
				// current value. Otherwise the saved array replaces the current one.
				bool[] maniLoad = new bool[PlayerPrefsX.GetBoolArray ("ManiComprate").Length];
				for (int i = 0; i < maniLoad.Length; i++) {
					maniLoad [i] = PlayerPrefsX.GetBoolArray ("ManiComprate") [i];
				}
				// ADEGUA ARRAY IN CASO DI AUMENTO DELLE MANI
				if (maniLoad.Length < maniComprate.Length) {
					for (int i = 0; i < maniLoad.Length; i++) {
						maniComprate [i] = maniLoad [i];
					}
				}
				else {
					maniComprate = maniLoad;
				}
				manoEquipaggiata = PlayerPrefs.GetInt ("ManoEquipaggiata");
			}
			id = PlayerPrefs.GetInt ("id");
		
		}
	}

	public void CancellaSalvataggi(){
		// Only these fields are reset in memory. id, volume and the hand flags keep their values
		// and are written back at the next Salva.
		PlayerPrefs.DeleteAll ();
		nome = string.Empty;
		primaVolta = true;
		bestScores = new int[4];
		partite = 0;
	}

	void Update (){
		// Applies the stored volume to all audio whenever the two differ.
		if (AudioListener.volume != volume) {
			AudioListener.volume = volume;
		}

		if (tempoGiocoAttivo) {
			tempoGioco += Time.deltaTime;
		}
	}
		
	public void CambiaAutoSubmit(){
		autoSubmit = !autoSubmit;
	}

	public void CambiaNome(string nomeModificato){
		if (!string.IsNullOrEmpty (nomeModificato)) {
			nome = nomeModificato;
			// Sends the current id even if it is still zero or below.
			EasyLeaderboard.instance.ChangeUsername (id, nome);
		}
	}

	public void OnApplicationQuit()
	{
		Salva();
	}

	public void OnLevelWasLoaded(int livello){

		if (Application.loadedLevelName == "MenuHome") {
			primaVolta = false;
			// If nome is empty, RegistraGiocatore returns without ever calling SalvaID.
			if (id <= 0) {
				EasyLeaderboard.instance.RegistraGiocatore (nome, SalvaID);
			} else {
				EasyLeaderboard.instance.SubmitScore (id, bestScores [0]);
			}
		}
		Salva ();
	}

	/// <summary>
	/// Registration callback. The id is saved before the first score submission so it survives a
	/// restart.
	/// </summary>
	public void SalvaID(int newId){
		id = newId;

		Salva ();

		EasyLeaderboard.instance.SubmitScore (id, bestScores [0]);
	}

	public void MostraAd(){
		gestoreAds.SendMessage ("ShowAd");
	}

	public void MostraRewardedAd(){
		gestoreAds.SendMessage ("ShowRewardedAd");
	}

	//MESSAGGI IN ARRIVO:
	void Perso(){
		tempoGiocoAttivo = false;
	}

	void NoConnection(){
		connessoServerAd = false;
	}

	void YesConnection(){
		connessoServerAd = true;
	}

	void CompraMano(int mano){
		Debug.Log ("ho comprato la mano" + mano);
		// mano indexes maniComprate directly. The store handler sends 1.
		maniComprate [mano] = true;
		manoEquipaggiata = mano;

		GameObject.FindGameObjectWithTag ("GestoreShopMenu").SendMessage ("AggiornaShop");

		Salva ();
	}
}
