using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PulsanteRicarica : MonoBehaviour
{
	private Vector3 scalaIniziale;

	//****************************FUNZIONE START***************************
	
	//Funzione start
	public void  Start()
	{
		scalaIniziale = transform.localScale;
	}
	
	//****************************FUNZIONE UPDATE***************************
	
	public void  Update()
	{
		//pulsante visibile quando non ci sono badge (nascosto con la scala: un oggetto inattivo non riceve Update)
		if(transform.localScale!=Vector3.zero)
			if(GameObject.FindGameObjectWithTag("Badge")!=null)
				transform.localScale = Vector3.zero;
		if(transform.localScale==Vector3.zero)
			if(GameObject.FindGameObjectWithTag("Badge")==null)
				transform.localScale = scalaIniziale;
		
	}
}
