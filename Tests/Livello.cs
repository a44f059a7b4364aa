/*
 * Builds a playable level for ManoTest and OnlineTest. Gioca powers the game on and wires a Mano
 * on an inactive object with texts, hearts, a camera, wheel pools, sounds and panels. It then
 * activates the object and waits for the start window to close. Ruota makes an inactive wheel
 * whose children are evenly spaced petals with small colliders. Prendi waits until a petal is
 * under the hand and then simulates a press.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Il livello come lo terrebbe la scena di gioco: Mano sull'oggetto ControllerLivello, le ruote prefab
// (petali figli con Collider2D), le finestre, i pannelli, i cuori, la camera.
public static class Livello {

	/// <summary>
	/// Objects start active unless told otherwise, and rect adds a RectTransform for UI panels.
	/// </summary>
	static GameObject Oggetto(string nome, bool rect = false, bool attivo = true) {
		var g = new GameObject(nome);
		if (rect) g.AddComponent<RectTransform>();
		g.SetActive(attivo);
		return g;
	}

	static Text Testo() { return Oggetto("Testo").AddComponent<Text>(); }

	/// <summary>
	/// All four slots of a pool refer to the same wheel object.
	/// </summary>
	static GameObject[] Quattro(GameObject ruota) { return new[] { ruota, ruota, ruota, ruota }; }

	public static GameObject Ruota(int petali, string tag = "Petalo") {
		var ruota = Oggetto("Ruota", false, false);
		ruota.AddComponent<Rotazione>().prendiValori = true;
		for (int i = 0; i < petali; i++) {
			var petalo = new GameObject("Petalo") { tag = tag };
			petalo.AddComponent<Collider2D>().radius = 0.2f;
			petalo.transform.SetParent(ruota.transform, false);
			// Petal i sits at angle 2πi/n on a unit circle that starts straight below the centre.
			// For 4 petals, i=1 gives (1, 0) and i=2 gives (0, 1). Each petal is also turned by
			// 360i/n degrees.
			float angolo = 2 * MathF.PI * i / petali;
			petalo.transform.localPosition = new Vector3(MathF.Sin(angolo), -MathF.Cos(angolo), 0);
			petalo.transform.Rotate(new Vector3(0, 0, 360f * i / petali));
		}
		return ruota;
	}

	// Accende il gioco, costruisce il livello e aspetta che la mano accetti i tocchi
	public static Mano Gioca(Action<Controller> prepara = null) {
		var controller = Base.Accendi();
		if (prepara != null) prepara(controller);
		// All of Mano's fields are filled while its object is inactive, and the object is
		// activated only at the end.
		var oggetto = Oggetto("Mano", false, false);
		oggetto.tag = "ControllerLivello";
		oggetto.transform.position = new Vector3(0, -0.5f, 0);
		oggetto.AddComponent<AudioSource>();
		var mano = oggetto.AddComponent<Mano>();
		mano.modificatoreDifficolta = 1;
		mano.sizeCamera = 5;
		mano.vite = 3;
		mano.presiStage = 3;
		mano.sogliaPerfect = 10;
		mano.scrittaPunti = Testo();
		mano.puntiFinali = Testo();
		mano.scrittaPosizioneGlobale = Testo();
		mano.scrittaPosizioneMensile = Testo();
		mano.scrittaPunteggioMigliore = Testo();
		mano.teleCamera = Oggetto("Camera").AddComponent<Camera>();
		mano.viteOgg = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			mano.viteOgg[i] = Oggetto("Cuore");
			// The three hearts sit at x −1, 0 and 1 on y 4.
			mano.viteOgg[i].transform.position = new Vector3(i - 1, 4, 0);
		}
		mano.cuoriPosition = new Vector3[3];
		mano.listaOggetti1 = Quattro(Ruota(1));
		mano.listaOggetti2 = Quattro(Ruota(2));
		mano.listaOggetti3 = Quattro(Ruota(3));
		mano.listaOggetti4 = Quattro(Ruota(4));
		mano.listaOggetti5 = Quattro(Ruota(5));
		mano.listaOggetti6 = Quattro(Ruota(6));
		mano.listaOggetti8 = Quattro(Ruota(8));
		mano.listaOggetti10 = Quattro(Ruota(10));
		// The bonus pool holds one single-petal wheel tagged PetaloCuore, which ManoTest waits for
		// when it tests regaining a life.
		mano.listaOggettiBonus = new[] { Ruota(1, "PetaloCuore") };
		mano.suoni = new AudioClip[5];
		for (int i = 0; i < 5; i++) mano.suoni[i] = new AudioClip();
		mano.menuPausa = Oggetto("MenuPausa", true, false);
		mano.finestraIniziale = Oggetto("FinestraIniziale", true);
		mano.finestraPerso = Oggetto("FinestraPerso", true);
		mano.submitPulsante = Oggetto("Submit");
		mano.scrittaPerfect = Oggetto("Perfect", false, false);
		mano.pannelloPerso = Oggetto("PannelloPerso", false, false);
		mano.pannelloOneMoreLife = Oggetto("PannelloOneMoreLife", false, false);
		mano.fasciaNewRecord = Oggetto("NewRecord");
		mano.bloccoBestScore = Oggetto("BestScore");
		mano.spriteSu = Oggetto("Su").AddComponent<SpriteRenderer>();
		mano.spriteGiu = Oggetto("Giu").AddComponent<SpriteRenderer>();
		mano.skinSuSprite = new[] { new Sprite(), new Sprite() };
		mano.skinGiuSprite = new[] { new Sprite(), new Sprite() };
		oggetto.SetActive(true);
		// Play is ready once the start window has gone inactive, and this must happen within 3 s.
		Assert.True(Host.Run(3, () => !mano.finestraIniziale.activeSelf));
		return mano;
	}

	// Aspetta un petalo sotto la mano (con la rotazione z che angolo accetta) e tocca
	public static void Prendi(Mano mano, Func<float, bool> angolo = null) {
		// The probe point is 0.1 right of the hand and 0.3 above it. With the hand at (0, −0.5),
		// that is (0.1, −0.2).
		var punto = new Vector2(mano.transform.position.x + 0.1f, mano.transform.position.y + 0.3f);
		// A petal counts only when three things hold: the hand is idle (attivo is false), a
		// collider overlaps a 0.5 circle at the probe, and the optional angle test accepts the
		// petal's z rotation. The wait lasts up to 10 s.
		Assert.True(Host.Run(10, () => !mano.attivo && Physics2D.OverlapCircle(punto, 0.5f) is Collider2D petalo
			&& (angolo == null || angolo(petalo.transform.rotation.eulerAngles.z))));
		Host.PressMouse(0);
		Host.Frame();
	}
}
