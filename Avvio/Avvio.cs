// La partenza del gioco su questa macchina: fa la parte dell'host (Unity) con lo stand-in del motore.
// Crea gli oggetti della scena di avvio come l'host li caricherebbe, fa girare i frame in tempo reale
// per i secondi dati (se no 4) e poi esce.
using System.Globalization;
using EasyLeaderboardNamespace;
using UnityEngine;

public static class Avvio {

	public static GameObject ScenaIniziale() {
		var oggettoController = Oggetto("Controller", "Controller", null);
		oggettoController.AddComponent<AudioSource>();
		var controller = oggettoController.AddComponent<Controller>();
		controller.suoni = new AudioClip[] { new AudioClip() };
		controller.maniComprate = new bool[2];

		var oggettoAds = Oggetto("GestoreAds", "GestoreAds", oggettoController);
		oggettoAds.AddComponent<GestoreAds>();
		controller.gestoreAds = oggettoAds;

		Oggetto("GestoreShop", "GestoreShop", oggettoController).AddComponent<GestoreShop>();
		Oggetto("AdMob", "AdMob", oggettoController).AddComponent<GestoreBanner>();

		var oggettoClassifica = Oggetto("EasyLeaderboard", "Untagged", null);
		oggettoClassifica.AddComponent<EasyLeaderboard>().nomeDatabase = "Giocatori";

		foreach (var g in new[] { oggettoController, oggettoClassifica }) g.SetActive(true);
		return oggettoController;
	}

	static GameObject Oggetto(string nome, string tag, GameObject padre) {
		var g = new GameObject(nome);
		g.tag = tag;
		if (padre == null) g.SetActive(false);
		else g.transform.SetParent(padre.transform);
		return g;
	}

	static void Main(string[] args) {
		float secondi = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 4;
		ScenaIniziale();
		Host.RunRealTime(secondi);
		if (!Host.quitRequested) Application.Quit();
	}
}
