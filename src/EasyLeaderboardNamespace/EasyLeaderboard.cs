/*
 * Wraps a set of HTTP form posts to a leaderboard server behind one persistent instance. Each
 * public method starts a coroutine only when its own busy flag is clear. The coroutine sets that
 * flag, posts nomeDatabase plus its arguments, and waits for the reply. It then calls the failure
 * callback with the error text or the success callback, and clears the flag. Score lists arrive as
 * one text that ParserLeaderboard cuts into rows on '*' and into fields on '_'. Controller uses
 * RegistraGiocatore, SubmitScore and ChangeUsername.
 */
using UnityEngine;
using System.Collections;

namespace EasyLeaderboardNamespace{

	public class EasyLeaderboard : MonoBehaviour {

		/// <summary>
		/// Set by the first Awake. Callers use it directly, so it is null until that object has
		/// woken.
		/// </summary>
		public static EasyLeaderboard instance;

		[Tooltip("Nome della table in PHPadmin")]
		public string nomeDatabase;



		/// <summary>
		/// There is one busy flag per request type. A second call of the same type while one is
		/// running is dropped without invoking either callback, but different types can run at the
		/// same time.
		/// </summary>
		bool isRegisteringGiocatore;
		bool isSubmittingScore;
		bool isGettingPosition;
		bool isGettingScores;
		bool isChangingUsername;
		bool isCheckingConnection;

		string urlEasyLeaderboard = "https://leaderboard.example/Games/EasyLeaderboard/";

		[Header("Opzioni")]

		[Tooltip("Punteggio massimo consentito (anti pirateria)")]
		public int maxAllowedScore = 1000;


		void Awake () {
			// The first object becomes instance, and any later copy destroys itself, so every
			// caller reaches the same object.
			if (instance == null) {
				instance = this;
			} else if (instance != this) {
				Destroy (gameObject);  
			}
			DontDestroyOnLoad(gameObject); 
		}

		//METODI PUBBLICI--------------------------------------------------------

		//CAMBIA USERNAME
		public void ChangeUsername(int id, string username, System.Action callbackSuccesso = null , System.Action<string> callbackFallimento = null ){
			if (!isChangingUsername) {
				StartCoroutine( ChangeUsernameCoroutine(id, username, callbackSuccesso, callbackFallimento));
			}
		}

		IEnumerator ChangeUsernameCoroutine(int id, string username, System.Action callbackSuccesso = null , System.Action<string> callbackFallimento = null ){
			isChangingUsername = true;

			WWWForm form = new WWWForm ();
			form.AddField ("nomeDatabase", nomeDatabase);
			form.AddField ("id", id);
			form.AddField ("username", username);

			WWW www = new WWW (urlEasyLeaderboard + "/ChangeUsername.php", form);
			yield return www;
			// Any non-empty error counts as failure. Otherwise a finished request counts as
			// success, whatever text the server returned.
			if (!string.IsNullOrEmpty (www.error)) {
				Debug.Log ("<color='red'>♣ Nome NON cambiato: " + www.error + "</color>");

				if (callbackFallimento != null) {
					callbackFallimento (www.error);
				}
			} else if (www.isDone) {
				Debug.Log ("♣ Nome cambiato!: " + www.text);
				if (callbackSuccesso != null) {
					callbackSuccesso ();
				}
			}
			isChangingUsername = false;
		}

		//DOWNLOAD NUMERO GIOCATORI DALLA LEADERBOARD (CON I RELATIVI DATI)
		public void GetScores(int giocatoriDaScaricare = 100, System.Action<ClasseRigaLeaderboard[]> callbackSuccesso = null , System.Action<string> callbackFallimento = null){
			if (!isGettingScores) {
				StartCoroutine (GetScoresCoroutine (giocatoriDaScaricare, callbackSuccesso, callbackFallimento));
			}
		}

		IEnumerator GetScoresCoroutine(int giocatoriDaScaricare = 100, System.Action<ClasseRigaLeaderboard[]> callbackSuccesso = null , System.Action<string> callbackFallimento = null){
			isGettingScores = true;
			WWWForm form = new WWWForm ();
			form.AddField ("nomeDatabase", nomeDatabase);
			form.AddField ("giocatoriDaScaricare", giocatoriDaScaricare);

			WWW www = new WWW (urlEasyLeaderboard + "/GetScores.php", form);
			yield return www;
			if (!string.IsNullOrEmpty (www.error)) {
				Debug.Log ("<color='red'>♣ Giocatori NON scaricati:" + www.error + "</color>");

				if (callbackFallimento != null) {
					callbackFallimento (www.error);
				}
			} else if (www.isDone) {
				Debug.Log ("♣ Giocatori Scaricati!: " + www.text);
				if (callbackSuccesso != null) {
					// The raw reply is parsed into rows before the callback receives them.
					callbackSuccesso (ParserLeaderboard.GiocatoriScaricati (www.text));
				}
			}
			isGettingScores = false;
		}



