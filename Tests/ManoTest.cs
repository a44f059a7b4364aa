/*
 * Plays the level built by Livello and checks the rules of a match. It covers start-up state,
 * catching petals, losing lives, new wheels, pause, game over with record submission, the
 * best-score table, perfect angles, the bonus heart, the rewarded extra life and the camera.
 * Finisci sets a score and forces Perso. Manca moves the hand aside so that a press misses.
 */
using System.Threading;
using UnityEngine;
using Xunit;

public class ManoTest : Base {

	/// <summary>
	/// punti and ekafErocs are reset together, and points are then added only through
	/// AumentaPunteggio. The one second that follows lets the Perso coroutine finish.
	/// </summary>
	static void Finisci(Mano mano, int punti) {
		mano.punti = 0;
		mano.ekafErocs = 0;
		for (int i = 0; i < punti; i++) mano.AumentaPunteggio();
		mano.StartCoroutine(mano.Perso());
		Host.Run(1);
	}

	/// <summary>
	/// Waits for the hand to be idle, then presses with the hand at x 5, where no petal is under
	/// it. It waits again and puts the hand back at (0, −0.5).
	/// </summary>
	static void Manca(Mano mano) {
		Assert.True(Host.Run(2, () => !mano.attivo));
		mano.transform.position = new Vector3(5, -0.5f, 0);
		Host.PressMouse(0);
		Host.Frame();
		Assert.True(Host.Run(2, () => !mano.attivo));
		mano.transform.position = new Vector3(0, -0.5f, 0);
	}

	[Fact]
	public void LaPartitaComincia() {
		AccendiServer();
		var mano = Livello.Gioca(c => { c.manoEquipaggiata = 1; c.autoSubmit = true; });
		var controller = mano.controller;
		Assert.Same(mano.skinSuSprite[1], mano.spriteSu.sprite);
		Assert.Same(mano.skinGiuSprite[1], mano.spriteGiu.sprite);
		Assert.True(controller.tempoGiocoAttivo);
		Assert.Equal(1, controller.partite);
		Assert.False(mano.submitPulsante.activeSelf);
		// The start window ends parked at y 800 and is deactivated.
		Assert.Equal(800, mano.finestraIniziale.transform.localPosition.y, 0.01f);
		Assert.False(mano.finestraIniziale.activeSelf);
		Assert.Equal(3, mano.presiStage);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Petalo").Length);
		// With the local server on, the ad connection check is expected to succeed within 5 s.
		Assert.True(Host.Run(5, () => controller.connessoServerAd));
	}

	[Fact]
	public void LaManoPrendeUnPetaloEUnBucoCostaUnaVita() {
		var mano = Livello.Gioca();
		Livello.Prendi(mano);
		var petalo = mano.petalo;
		// One catch takes presiStage from 3 to 2.
		Assert.Equal(2, mano.presiStage);
		Assert.Equal(mano.punti.ToString(), mano.scrittaPunti.text);
		// The caught petal is pushed to z 8 while the hand drops to about y −2.5. The hand then
		// returns to −0.5 and the petal keeps falling.
		Assert.True(Host.Run(1, () => petalo.transform.position.z == 8));
		Assert.InRange(mano.transform.position.y, -2.6f, -2.4f);
		float y = petalo.transform.position.y;
		Assert.True(Host.Run(1, () => !mano.attivo));
		Assert.InRange(mano.transform.position.y, -0.55f, -0.45f);
		Assert.True(petalo.transform.position.y < y);

		mano.transform.position = new Vector3(5, -0.5f, 0);
		Host.PressMouse(0);
		Host.Frame();
		Assert.Equal(2, mano.vite);
		// A miss costs a life and zooms the camera past 5.5. After 2.1 s the size is back at 5,
		// and the third heart has dropped below y 4 and been switched off.
		Assert.True(mano.teleCamera.orthographicSize > 5.5f);
		Host.Run(2.1f);
		Assert.Equal(5, mano.teleCamera.orthographicSize);
		Assert.True(mano.viteOgg[2].transform.position.y < 4);
		Assert.False(mano.viteOgg[2].activeSelf);
	}

