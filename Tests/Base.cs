using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Ogni test parte da una scena vuota e da salvataggi vuoti, in un file di questo processo (altre copie
// del progetto fanno girare i loro test nello stesso momento); il web va a una porta chiusa di questa
// macchina, o al server sostituto se il test lo accende.
public abstract class Base : IDisposable {
	ServerFinto server;

	protected Base() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "gioco-test-" + Environment.ProcessId + ".prefs"));
		Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:9");
		Host.Clear();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	public void Dispose() {
		if (server != null) server.Ferma();
		File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"));
	}

	protected void AccendiServer() {
		server = ServerFinto.Avvia();
		Environment.SetEnvironmentVariable("WWW_SERVER", server.Indirizzo);
	}

	protected static Controller Accendi() {
		var controller = Avvio.ScenaIniziale().GetComponent<Controller>();
		Assert.True(Host.Run(5, () => Application.loadedLevelName != ""));
		return controller;
	}
}