		//DOWNLOAD POSIZIONE DAL DATABASE
		public void GetPosition(int id, System.Action<int> callbackSuccesso = null , System.Action<string> callbackFallimento = null){
			if (!isGettingPosition) {
				StartCoroutine (GetPositionCoroutine (id, callbackSuccesso, callbackFallimento));
			}
		}

		IEnumerator GetPositionCoroutine(int id, System.Action<int> callbackSuccesso = null , System.Action<string> callbackFallimento = null){
			isGettingPosition = true;
			WWWForm form = new WWWForm ();
			form.AddField ("nomeDatabase", nomeDatabase);
			form.AddField ("id", id);

			WWW www = new WWW (urlEasyLeaderboard + "/GetPosition.php", form);
			yield return www;
			if (!string.IsNullOrEmpty (www.error)) {
				Debug.Log ("<color='red'>♣ Posizione NON ritirata:" + www.error + "</color>");

				if (callbackFallimento != null) {
					callbackFallimento (www.error);
				}

			} else if (www.isDone) {
				Debug.Log ("♣ Posizione ritirata!: " + www.text);
				int posizione;
				// A reply that does not parse as an integer calls neither callback.
				if (callbackSuccesso != null && int.TryParse (www.text, out posizione)) {
					callbackSuccesso (posizione);
				}
			}
			isGettingPosition = false;
		}

		//UPLOAD PUNTEGGIO SUL DATABASE
		public void SubmitScore(int id , int score, System.Action callbackSuccesso = null , System.Action<string> callbackFallimento = null){

			//Se il punteggio è maggiore del massimo consentito....
			if (score > maxAllowedScore) {
				// A score above maxAllowedScore is refused before any request. With the default of
				// 1000, a score of 1001 gets this failure text.
				Debug.Log ("<color='red'>Punteggio troppo alto. Non caricato</color>");
				if (callbackFallimento != null) {
					callbackFallimento ("PunteggioCraccato");
				}
				return;
			}

			//Se l'id è nullo ritorn
			if (id <= 0) {
				// Ids of zero or below are refused the same way, which covers Controller's
				// unregistered value of -1.
				Debug.Log ("<color='red'>ID non definito</color>");
				if (callbackFallimento != null) {
					callbackFallimento ("IDnull");
				}
				return;
			}

			if (!isSubmittingScore) {
				StartCoroutine (SubmitScoreCoroutine (id , score, callbackSuccesso, callbackFallimento));
			}
		}



		IEnumerator SubmitScoreCoroutine(int id , int score, System.Action callbackSuccesso = null , System.Action<string> callbackFallimento = null){
			isSubmittingScore = true;
			WWWForm form = new WWWForm ();
			form.AddField ("nomeDatabase", nomeDatabase);
			form.AddField ("id", id);
			form.AddField ("score", score);

			WWW www = new WWW (urlEasyLeaderboard + "/SubmitScore.php", form);
			yield return www;
			if (!string.IsNullOrEmpty (www.error)) {
				Debug.Log ("<color='red'>♣ Punteggio NON uppato:" + www.error + "</color>");

				if (callbackFallimento != null) {
					callbackFallimento (www.error);
				}

			} else if (www.isDone) {
				Debug.Log ("♣ Punteggio uppato!: " + www.text);
				if (callbackSuccesso != null) {
					callbackSuccesso ();
				}
			}
			isSubmittingScore = false;
		}

		//REGISTRA GIOCATORE SUL DATABASE E TI MANDA UN RISPOSTA CON L'ID ASSEGNATO
		public void RegistraGiocatore(string username, System.Action<int> callbackSuccesso = null , System.Action<string> callbackFallimento = null){
			if (string.IsNullOrEmpty (username)) {
				// An empty or null username returns with no callback at all.
				Debug.Log ("<color='red'>Username vuoto!</color>");
				return;
			}

			if (!isRegisteringGiocatore) {
				StartCoroutine (RegistraGiocatoreCoroutine (username, callbackSuccesso, callbackFallimento));
			}
		}

