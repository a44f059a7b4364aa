/*
 * Waits a set delay when the object starts, then tweens its RectTransform to the target position
 * with LeanTween, using the chosen easing curve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MoveLean : MonoBehaviour
{
    //*****************************DICHIARAZIONI VARIABILI***********************

    public Vector3 vettore;
    public float tempo;
    public float delay;
    public LeanTweenType easeType;

    //****************************FUNZIONE START***************************

    public IEnumerator  Start()
	{
        // WaitForSeconds counts scaled time, so with Time.timeScale at zero this delay never ends.
        yield return new WaitForSeconds(delay);
		
		LeanTween.move(GetComponent<RectTransform>(),vettore,tempo).setEase(easeType).setUseEstimatedTime(true);
	}

    //****************************FUNZIONE UPDATE***************************

    public void Update()
    {
		
	}
}
