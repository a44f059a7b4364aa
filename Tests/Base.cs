using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Ogni test parte da una scena vuota e da salvataggi vuoti; il web va a una porta chiusa di questa
// macchina, o al server sostituto se il test lo accende.
public abstract class Base : IDisposable {
	ServerFinto server;

	protected Base() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(AppContext.BaseDirectory, "gioco-test.prefs"));
		Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:9");
		Host.Clear();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	public void Dispose() {
		if (server != null) server.Ferma();
	}

	protected void AccendiServer() {
		server = ServerFinto.Avvia();
		Environment.SetEnvironmentVariable("WWW_SERVER", server.Indirizzo);
	}

	// Un oggetto come lo tiene una scena: costruito inattivo, con i campi impostati, poi attivato
	protected static T Nuovo<T>(Action<T> imposta = null) where T : Component, new() {
		var g = new GameObject(typeof(T).Name);
		g.SetActive(false);
		g.AddComponent<RectTransform>();
		T c = g.AddComponent<T>();
		if (imposta != null) imposta(c);
		g.SetActive(true);
		return c;
	}

	internal static Controller Accendi() {
		var controller = Avvio.ScenaIniziale().GetComponent<Controller>();
		Assert.True(Host.Run(5, () => Application.loadedLevelName != ""));
		return controller;
	}
}