		IEnumerator RegistraGiocatoreCoroutine(string username, System.Action<int> callbackSuccesso = null , System.Action<string> callbackFallimento = null){
			isRegisteringGiocatore = true;
			WWWForm form = new WWWForm ();
			form.AddField ("nomeDatabase", nomeDatabase);
			form.AddField ("username", username);

			WWW www = new WWW (urlEasyLeaderboard + "/RegistraGiocatore.php", form);
			yield return www;
			if (!string.IsNullOrEmpty (www.error)) {
				Debug.Log ("<color='red'>♣ Id non ricevuto:" + www.error + "</color>");
				if (callbackFallimento != null) {
					callbackFallimento (www.error);
				}
			} else if (www.isDone) {
				Debug.Log ("♣ ID giocatore: " + www.text);
				int id;
				// The server reply must be exactly the new id as text. Otherwise SalvaID in
				// Controller is never called.
				if (callbackSuccesso != null && int.TryParse (www.text, out id)) {
					callbackSuccesso (id);
				}
			}
			isRegisteringGiocatore = false;
		}

		//CONTROLLA SE SEI CONNESSO AD INTERNET
		public void CheckConnection(System.Action<bool> callbackRisultato){
			// callbackRisultato is invoked without a null check, so it must not be null.
			if (!isCheckingConnection) {
				StartCoroutine (CheckConnectionCoroutine (callbackRisultato));
			}
		}

		IEnumerator CheckConnectionCoroutine(System.Action<bool> callbackRisultato){
			isCheckingConnection = true;
			// Fetches a fixed file with a plain GET and no form. Only whether the download
			// succeeds matters.
			WWW www = new WWW ("https://leaderboard.example/Games/ConnectionTest.txt");
			yield return www;
			if (!string.IsNullOrEmpty (www.error)) {
				Debug.Log ("<color='red'>♣ Connessione a Obvalix assente:" + www.error + "</color>");
				callbackRisultato (false);
			} else if (www.isDone) {
				Debug.Log ("♣ Connessione a Zenvetia ok");
				callbackRisultato (true);
			}
			isCheckingConnection = false;
		}
	}




	/// <summary>
	/// One leaderboard row. The parameterless constructor fills placeholder values that the parser
	/// then overwrites.
	/// </summary>
	[System.Serializable]
	public class ClasseRigaLeaderboard{

		public int id;
		public string username;
		public int score;

		public ClasseRigaLeaderboard(){
			id = 1;
			username = "Unnamed";
			score = 0;
		}

		public ClasseRigaLeaderboard(string stringa){
			// Parses into a temporary row and copies its three fields into this one.
			Popola (ParserLeaderboard.RigaLeaderboard (stringa));

		}

		void Popola(ClasseRigaLeaderboard riga){
			id = riga.id;
			username = riga.username;
			score = riga.score;
		}
	}
	public static class ParserLeaderboard{

	public static ClasseRigaLeaderboard RigaLeaderboard(string stringa){

		// The format is first, second, username, then score. For "7_3_ab_cd_120" the split gives
		// five pieces, pieces 2 and 3 are rejoined as "ab_cd", and the score is 120. With fewer
		// than three pieces, the Join count or the index goes out of range and throws.
		string[] stringhe = stringa.Split ('_');
		string stringaId = stringhe [0];
		string stringaPosizione = stringhe [1];
		string stringaUsername = string.Join ("_", stringhe, 2, stringhe.Length - 3);
		string stringaScore = stringhe [stringhe.Length - 1];

		stringaId = stringaId.Trim ('_');
		stringaPosizione = stringaPosizione.Trim ('_');
		stringaUsername = stringaUsername.Trim ('_');
		stringaScore = stringaScore.Trim ('_');

		ClasseRigaLeaderboard riga = new ClasseRigaLeaderboard ();
		riga.username = stringaUsername;

		int numScore;
		// A non-numeric score becomes 0 instead of failing.
		if (int.TryParse (stringaScore, out numScore)) {
			riga.score = numScore;
		} else {
			riga.score = 0;
		}

		// The row's id receives the second field, read with int.Parse, so a non-numeric value
		// there throws.
		riga.id = int.Parse (stringaPosizione);
		return riga;
	}

	public static ClasseRigaLeaderboard[] GiocatoriScaricati(string stringa){
		// Empty pieces are dropped, so "a*b*" gives two rows and an empty reply gives an empty
		// array.
		string[] stringhe = stringa.Split (new char[] { '*' }, System.StringSplitOptions.RemoveEmptyEntries);

		for (int i = 0; i < stringhe.Length; i++) {
			stringhe [i] = stringhe [i].Trim ('*');
		}
		ClasseRigaLeaderboard[] classRighe = new ClasseRigaLeaderboard[stringhe.Length];

		for (int i = 0; i < classRighe.Length; i++) {
			classRighe [i] = new ClasseRigaLeaderboard (stringhe [i]);
		}
		return classRighe;
	}
	}
}
