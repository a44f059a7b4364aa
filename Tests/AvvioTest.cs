/*
 * Checks start-up through Base.Accendi. The first power-on lands on SchermataNome and saves one
 * power-on. Values set before entering MenuHome come back on the next power-on, and a shorter
 * saved ManiComprate array is widened to the current number of hands.
 */
using UnityEngine;
using Xunit;

public class AvvioTest : Base {

	[Fact]
	public void LaPrimaAccensioneCaricaSchermataNomeESalva() {
		Accendi();
		Assert.Equal("SchermataNome", Application.loadedLevelName);
		Host.Clear();
		Assert.Equal(1, PlayerPrefs.GetInt("Accensioni"));
	}

	[Fact]
	public void DopoMenuHomeLaProssimaAccensioneRiportaOgniValore() {
		var controller = Accendi();
		controller.nome = "Anna";
		controller.id = 7;
		controller.bestScores = new int[] { 50, 40, 30, 20 };
		controller.volume = 0.5f;
		controller.partite = 9;
		controller.autoSubmit = true;
		controller.maniComprate[1] = true;
		controller.manoEquipaggiata = 1;
		Application.LoadLevel("MenuHome");
		Host.Frame();

		Host.Clear();
		controller = Accendi();
		Assert.Equal("MenuHome", Application.loadedLevelName);
		Assert.Equal(new[] { 50, 40, 30, 20 }, controller.bestScores);
		Assert.Equal(new[] { true, true }, controller.maniComprate);
		// accensioni is expected to be 2 because this test has powered on twice: the first Accendi
		// counted one and the one above counted the second.
		Assert.Equal(("Anna", 7, 0.5f, 9, 2, true, 1), (controller.nome, controller.id, controller.volume, controller.partite, controller.accensioni, controller.autoSubmit, controller.manoEquipaggiata));

		// ADEGUA ARRAY: un vettore salvato più corto tiene la mano nuova
		PlayerPrefsX.SetBoolArray("ManiComprate", new[] { true });
		PlayerPrefs.Save();
		Host.Clear();
		controller = Accendi();
		// The saved array has one entry and the controller has two hands, so the first value comes
		// from the save and the new hand keeps false.
		Assert.Equal(new[] { true, false }, controller.maniComprate);

		controller.CancellaSalvataggi();
		Assert.False(PlayerPrefs.HasKey("Partite"));
	}
}
