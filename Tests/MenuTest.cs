/*
 * Exercises Pulsante, GestoreShopMenu, CompraPacco, GestoreShop and the ad objects on a powered-on
 * game. Log swaps Console.Out to capture what an action prints. Pagato makes the store answer paid
 * only while an action runs. MenuShop builds a two-hand shop menu. The store's two private static
 * fields are cleared through reflection.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Menu, impostazioni, shop e pubblicità (M1..M6), con gli oggetti come li terrebbe la scena; il negozio
// statico di GestoreShop riparte da zero a ogni test.
public class MenuTest : Base {

	public MenuTest() { NegozioDaInizializzare(); }

	/// <summary>
	/// Both fields are private statics. With them at null, RestorePurchases reports not
	/// initialised, as the restore test checks at its end.
	/// </summary>
	static void NegozioDaInizializzare() {
		foreach (var campo in new[] { "m_StoreController", "m_StoreExtensionProvider" })
			typeof(GestoreShop).GetField(campo, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	// Le righe che azione scrive nel log
	static string Log(Action azione) {
		// Console.Out is restored in the finally block even if the action throws, so later tests
		// still write to the real console.
		var prima = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { azione(); }
		finally { Console.SetOut(prima); }
		return log.ToString();
	}

	// Il negozio risponde pagato soltanto durante azione
	static void Pagato(Action azione) {
		// paidInTests is reset in the finally block, so a throwing action cannot leave later
		// purchases paid.
		UnityPurchasing.paidInTests = true;
		try { azione(); }
		finally { UnityPurchasing.paidInTests = false; }
	}

	static GameObject Figlio(string nome, GameObject padre) {
		var g = new GameObject(nome);
		g.transform.SetParent(padre.transform);
		return g;
	}

	// Il menu dello shop di MenuHome: pannello chiuso con CallbackShop, per ogni mano un toggle e un overlay
	// che compra (CompraPacco)
	static GestoreShopMenu MenuShop() {
		// The menu object is tagged GestoreShopMenu and built inactive, so its arrays and children
		// exist before it starts.
		var g = new GameObject("GestoreShopMenu");
		g.tag = "GestoreShopMenu";
		g.SetActive(false);
		var menu = g.AddComponent<GestoreShopMenu>();
		menu.menuShop = Figlio("MenuShop", g);
		menu.menuShop.SetActive(false);
		menu.menuShop.AddComponent<CallbackShop>().gestoreShopMenu = menu;
		menu.toggleMani = new Toggle[2];
		menu.overlayBuy = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			menu.toggleMani[i] = Figlio("Mano" + i, menu.menuShop).AddComponent<Toggle>();
			menu.overlayBuy[i] = Figlio("Compra" + i, menu.menuShop);
			// Each overlay's CompraPacco carries its hand index, and the purchase tests buy index
			// 1.
			menu.overlayBuy[i].AddComponent<CompraPacco>().numMano = i;
		}
		g.SetActive(true);
		return menu;
	}

	[Fact]
	public void IlPulsanteMostraIValoriERimpicciolisceCambiandoLivello() {
		var controller = Accendi();
		(controller.nome, controller.bestScores[2], controller.autoSubmit, controller.volume) = ("Anna", 30, true, 0.3f);
		// With prendiScore and scoreDaPrendere 2, the text shows bestScores[2], which is 30.
		// nomePredefinito fills the input field with the name, and the toggle and scrollbar take
		// autoSubmit and volume.
		var pulsante = Nuovo<Pulsante>(p => {
			p.gameObject.AddComponent<InputField>();
			p.gameObject.AddComponent<Text>();
			p.gameObject.AddComponent<Toggle>();
			p.scrollbarVolume = p.gameObject.AddComponent<Scrollbar>();
			p.nomePredefinito = p.prendiScore = p.autoSubmit = true;
			p.scoreDaPrendere = 2;
		});
		Host.Frame();
		Assert.Equal(("Anna", "30", true, 0.3f), (pulsante.GetComponent<InputField>().text, pulsante.GetComponent<Text>().text, pulsante.GetComponent<Toggle>().isOn, pulsante.scrollbarVolume.value));

		// CambiaLivello first loads the Loader scene additively and shrinks the button to zero.
		// After 0.38 s the level is still SchermataNome, and Crediti follows within another 0.1 s.
		string log = Log(() => {
			pulsante.CambiaLivello("Crediti");
			Host.Run(0.38f);
		});
		Assert.Contains("Loaded level (additive): Loader", log);
		Assert.Equal(Vector3.zero, pulsante.transform.localScale);
		Assert.Equal("SchermataNome", Application.loadedLevelName);
		Assert.True(Host.Run(0.1f, () => Application.loadedLevelName == "Crediti"));
	}

	[Fact]
	public void EscTornaIndietroApreIlMenuEsciEChiudeLoShop() {
		Accendi();
		Nuovo<Pulsante>(p => p.scenaPrecedente = "MenuHome");
		Host.Frame();
		// With scenaPrecedente set, Escape returns to MenuHome through the additive LoaderGiallo
		// scene.
		Host.PressKey(KeyCode.Escape);
		string log = Log(() => Assert.True(Host.Run(1, () => Application.loadedLevelName == "MenuHome")));
		Assert.Contains("Loaded level (additive): LoaderGiallo", log);

		var esci = new GameObject("MenuEsci");
		var shop = new GameObject("MenuShop");
		esci.SetActive(false);
		shop.SetActive(false);
		// Without scenaPrecedente, Escape opens menuEsci. With the shop open it closes the shop
		// instead, and once menuShop is null it opens the exit menu again.
		var pulsante = Nuovo<Pulsante>(p => (p.menuEsci, p.menuShop) = (esci, shop));
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(esci.activeSelf);
		pulsante.TogliMenuEsci();
		Assert.False(esci.activeSelf);

		shop.SetActive(true);
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.False(shop.activeSelf || esci.activeSelf);
		pulsante.menuShop = null;
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(esci.activeSelf);
		// Esci is expected to ask the host to quit.
		pulsante.Esci();
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void LeImpostazioniCambianoAutoSubmitEVolumeEFannoClick() {
		var controller = Accendi();
		var pulsante = Nuovo<Pulsante>(p => p.scrollbarVolume = p.gameObject.AddComponent<Scrollbar>());
		Host.Frame();
		// AutoSubmit turns the setting on. AggiornaVolume applies the scrollbar's 0.2 to
		// AudioListener.volume by the next frame. Suono plays on the controller's AudioSource.
		pulsante.AutoSubmit();
		Assert.True(controller.autoSubmit);
		pulsante.scrollbarVolume.value = 0.2f;
		pulsante.AggiornaVolume(0);
		Host.Frame();
		Assert.Equal(0.2f, AudioListener.volume);
		pulsante.Suono();
		Assert.True(controller.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void CheckNameAbilitaIlPulsanteSoloConUnNome() {
		var pulsante = Nuovo<Pulsante>(p => p.gameObject.AddComponent<Button>());
		// The button is interactable only when the name is not empty.
		pulsante.CheckName("");
		Assert.False(pulsante.GetComponent<Button>().interactable);
		pulsante.CheckName("Anna");
		Assert.True(pulsante.GetComponent<Button>().interactable);
	}

	[Fact]
	public void LaManoNeraNonPagataNonSiCompraPagataSiEquipaggiaESalva() {
		var controller = Accendi();
		var menu = MenuShop();
		var compra = menu.overlayBuy[1].GetComponent<CompraPacco>();
		// Unpaid, the purchase logs OnPurchaseFailed and the hand stays unbought.
		Assert.Contains("OnPurchaseFailed", Log(compra.Compra));
		Assert.False(controller.maniComprate[1]);

		Pagato(compra.Compra);
		// Paid, hand 1 is bought and equipped, its overlay is hidden and its toggle is on. After
		// Host.Clear, the saved ManiComprate holds true for both hands.
		Assert.Equal((true, 1), (controller.maniComprate[1], controller.manoEquipaggiata));
		Assert.False(menu.overlayBuy[1].activeSelf);
		Assert.True(menu.toggleMani[1].isOn);
		Host.Clear();
		Assert.Equal(new[] { true, true }, PlayerPrefsX.GetBoolArray("ManiComprate"));
	}

	[Fact]
	public void UnProdottoCheIlNegozioNonHaNonSiCompra() {
		var controller = Accendi();
		var compra = MenuShop().overlayBuy[1].GetComponent<CompraPacco>();
		string id = GestoreShop.prodotto_mano_nera, log;
		// With an id the store does not list, the purchase logs BuyProductID: FAIL and buys
		// nothing. The finally block restores the static id for later tests.
		GestoreShop.prodotto_mano_nera = "mano_sconosciuta";
		try { log = Log(() => Pagato(compra.Compra)); }
		finally { GestoreShop.prodotto_mano_nera = id; }
		Assert.Contains("BuyProductID: FAIL", log);
		Assert.False(controller.maniComprate[1]);
	}

	[Fact]
	public void RestorePurchasesSoloSuAppleEConIlNegozioPronto() {
		Accendi();
		var shop = GameObject.FindGameObjectWithTag("GestoreShop").GetComponent<GestoreShop>();
		var piattaforma = Application.platform;
		try {
			// Restore continues on IPhonePlayer and is refused on WindowsPlayer. The original
			// platform is put back before the store is cleared.
			Application.platform = RuntimePlatform.IPhonePlayer;
			Assert.Contains("RestorePurchases continuing: True", Log(shop.RestorePurchases));
			Application.platform = RuntimePlatform.WindowsPlayer;
			Assert.Contains("RestorePurchases FAIL. Not supported", Log(shop.RestorePurchases));
		}
		finally { Application.platform = piattaforma; }
		NegozioDaInizializzare();
		Assert.Contains("RestorePurchases FAIL. Not initialized.", Log(shop.RestorePurchases));
	}

	[Fact]
	public void IlMenuShopTogliGliOverlayDelleManiComprateEEquipaggia() {
		// AggiornaShop runs before power-on, with no fields set, and must finish without throwing.
		Nuovo<GestoreShopMenu>().AggiornaShop();
		var controller = Accendi();
		var menu = MenuShop();
		controller.maniComprate[1] = true;
		// With hand 1 bought, entering the menu hides its overlay and leaves hand 0's toggle on.
		// ToggleToccato(1) swaps the toggles, and leaving the menu saves ManoEquipaggiata as 1.
		menu.EntraMenu();
		Assert.True(menu.menuShop.activeSelf);
		Assert.False(menu.overlayBuy[1].activeSelf);
		Assert.Equal(new[] { true, false }, Array.ConvertAll(menu.toggleMani, t => t.isOn));
		menu.ToggleToccato(1);
		Assert.Equal(new[] { false, true }, Array.ConvertAll(menu.toggleMani, t => t.isOn));
		menu.EsciMenu();
		Assert.False(menu.menuShop.activeSelf);
		Host.Clear();
		Assert.Equal(1, PlayerPrefs.GetInt("ManoEquipaggiata"));
	}

	[Fact]
	public void LaPubblicitaSiMostraEIlLivelloSaCheLaRewardedEPronta() {
		var controller = Accendi();
		Assert.Contains("Ad shown", Log(controller.MostraAd));
		// il livello senza i suoi frame: qui conta solo che riceva RewardedPronto
		var livello = new GameObject("Mano");
		livello.tag = "ControllerLivello";
		var mano = livello.AddComponent<Mano>();
		// The bare Mano has only its tag and component. The message is expected to set
		// rewardedAdPronto on it.
		controller.gestoreAds.SendMessage("ControllaSeRewardedPronto");
		Assert.True(mano.rewardedAdPronto);
	}

	[Fact]
	public void ConnessoUnityAdsDiceAlControllerSeIlServerRisponde() {
		var controller = Accendi();
		// connessoServerAd starts true, so the closed port must turn it false. With the local
		// server on, the same message turns it back true.
		controller.connessoServerAd = true;
		controller.gestoreAds.SendMessage("ConnessoUnityAds");
		Assert.True(Host.Run(5, () => !controller.connessoServerAd));
		AccendiServer();
		controller.gestoreAds.SendMessage("ConnessoUnityAds");
		Assert.True(Host.Run(5, () => controller.connessoServerAd));
	}

	[Fact]
	public void DistruggiAdToglieIlBannerDellAvvio() {
		Accendi();
		// A GameObject converts to true while it exists. Destroy takes effect at the end of the
		// frame, hence the frame before the banner is found gone.
		Assert.True(GameObject.FindGameObjectWithTag("AdMob"));
		var livello = new GameObject("Mano");
		livello.SetActive(false);
		livello.AddComponent<Mano>().DistruggiAd();
		Host.Frame();
		Assert.False(GameObject.FindGameObjectWithTag("AdMob"));
	}
}
