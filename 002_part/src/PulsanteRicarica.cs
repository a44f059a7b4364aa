using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PulsanteRicarica : MonoBehaviour
{
	//****************************FUNZIONE START***************************
	
	//Funzione start
	public void  Start()
	{
		
	}
	
	//****************************FUNZIONE UPDATE***************************
	
	public void  Update()
	{
		//pulsante attivo quando non ci sono badge
		if(gameObject.activeSelf==true)
			if(GameObject.FindGameObjectWithTag("Badge")!=null)
				gameObject.SetActive(false);
		if(gameObject.activeSelf==false)
			if(GameObject.FindGameObjectWithTag("Badge")==null)
				gameObject.SetActive(true);
		
	}
}
