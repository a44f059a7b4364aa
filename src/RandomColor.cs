using UnityEngine;

#pragma warning disable 108

[System.Serializable]
public class RandomColor : MonoBehaviour {

    //*****************************DICHIARAZIONI VARIABILI***********************

    public Color[] colori;
	public bool pseudo;
	public int seed;

    //****************************FUNZIONE START***************************

    //funzione start
    public void Start () 
	{
			
	}

    //funzione random colore
    public void  RandomColore()
    {
        //scelta colore pseudo-casuale con seed basata sul tempo di caricamento in secondi
        if (pseudo){
			seed = (int)Time.timeSinceLevelLoad;
			Random.seed = seed;
		}

        //scelta colore
		int choice = Random.Range (0, colori.Length);
		GetComponent<SpriteRenderer>().color = colori [choice];
        
    }

    //funzione onenable
    public void  OnEnable()
	{
        //scelta colore a ogni inizializzazione dell'oggetto
		RandomColore ();
	}
}
