/*
 * Waits half a second, then tweens this object's Y to 0 over half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InizializzaLeanTween : MonoBehaviour {

	IEnumerator Start () {
		yield return new WaitForSeconds(0.5f);
		LeanTween.moveY(gameObject, 0f, 0.5f);
	}
}
