/*
 * Checks the leaderboard client and its users against the local server started by AccendiServer,
 * or against the closed port that Base sets. Aspetta, Registra and Classifica turn callback
 * results into awaited values, each polling Host.Run for up to 10 s. Riga builds the row object
 * that GestoreEasyLeaderboard and Leaderboard take as their row prefab.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using EasyLeaderboardNamespace;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTest : Base {

	/// <summary>
	/// Only reference types are accepted, because null marks a value not yet delivered. The value
	/// is read once more after the wait.
	/// </summary>
	static T Aspetta<T>(Func<T> valore) where T : class {
		Assert.True(Host.Run(10, () => valore() != null));
		return valore();
	}

	/// <summary>
	/// Registers the name, waits for a positive id, then submits the score and waits for its
	/// callback. The empty string only marks the callback as called.
	/// </summary>
	static int Registra(string nome, int punti) {
		int id = 0;
		string fatto = null;
		EasyLeaderboard.instance.RegistraGiocatore(nome, nuovo => id = nuovo);
		Assert.True(Host.Run(10, () => id > 0));
		EasyLeaderboard.instance.SubmitScore(id, punti, () => fatto = "");
		Aspetta(() => fatto);
		return id;
	}

	static ClasseRigaLeaderboard[] Classifica(Func<ClasseRigaLeaderboard[], bool> attesa) {
		ClasseRigaLeaderboard[] righe = null;
		// Each poll that finds no accepted result sends a new GetScores request, so several may be
		// in flight. The first result the predicate accepts ends the wait.
		Assert.True(Host.Run(10, () => {
			if (righe != null && attesa(righe)) return true;
			EasyLeaderboard.instance.GetScores(10, r => righe = r);
			return false;
		}));
		return righe;
	}

	// Una riga prefab come nella scena: RectTransform e RigaLeaderboard con tre testi figli
	static GameObject Riga(string tag) {
		var riga = new GameObject("Riga") { tag = tag };
		riga.AddComponent<RectTransform>();
		var script = riga.AddComponent<RigaLeaderboard>();
		var testi = new Text[3];
		for (int i = 0; i < 3; i++) {
			var figlio = new GameObject("Testo");
			figlio.transform.SetParent(riga.transform, false);
			testi[i] = figlio.AddComponent<Text>();
		}
		(script.scrittaPosizione, script.scrittaNome, script.scrittaPunteggio) = (testi[0], testi[1], testi[2]);
		return riga;
	}

	static RigaLeaderboard Prima(string tag) { return GameObject.FindGameObjectsWithTag(tag)[0].GetComponent<RigaLeaderboard>(); }

	[Fact]
	public void LeChiamateDiEasyLeaderboardArrivanoAlServer() {
		AccendiServer();
		Avvio.ScenaIniziale();
		var classifica = EasyLeaderboard.instance;
		// The server gives out ids in order: 1, then 2.
		Assert.Equal(1, Registra("Anna", 40));
		Assert.Equal(2, Registra("Bea", 70));
		string cambiato = null, connesso = null, posizione = null;
		classifica.ChangeUsername(2, "Beatrice", () => cambiato = "");
		Aspetta(() => cambiato);
		classifica.GetPosition(1, pos => posizione = pos.ToString());
		classifica.CheckConnection(ok => connesso = ok.ToString());
		// After the rename, Anna (40) is in position 2 behind Beatrice (70). Row ids follow list
		// order: Beatrice, who registered as 2, has row id 1.
		Assert.Equal("2", Aspetta(() => posizione));
		Assert.Equal("True", Aspetta(() => connesso));
		var righe = Classifica(r => true);
		Assert.Equal(("Beatrice", 70, 1), (righe[0].username, righe[0].score, righe[0].id));
		Assert.Equal(("Anna", 40, 2), (righe[1].username, righe[1].score, righe[1].id));
	}

	[Fact]
	public void LeChiamateRifiutateEIlServerCheNonRisponde() {
		Avvio.ScenaIniziale();
		var classifica = EasyLeaderboard.instance;
		var errori = new List<string>();
		string connesso = null;
		classifica.RegistraGiocatore("", id => errori.Add("registrato"), errori.Add);
		classifica.SubmitScore(1, classifica.maxAllowedScore + 1, null, errori.Add);
		classifica.SubmitScore(0, 10, null, errori.Add);
		// The over-limit score and the zero id are refused at once, in that order. The empty-name
		// registration adds nothing synchronously.
		Assert.Equal(new[] { "PunteggioCraccato", "IDnull" }, errori);
		classifica.GetScores(10, r => errori.Add("scaricati"), errori.Add);
		classifica.CheckConnection(ok => connesso = ok.ToString());
		Assert.Equal("False", Aspetta(() => connesso));
		// With the closed port, CheckConnection reports False, and a third, non-empty error
		// arrives instead of the scores.
		Assert.True(Host.Run(10, () => errori.Count == 3));
		Assert.NotEqual("scaricati", errori[2]);
		Assert.NotEmpty(errori[2]);
	}

	[Fact]
	public void InMenuHomeIlGiocatoreSiRegistraEPoiSpedisceIlRecord() {
		AccendiServer();
		var controller = Accendi();
		controller.nome = "Anna";
		controller.bestScores[0] = 30;
		Application.LoadLevel("MenuHome");
		// Loading MenuHome with a name set registers the player as id 1, saved to PlayerPrefs, and
		// submits bestScores[0]. Loading it again sends the raised 45 under the same name.
		Assert.True(Host.Run(10, () => controller.id == 1));
		Assert.Equal(1, PlayerPrefs.GetInt("id"));
		Classifica(r => r[0].score == 30);
		controller.bestScores[0] = 45;
		Application.LoadLevel("MenuHome");
		Assert.Equal("Anna", Classifica(r => r[0].score == 45)[0].username);
	}

	[Fact]
	public void CambiaNomeDalPulsante() {
		AccendiServer();
		var controller = Accendi();
		controller.id = Registra("Anna", 10);
		var pulsante = new GameObject("Pulsante").AddComponent<Pulsante>();
		// CambiaNome renames the controller's player on the server. An empty name leaves
		// controller.nome as Carla.
		pulsante.CambiaNome("Carla");
		Classifica(r => r[0].username == "Carla");
		pulsante.CambiaNome("");
		Assert.Equal("Carla", controller.nome);
	}

	[Fact]
	public void GestoreEasyLeaderboardFaUnaRigaPerGiocatore() {
		AccendiServer();
		var controller = Accendi();
		Registra("Anna", 30);
		controller.id = Registra("Bea", 50);
		Text posizione = null;
		// The same setup runs twice. With the client present, rows tagged Riga show Bea first with
		// 50, and the position reads 1°. After the EasyLeaderboard object is gone, 100 rows named
		// Unnamed appear and the position text stays null.
		foreach (var tag in new[] { "Riga", "RigaVuota" }) {
			var gestore = new GameObject("Gestore");
			gestore.SetActive(false);
			var script = gestore.AddComponent<GestoreEasyLeaderboard>();
			script.prefabRiga = Riga(tag);
			script.containerPrefab = new GameObject("Container").AddComponent<RectTransform>();
			script.scrittaPosizione = posizione = new GameObject("Posizione").AddComponent<Text>();
			gestore.SetActive(true);
			if (tag == "Riga") {
				Assert.True(Host.Run(10, () => posizione.text == "1°"));
				Assert.Equal(2, GameObject.FindGameObjectsWithTag("Riga").Length);
				var prima = Prima("Riga");
				Assert.Equal(("1", "Bea", "50"), (prima.scrittaPosizione.text, prima.scrittaNome.text, prima.scrittaPunteggio.text));
				// Destroy completes at the end of the frame, so the Host.Frame below runs before
				// the second pass.
				UnityEngine.Object.Destroy(EasyLeaderboard.instance.gameObject);
			}
			Host.Frame();
		}
		Assert.Equal(100, GameObject.FindGameObjectsWithTag("RigaVuota").Length);
		Assert.Equal("Unnamed", Prima("RigaVuota").scrittaNome.text);
		Assert.Null(posizione.text);
	}

	[Fact]
	public void LeaderboardScaricaLaClassificaDiSempreEQuellaDelMese() {
		AccendiServer();
		// Two scores are posted straight to the server's SubmitScore.php form with bestScore 1, so
		// the board has rows before Leaderboard starts.
		using (var client = new HttpClient())
			foreach (var (nome, punti) in new[] { ("Anna", "30"), ("Bea", "50") })
				client.PostAsync(Environment.GetEnvironmentVariable("WWW_SERVER") + "/Games/Cartella/SubmitScore.php", new FormUrlEncodedContent(
					new Dictionary<string, string> { ["nome"] = nome, ["score"] = punti, ["bestScore"] = "1" })).Wait();
		var oggetto = new GameObject("Leaderboard");
		oggetto.SetActive(false);
		var classifica = oggetto.AddComponent<Leaderboard>();
		classifica.container = new GameObject("Container").AddComponent<RectTransform>();
		classifica.rigaPrefab = Riga("Riga");
		classifica.bloccaTasti = new GameObject("Blocco");
		classifica.bloccaTasti.SetActive(false);
		oggetto.SetActive(true);
		// bloccaTasti must come on while the download runs and go off when it ends. Bea, with 50,
		// heads the two rows.
		Assert.True(Host.Run(1, () => classifica.bloccaTasti.activeSelf));
		Assert.True(Host.Run(10, () => !classifica.bloccaTasti.activeSelf));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Riga").Length);
		Assert.Equal("Bea", Prima("Riga").scrittaNome.text);
		// Month mode fills classificaMensile with both entries and still shows two rows, not four.
		classifica.CambiaModalita("Month");
		Assert.True(Host.Run(10, () => !classifica.isDownloading));
		Host.Frame();
		Assert.Equal(2, classifica.classificaMensile.Length);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Riga").Length);
		// With WWW_SERVER on the closed port, failed downloads in both modes must still clear
		// isDownloading and release bloccaTasti.
		Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:9");
		foreach (var tipo in new[] { "All", "Month" }) {
			classifica.CambiaModalita(tipo);
			Assert.True(Host.Run(10, () => !classifica.bloccaTasti.activeSelf && !classifica.isDownloading));
		}
	}

	[Fact]
	public void SubmitScoreMioPassaLePosizioniAllaMano() {
		AccendiServer();
		var mano = Livello.Gioca(c => { c.nome = "Anna"; c.lastScoreUltimo = 30; });
		new GameObject("Submit").AddComponent<SubmitScoreMio>();
		Host.Frame();
		// Pressing L sends lastScoreUltimo 30. On an empty board, both the global and the monthly
		// position come back as 1°.
		Host.PressKey(KeyCode.L);
		Assert.True(Host.Run(10, () => mano.scrittaPosizioneGlobale.text == "1°"));
		Assert.Equal("1°", mano.scrittaPosizioneMensile.text);
	}

	[Fact]
	public void IlCambioNomeSiVedeSoloConLaConnessione() {
		Avvio.ScenaIniziale();
		// Without the server, the change-name button starts active and must go inactive. With the
		// server, it starts inactive and must become active.
		foreach (bool server in new[] { false, true }) {
			if (server) AccendiServer();
			var pulsante = new GameObject("CambiaNome");
			pulsante.SetActive(!server);
			var oggetto = new GameObject("Nascondi");
			oggetto.SetActive(false);
			oggetto.AddComponent<NascondiChangeYourName>().cambiaUsername = pulsante;
			oggetto.SetActive(true);
			Assert.True(Host.Run(10, () => pulsante.activeSelf == server));
		}
	}
}