	[Fact]
	public void PresiIPetaliArrivaLaRuotaNuova() {
		var mano = Livello.Gioca();
		var prima = mano.oggetto;
		for (int i = 0; i < 3; i++) Livello.Prendi(mano);
		// After the third catch, schema reaches 2. One frame later the old wheel has been
		// destroyed and compares equal to null.
		Assert.True(Host.Run(3, () => mano.schema == 2));
		Host.Frame();
		Assert.True(prima == null);
		Assert.Contains(mano.numPetali, new[] { 1, 2, 3, 4, 5, 6, 8, 10 });
		Assert.Equal(mano.numPetali, mano.presiStage);
		Assert.Equal(mano.numPetali, GameObject.FindGameObjectsWithTag("Petalo").Length);
		// With 3 points, for example, velocitaFalsa must lie between 100 + 10.5 − 1 = 109.5 and
		// 140 + 10.5 = 150.5.
		Assert.InRange(mano.velocitaFalsa, 100 + mano.punti * 3.5f - 1, 140 + mano.punti * 3.5f);
		Assert.True(Host.Run(1, () => mano.teleCamera.transform.position.x == 0 && !mano.attivo));

		for (int i = 0; i < 300; i++) mano.AumentaPunteggio();
		mano.Mondo();
		// After 300 more points, Mondo is expected to give exactly 900 and a camera size of 5, 10
		// or 15.
		Assert.Equal(900, mano.velocitaFalsa);
		Assert.Contains(mano.teleCamera.orthographicSize, new[] { 5f, 10f, 15f });
	}

	[Fact]
	public void LaPausaFermaIlTempoEMostraIlMenu() {
		var mano = Livello.Gioca();
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		// Escape pauses the game: timeScale becomes 0, input is blocked and game time stops. The
		// pause menu still slides to y 90, and a second Escape resumes play and parks the menu at
		// 800.
		Assert.Equal(0, Time.timeScale);
		Assert.True(mano.noInput);
		Assert.False(mano.controller.tempoGiocoAttivo);
		Host.Run(1);
		Assert.Equal(90, mano.menuPausa.transform.localPosition.y);
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.True(Host.Run(1, () => !mano.menuPausa.activeSelf));
		Assert.Equal(800, mano.menuPausa.transform.localPosition.y);
	}

	[Fact]
	public void LUltimaVitaPersaFinisceLaPartitaESpedisceIlRecord() {
		AccendiServer();
		var mano = Livello.Gioca(c => { c.nome = "Anna"; c.partite = 9; c.accensioni = 4; });
		var controller = mano.controller;
		Livello.Prendi(mano);
		for (int i = 0; i < 3; i++) Manca(mano);
		// One catch and three misses end the game. The local server registers Anna as id 1 and
		// reports global position 1.
		Assert.True(Host.Run(5, () => mano.scrittaPosizioneGlobale.text == "1"));
		Assert.Equal(1, controller.id);
		Assert.Equal(mano.punti, controller.bestScores[0]);
		Assert.True(mano.fasciaNewRecord.activeSelf);
		Assert.True(mano.pannelloPerso.activeSelf);
		Assert.True(Host.Run(2, () => mano.finestraPerso.transform.localPosition.y == 90));
		// contaPartite is expected back at 0 after this game over.
		Assert.Equal(0, controller.contaPartite);
	}

	[Fact]
	public void LaTabellaDeiRecordEIlPunteggioFalso() {
		var mano = Livello.Gioca(c => c.bestScores = new[] { 50, 40, 30, 20 });
		var controller = mano.controller;
		Finisci(mano, 60);
		// 60 beats 50, so the table shifts down and 20 drops out. Next, 45 goes in between 50 and
		// 40. Then 10 is below 40, so the table stays and only lastScoreUltimo records it.
		Assert.Equal(new[] { 60, 50, 40, 30 }, controller.bestScores);
		Finisci(mano, 45);
		Assert.Equal(new[] { 60, 50, 45, 40 }, controller.bestScores);
		Assert.True(mano.bloccoBestScore.activeSelf);
		Finisci(mano, 10);
		Assert.Equal(new[] { 60, 50, 45, 40 }, controller.bestScores);
		Assert.Equal(10, controller.lastScoreUltimo);

		// Here punti is set directly, without AumentaPunteggio. Perso then leaves the table and
		// the last score unchanged and sets id to −1.
		mano.punti = 500;
		mano.StartCoroutine(mano.Perso());
		Host.Run(1);
		Assert.Equal(new[] { 60, 50, 45, 40 }, controller.bestScores);
		Assert.Equal(10, controller.lastScoreUltimo);
		Assert.Equal(-1, controller.id);
	}

