// Sostituto di LeanTween, la libreria di tween: il componente di un oggetto nascosto fa avanzare ogni
// tween a ogni frame di deltaTime (o del tempo non scalato dopo setUseEstimatedTime(true)); setDelay
// aspetta prima; un tween finisce esattamente sul suo obiettivo e si ferma se il suo oggetto è distrutto.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only seven ease types exist in this stub; LeanTween's own LeanTweenType has many more, such as
/// easeOutQuad.
/// </summary>
public enum LeanTweenType { linear, easeInBack, easeInExpo, easeInQuint, easeInSine, easeOutExpo, easeOutSine }

public class LTDescr {
	internal GameObject oggetto;
	internal float durata, ritardo, trascorso;
	internal bool tempoReale, iniziato;
	internal Func<float, float> ease = t => t;
	internal Func<Vector3> leggi;
	internal Action<Vector3> scrivi;
	internal Vector3 da, a;

	public LTDescr setEase(LeanTweenType easeType) {
		switch (easeType) {
			case LeanTweenType.easeInBack: ease = t => t * t * (2.70158f * t - 1.70158f); break;
			case LeanTweenType.easeInExpo: ease = t => t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1)); break;
			case LeanTweenType.easeInQuint: ease = t => t * t * t * t * t; break;
			case LeanTweenType.easeInSine: ease = t => 1 - (float)Math.Cos(t * Math.PI / 2); break;
			case LeanTweenType.easeOutExpo: ease = t => 1 - (float)Math.Pow(2, -10 * t); break;
			case LeanTweenType.easeOutSine: ease = t => (float)Math.Sin(t * Math.PI / 2); break;
			default: ease = t => t; break;
		}
		return this;
	}

	public LTDescr setEase(AnimationCurve easeCurve) {
		ease = easeCurve.Evaluate;
		return this;
	}

	public LTDescr setUseEstimatedTime(bool useEstimatedTime) {
		tempoReale = useEstimatedTime;
		return this;
	}

	public LTDescr setDelay(float delay) {
		ritardo = delay;
		return this;
	}

	// Risponde true quando il tween è finito
	internal bool Avanza() {
		if (!oggetto) return true;
		float dt = tempoReale ? Time.deltaReale : Time.deltaTime;
		if (!iniziato) {
			ritardo -= dt;
			if (ritardo > 0) return false;
			iniziato = true;
			da = leggi();
			dt = -ritardo;
		}
		trascorso += dt;
		float t = durata <= 0 ? 1 : Math.Min(trascorso / durata, 1);
		scrivi(t >= 1 ? a : da + (a - da) * ease(t));
		return t >= 1;
	}
}

public class LeanTween {
	static Motore motore;

	class Motore : MonoBehaviour {
		internal List<LTDescr> tween = new List<LTDescr>();

		void Update() {
			foreach (var t in tween.ToArray())
				if (tween.Contains(t) && t.Avanza()) tween.Remove(t);
		}
	}

	static LTDescr Aggiungi(GameObject oggetto, Vector3 a, float time, Func<Vector3> leggi, Action<Vector3> scrivi) {
		if (motore == null) {
			var nascosto = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(nascosto);
			motore = nascosto.AddComponent<Motore>();
		}
		var d = new LTDescr { oggetto = oggetto, a = a, durata = time, leggi = leggi, scrivi = scrivi };
		motore.tween.Add(d);
		return d;
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) {
		return Aggiungi(gameObject, to, time, () => gameObject.transform.position, v => gameObject.transform.position = v);
	}

	public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) {
		return Aggiungi(rectTrans.gameObject, to, time, () => rectTrans.anchoredPosition, v => rectTrans.anchoredPosition = new Vector2(v.x, v.y));
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time) {
		Transform t = gameObject.transform;
		return Aggiungi(gameObject, new Vector3(0, to, 0), time, () => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z));
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) {
		return Aggiungi(gameObject, to, time, () => gameObject.transform.localScale, v => gameObject.transform.localScale = v);
	}

	// Ruota attorno a z di to gradi a partire dalla rotazione che trova
	public static LTDescr rotate(RectTransform rectTrans, float to, float time) {
		Quaternion partenza = Quaternion.identity;
		return Aggiungi(rectTrans.gameObject, new Vector3(to, 0, 0), time, () => {
			partenza = rectTrans.localRotation;
			return Vector3.zero;
		}, v => rectTrans.localRotation = partenza * Quaternion.Euler(new Vector3(0, 0, v.x)));
	}

	public static LTDescr alpha(RectTransform rectTrans, float to, float time) {
		Image immagine = rectTrans.GetComponent<Image>();
		return Aggiungi(rectTrans.gameObject, new Vector3(to, 0, 0), time, () => new Vector3(immagine.color.a, 0, 0), v => {
			Color c = immagine.color;
			c.a = v.x;
			immagine.color = c;
		});
	}

	public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time) {
		return Aggiungi(canvasGroup.gameObject, new Vector3(to, 0, 0), time, () => new Vector3(canvasGroup.alpha, 0, 0), v => canvasGroup.alpha = v.x);
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) {
		return Aggiungi(gameObject, new Vector3(to, 0, 0), time, () => new Vector3(from, 0, 0), v => callOnUpdate(v.x));
	}

	public static bool isTweening(GameObject gameObject) {
		return motore != null && motore.tween.Exists(t => ReferenceEquals(t.oggetto, gameObject));
	}

	public static void cancel(GameObject gameObject) {
		if (motore != null) motore.tween.RemoveAll(t => ReferenceEquals(t.oggetto, gameObject));
	}
}
