/*
 * Builds single effect and UI components through Base.Nuovo, drives them for fixed stretches of
 * Host time and asserts their positions, scales, colours, alphas and texts. Callbacks from Scala
 * and TransizioniUI are observed through closures that write into a local counter or list. The
 * language test switches the static Application.systemLanguage around each component it creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Gli effetti visivi (L3), le transizioni dell'interfaccia (L4) e i testi tradotti (L5).
public class EffettiTest : Base {

	/// <summary>
	/// Adding 0f turns a rounded negative zero into positive zero, so tuples built from rotations
	/// and positions compare with plain 0.
	/// </summary>
	static float Tondo(float v) { return (float)Math.Round(v, 2) + 0f; }

	[Fact]
	public void GliEffettiMuovonoScalanoEColoranoIPezzi() {
		var pulsa = Nuovo<Ingrandisci>(c => {
			c.velocita = 72;
			c.ScaleAmountX = c.ScaleAmountY = 1;
		});
		var padrone = new GameObject("Padrone");
		padrone.transform.position = new Vector3(5, 5, 0);
		var ombra = Nuovo<Ombra2D>(c => {
			c.proprietario = padrone.transform;
			c.distacco = new Vector2(1, -1);
		});
		var colori = new Color[100];
		// Each of the 100 palette colours has its own red value (i/100), so Contains can tell
		// whether the renderer took its colour from this array.
		for (int i = 0; i < colori.Length; i++) colori[i] = new Color(i / 100f, 0, 0, 1);
		// Each call builds a fresh RandomColor with pseudo set, and a second call further down is
		// expected to pick the same colour as the first.
		Func<SpriteRenderer> colora = () => Nuovo<RandomColor>(c => {
			c.gameObject.AddComponent<SpriteRenderer>();
			c.colori = colori;
			c.pseudo = true;
		}).GetComponent<SpriteRenderer>();
		var primo = colora();
		var muovi = Nuovo<MoveLean>(c => {
			c.vettore = new Vector3(30, 40, 0);
			// tempo and delay are both 0.3 s. After 0.25 s the mover is still at zero, and after
			// one more second it has reached (30, 40, 0).
			c.tempo = c.delay = 0.3f;
		});
		var sali = Nuovo<InizializzaLeanTween>(c => c.transform.position = new Vector3(0, 500, 0));
		int giri = 0;
		var scala = Nuovo<Scala>(c => {
			c.curva.preWrapMode = c.curva.postWrapMode = WrapMode.PingPong;
			c.callbackAnimazione = new UnityEvent();
			c.callbackAnimazione.AddListener(() => giri++);
		});
		var finestra = Nuovo<UIWindowBase>();
		var vuota = Nuovo<NonDrawingImage>();
		// At 0.25 s the 0.3 s delay has not ended, so MoveLean has not moved and
		// InizializzaLeanTween still sits at y 500, while Ingrandisci has already scaled past
		// 1.25.
		Host.Run(0.25f);
		Assert.InRange(pulsa.transform.localScale.x, 1.25f, 1.4f);
		// The shadow's position is the owner's (5, 5) plus distacco (1, -1), which gives (6, 4).
		Assert.Equal(new Vector3(6, 4, 0), ombra.transform.position);
		Assert.Equal((Vector3.zero, 500f), (muovi.transform.localPosition, sali.transform.position.y));
		Assert.Contains(primo.color, colori);
		Assert.Equal(primo.color, colora().color);
		finestra.OnDrag(new PointerEventData { delta = new Vector2(3, 4) });
		Assert.Equal(new Vector3(3, 4, 0), finestra.transform.position);
		vuota.SetVerticesDirty();
		Assert.Equal(0, vuota.vertexCount);

		float minima = 9, massima = 0;
		// The predicate always returns false, so the full second runs while every frame records
		// Scala's smallest and largest scale. The PingPong curve must swing below 0.95 and above
		// 1.05, and its callback must fire at least five times.
		Host.Run(1, () => {
			minima = Math.Min(minima, scala.transform.localScale.x);
			massima = Math.Max(massima, scala.transform.localScale.x);
			return false;
		});
		Assert.Equal(2, pulsa.transform.localScale.x, 2);
		Assert.Equal((new Vector3(30, 40, 0), 0f), (muovi.transform.localPosition, sali.transform.position.y));
		Assert.True(minima < 0.95f && massima > 1.05f && giri >= 5);
	}

	[Fact]
	public void TransizioniUIAppareEScompareConLeCallback() {
		var stati = new List<(float, float, float, float)>();
		TransizioniUI t = null;
		Func<(float, float, float, float)> stato = () => (Tondo(t.transform.localScale.x), Tondo(t.transform.localPosition.x), Tondo(t.transform.localPosition.y), Tondo(t.transform.rotation.z));
		t = Nuovo<TransizioniUI>(c => {
			c.transform.localPosition = new Vector3(10, 20, 0);
			c.animazioneInEntrata = c.animazioneInUscita = true;
			c.scalaAppari = c.movimentoAppari = c.rotazioneAppari = true;
			c.scalaScompari = c.movimentoScompari = c.rotazioneScompari = true;
			c.scalaInizialeAppari = c.scalaFinaleScompari = Vector3.zero;
			c.vettoreMovimentoAppari = c.vettoreMovimentoScompari = new Vector2(0, 100);
			c.gradiRotazioneAppari = c.gradiRotazioneScompari = 90;
			c.callbackAppari = new UnityEvent();
			c.callbackScompari = new UnityEvent();
			c.callbackAppari.AddListener(() => stati.Add(stato()));
			c.callbackScompari.AddListener(() => stati.Add(stato()));
		});
		Host.Frame();
		// After one frame the entry transition starts at scale 0 and 100 below the rest position
		// (20 − 100 = −80). A rotation.z of −0.71 is the quaternion z of a −90° turn.
		Assert.Equal((0f, 10f, -80f, -0.71f), stato());
		Host.Run(1);
		t.Scompari();
		Host.Run(1);
		// The callbacks record the end states. Appearing ends at rest (scale 1, y 20, no turn).
		// Disappearing ends at scale 0, y 20 + 100 = 120 and quaternion z 0.71 for +90°.
		Assert.Equal(new[] { (1f, 10f, 20f, 0f), (0f, 10f, 120f, 0.71f) }, stati);
		Assert.False(t.gameObject.activeSelf);
		// Once disappearing has finished, the object is inactive and its transform is back at the
		// rest values.
		Assert.Equal((1f, 10f, 20f, 0f), stato());
		t.onEnable = true;
		t.Appari();
		Host.Run(1);
		// With onEnable set, Appari is expected to lead to a third callback.
		Assert.Equal(3, stati.Count);
	}

	[Fact]
	public void TransizioniUISfumaUnaImageEUnCanvasGroup() {
		Action<Component> sfuma = c => {
			var t = c.gameObject.AddComponent<TransizioniUI>();
			t.animazioneInEntrata = t.animazioneInUscita = t.opacitaAppari = t.opacitaScompari = true;
			t.opacitaInizialeAppari = 0;
			t.opacitaFinaleScompari = 0.2f;
		};
		var transizioni = new[] { Nuovo<Image>(sfuma).GetComponent<TransizioniUI>(), Nuovo<CanvasGroup>(sfuma).GetComponent<TransizioniUI>() };
		Func<(float, float)> alfa = () => (transizioni[0].GetComponent<Image>().color.a, transizioni[1].GetComponent<CanvasGroup>().alpha);
		Host.Frame();
		Assert.Equal((0f, 0f), alfa());
		Host.Run(1);
		Assert.Equal((1f, 1f), alfa());
		Array.ForEach(transizioni, t => t.Scompari(false));
		Host.Run(1);
		// Both components fade down to opacitaFinaleScompari, which is 0.2.
		Assert.Equal((0.2f, 0.2f), alfa());
		Array.ForEach(transizioni, t => t.Disattiva());
		// Disattiva is expected to restore full alpha at once, with no frames run.
		Assert.Equal((1f, 1f), alfa());
	}

	[Fact]
	public void LocalizedTextSceglieLaLinguaEDisattivaSeAndroidNasconde() {
		SystemLanguage lingua = Application.systemLanguage;
		var testi = new List<Text>();
		try {
			foreach (var l in new[] { SystemLanguage.Italian, SystemLanguage.English }) {
				// systemLanguage is a settable static here, so the finally block puts it back for
				// the tests that follow.
				Application.systemLanguage = l;
				testi.Add(Nuovo<Text>(t => {
					var tradotto = t.gameObject.AddComponent<LocalizedText>();
					tradotto.italiano = "Ciao";
					tradotto.inglese = "Hello";
					tradotto.resize = 30;
				}));
				Host.Frame();
			}
		}
		finally {
			Application.systemLanguage = lingua;
		}
		// Italian gets italiano with resize 30 as its font size. English gets inglese and keeps
		// size 14.
		Assert.Equal(("Ciao", 30, "Hello", 14), (testi[0].text, testi[0].fontSize, testi[1].text, testi[1].fontSize));
		// DisattivaSeAndroid is expected to have switched its own object off as soon as it became
		// active.
		Assert.False(Nuovo<DisattivaSeAndroid>().gameObject.activeSelf);
	}
}