	[Fact]
	public void LAngoloPerfettoEIlPetaloCuore() {
		var mano = Livello.Gioca();
		// A petal caught within 4° of upright gives 2 points and shows Perfect. One caught at
		// 20–30° adds only 1, taking punti to 3.
		Livello.Prendi(mano, z => z < 4 || z > 356);
		Assert.Equal(2, mano.punti);
		Assert.True(mano.scrittaPerfect.activeSelf);
		Livello.Prendi(mano, z => z > 20 && z < 30);
		Assert.Equal(3, mano.punti);

		Manca(mano);
		Host.Run(2.1f);
		// After a miss and the camera recovery, Mondo is called up to 3000 times, 1 ms apart,
		// until a PetaloCuore wheel appears. Catching it restores the third life and puts that
		// heart back at its stored position.
		for (int i = 0; i < 3000 && GameObject.FindGameObjectsWithTag("PetaloCuore").Length == 0; i++) {
			Thread.Sleep(1);
			mano.Mondo();
			Host.Frame();
		}
		Livello.Prendi(mano);
		Assert.Equal(3, mano.vite);
		Assert.True(mano.viteOgg[2].activeSelf);
		Assert.Equal(mano.cuoriPosition[2].y, mano.viteOgg[2].transform.position.y);
	}

	[Fact]
	public void UnaVitaInPiuConLaPubblicitaPremio() {
		AccendiServer();
		var mano = Livello.Gioca();
		Assert.True(Host.Run(5, () => mano.controller.connessoServerAd));
		mano.vite = 0;
		// vite is 0 and salt is 0.3 before a 300-point game over, and in this state the One More
		// Life panel is expected to show.
		mano.salt = 0.3f;
		Finisci(mano, 300);
		Assert.True(mano.pannelloOneMoreLife.activeSelf);
		// The reward is expected to apply at once: oneMoreLife is set, there is one life and the
		// first heart is back. Input unblocks within 2 s.
		mano.MostraRewardedAd();
		Assert.True(mano.oneMoreLife);
		Assert.Equal(1, mano.vite);
		Assert.True(mano.viteOgg[0].activeSelf);
		Assert.True(Host.Run(2, () => !mano.noInput));
	}

	[Fact]
	public void LaCameraEIFollowerDellaVelocita() {
		var mano = Livello.Gioca();
		var pendolo = new GameObject("Pendolo").AddComponent<Pendolo>();
		pendolo.prendiValori = true;
		// FadeOutSize takes the camera to 800 and FadeInSize brings it back to 5, each within 1.1
		// s. CameraHit(2) adds 2 at once, and the size settles back to 5 within 0.4 s.
		mano.FadeOutSize();
		Host.Run(1.1f);
		Assert.Equal(800, mano.teleCamera.orthographicSize);
		mano.FadeInSize();
		Host.Run(1.1f);
		Assert.Equal(5, mano.teleCamera.orthographicSize);
		mano.CameraHit(2);
		Assert.Equal(7, mano.teleCamera.orthographicSize);
		Host.Run(0.4f);
		Assert.Equal(5, mano.teleCamera.orthographicSize);

		var ruota = mano.oggetto.GetComponent<Rotazione>();
		float angolo = ruota.transform.rotation.eulerAngles.z;
		// A 0.1 s frame turns the wheel by about velocita × 0.1 degrees, checked modulo 360. The
		// pendulum's speed z is velocita / 100 but never below 2: with velocita 300 that is 30°
		// and 3.
		Host.Frame(0.1f);
		Assert.Equal(Mano.velocita, ruota.z);
		Assert.InRange((ruota.transform.rotation.eulerAngles.z - angolo + 360) % 360, Mano.velocita * 0.09f, Mano.velocita * 0.11f);
		Assert.Equal(System.Math.Max(2, Mano.velocita * 0.01f), pendolo.speed.z);
	}
}
