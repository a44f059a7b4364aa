/*
 * Pulses an object's scale by reading a curve against time. The scale runs between its starting
 * value and scalaFinale. It can also fire an event once per curve cycle.
 */
using UnityEngine;
using UnityEngine.Events;

public class Scala : MonoBehaviour {

	public Vector3 scalaFinale = new Vector3(1.1f,1.1f,1.1f);
	public float velocita = 5f;
	public bool timeIndipendent = true;
	public AnimationCurve curva = new AnimationCurve(new Keyframe[] { new Keyframe(0.0f, -1.0f), new Keyframe(1.0f, 1.0f) });

	[Header("Opzionale")]
	public UnityEvent callbackAnimazione;

	private float tempo;
	private Transform trans;
	private Vector3 scalaIniziale;
	private float t;
	private float tempoPausa;
	private float currentKeyframe;
	private float oldKeyframe;

	void Start () {
		trans = GetComponent<Transform>();
		scalaIniziale = trans.localScale;
	}

	void Update () {
		if(timeIndipendent)
			tempo = Time.unscaledTime;
		else
			tempo = Time.time;
		// The default curve goes from -1 to 1. At t = -1, LerpUnclamped overshoots to 2×start −
		// final, so a start of 1 and a final of 1.1 gives 0.9.
		t = curva.Evaluate(tempo * velocita);
		if (callbackAnimazione.GetPersistentEventCount() > 0) {
			// The fractional part of the time wraps once per unit of tempo × velocita. A drop, or
			// a rise when the speed is negative, means a cycle ended.
			currentKeyframe = (tempo * velocita) % 1;
			if ((currentKeyframe < oldKeyframe && velocita > 0) || (currentKeyframe > oldKeyframe && velocita < 0))
				callbackAnimazione.Invoke();
			oldKeyframe = currentKeyframe;
		}
		trans.localScale = Vector3.LerpUnclamped(scalaIniziale, scalaFinale, t);
	}

	/// <summary>
	/// PingPong wrap makes the curve swing back and forth past its last key.
	/// </summary>
	void Reset() {
		curva.postWrapMode = WrapMode.PingPong;
		curva.preWrapMode = WrapMode.PingPong;
	}
}
