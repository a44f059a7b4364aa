/*
 * Tests the leaderboard screens. Each test builds MostraScore lists and SubmitScore senders
 * through Lista and Invio, which take their templates from Prefab, then lets Host run and reads
 * the texts of tagged objects through Testi. The tests check that a submitted score shows up after
 * Ricarica, that sync sends the best stored score, and that an empty name or zero points is not
 * sent. They also check each mode's date window, mode switching and badge removal, Prova's row
 * layout and how PulsanteRicarica scales with badges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// La classifica di dreamlo (L1) e la sua schermata (L2). La classifica dura per tutta l'esecuzione:
// ogni test usa nomi suoi.
public class SchermateTest : Base {

	// Un prefab di riga o di scritta: inattivo nella scena, con RectTransform e Text
	static GameObject Prefab(string tag) {
		var g = new GameObject(tag);
		g.SetActive(false);
		g.tag = tag;
		g.AddComponent<RectTransform>();
		// Testi reads GetComponent<Text>().text from every object with the tag, so each template
		// needs a Text or that lookup throws.
		g.AddComponent<Text>();
		return g;
	}

	static MostraScore Lista(string modalita) {
		return Nuovo<MostraScore>(m => {
			m.gameObject.AddComponent<dreamloLeaderBoard>();
			m.modalita = modalita;
			m.maxRisultati = 1000;
			m.ogg = Prefab("Badge");
			m.posizione = Prefab("Posizione");
			m.nome = Prefab("Nome");
			m.punteggio = Prefab("Punteggio");
			m.container = new GameObject("Contenitore");
		});
	}

	static SubmitScore Invio(bool sync) {
		return Nuovo<SubmitScore>(s => {
			s.sync = sync;
			s.pulsanteShare = new GameObject("Share");
			s.scrittaShare = new GameObject("ScrittaShare");
		});
	}

	static string[] Testi(string tag) {
		return Array.ConvertAll(GameObject.FindGameObjectsWithTag(tag), g => g.GetComponent<Text>().text);
	}

	[Fact]
	public void SubmitScoreMandaLUltimoPunteggioERicaricaLoElenca() {
		var controller = Accendi();
		controller.nome = "L1Anna";
		controller.lastScoreUltimo = 42;
		var lista = Lista("All");
		var invio = Invio(false);
		Host.Run(0.1f);
		Assert.DoesNotContain("L1Anna", Testi("Nome"));

		invio.Submit();
		lista.Ricarica();
		Host.Run(1);
		// This reads the score at the index where the name sits, so it relies on the Nome and
		// Punteggio objects coming back from the tag search in matching row order.
		Assert.Equal("42", Testi("Punteggio")[Array.IndexOf(Testi("Nome"), "L1Anna")]);
		Assert.Equal(Vector3.zero, invio.pulsanteShare.transform.localScale);
	}

	[Fact]
	public void SubmitScoreConSyncMandaIlMiglioreESenzaNomeOPuntiNonMandaNulla() {
		var controller = Accendi();
		controller.bestScores = new[] { 70, 60, 0, 0 };
		controller.lastScoreUltimo = 5;
		controller.nome = "L1Sync";
		var conSync = Invio(true);
		// The name changes between creations, and the assertions below require each sender to keep
		// the name set just before it was made.
		controller.nome = "";
		var senzaNome = Invio(false);
		controller.nome = "L1Zero";
		var senzaPunti = Invio(false);
		var classifica = Nuovo<dreamloLeaderBoard>();
		Host.Frame();

		conSync.Submit();
		senzaNome.Submit();
		// This is zeroed only after the first two Submit calls, so only senzaPunti sends zero
		// points; conSync is expected to send 70, the highest of bestScores, not the last score 5.
		controller.lastScoreUltimo = 0;
		senzaPunti.Submit();
		classifica.LoadScores();
		var voci = classifica.ToListHighToLow();
		Assert.Equal(70, voci.Find(v => v.playerName == "L1Sync").score);
		Assert.DoesNotContain(voci, v => v.playerName == "" || v.playerName == "L1Zero");
		Assert.False(conSync.scrittaShare.activeSelf);
	}

	[Fact]
	public void MostraScoreElencaOgniModalitaSecondoLaData() {
		DateTime ora = DateTime.Now;
		// The scores are 400 minus the index (400, 399, 398, 397), so the list ranks the names in
		// this array's order and Take(quante) compares in sequence.
		var voci = new[] { ("L1DataOra", ora), ("L1DataCinqueOre", ora.AddHours(-5)), ("L1DataDieciGiorni", ora.AddDays(-10)), ("L1DataQuarantaGiorni", ora.AddDays(-40)) };
		// Each window adds one older entry: Test keeps the entry made now, Week adds the five-hour
		// one, Month the ten-day one, All the forty-day one.
		var attese = new Dictionary<string, int> { ["Test"] = 1, ["Week"] = 2, ["Month"] = 3, ["All"] = 4 };
		foreach (var (modalita, quante) in attese) {
			Host.Clear();
			var lista = Lista(modalita);
			for (int i = 0; i < voci.Length; i++)
				lista.GetComponent<dreamloLeaderBoard>().AddScore(voci[i].Item1, 400 - i, voci[i].Item2);
			Host.Run(0.1f);
			// Only L1Data names are kept, because the leaderboard also holds names from the other
			// tests.
			Assert.Equal(voci.Take(quante).Select(v => v.Item1), Testi("Nome").Where(n => n.StartsWith("L1Data")));
		}
	}

	[Fact]
	public void CambiaModalitaTogliIBadgeEProvaDisponeCentoRighe() {
		var lista = Lista("All");
		lista.GetComponent<dreamloLeaderBoard>().AddScore("L2Bea", 3);
		var pulsanti = new[] { Nuovo<Button>(), Nuovo<Button>(), Nuovo<Button>() };
		var gestore = Nuovo<GestoreLeaderboard>(g => {
			g.pulsanti = pulsanti;
			g.mostraScore = lista.gameObject;
		});
		Nuovo<Prova>(p => {
			p.ogg = Prefab("Riga");
			p.posizione = Prefab("Untagged");
			p.nome = Prefab("NomeProva");
			p.punteggio = Prefab("Untagged");
			p.container = new GameObject("Contenitore");
		});
		Host.Run(0.1f);
		var vecchi = GameObject.FindGameObjectsWithTag("Badge");
		Assert.NotEmpty(vecchi);

		gestore.CambiaModalita("Week");
		Assert.Equal("Week", lista.modalita);
		Assert.Equal(new[] { true, true, false }, Array.ConvertAll(pulsanti, p => p.interactable));
		Host.Frame();
		// Destroy takes effect only after the frame, and Unity's overloaded == makes a destroyed
		// object equal null.
		Assert.All(vecchi, b => Assert.True(b == null));
		Assert.Contains("L2Bea", Testi("Nome"));

		// Rows are placed 90 units apart starting at -160: row 0 at -160, row 1 at -250, row 99 at
		// -9070.
		Assert.Equal(Enumerable.Range(0, 100).Select(i => -160f - 90 * i), GameObject.FindGameObjectsWithTag("Riga").Select(r => r.transform.localPosition.y));
		Assert.All(GameObject.FindGameObjectsWithTag("NomeProva"), n => Assert.Equal(8, n.transform.localPosition.y));
	}

	[Fact]
	public void PulsanteRicaricaSiNascondeFinCheCeUnBadge() {
		var ricarica = Nuovo<PulsanteRicarica>();
		Host.Frame();
		Assert.Equal(Vector3.one, ricarica.transform.localScale);
		var badge = new GameObject("Riga") { tag = "Badge" };
		Host.Frame();
		Assert.Equal(Vector3.zero, ricarica.transform.localScale);
		UnityEngine.Object.Destroy(badge);
		Host.Run(0.1f);
		Assert.Equal(Vector3.one, ricarica.transform.localScale);
	}
}
