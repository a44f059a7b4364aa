using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Pulsante : MonoBehaviour
{
    //*****************************DICHIARAZIONI VARIABILI***********************

    public string scenaPrecedente;
    public bool verde;
    public bool autoSubmit;
    public bool nomeRichiesto;
    public bool nomePredefinito;
    public bool prendiScore;
    public GameObject menuEsci;
    public GameObject menuShop;
	public int scoreDaPrendere;
	public Scrollbar scrollbarVolume;

	private bool attivato = false;
	private Controller controller;

    //****************************FUNZIONE START***************************

    //Funzione start
    public void  Start()
    {
		//trova controller se risulta essere attivata qualunque caratteristica tramite controller
		if (scrollbarVolume != null || prendiScore || nomeRichiesto || nomePredefinito)
		    if (GameObject.FindGameObjectWithTag("Controller") != null)
			    controller = GameObject.FindGameObjectWithTag("Controller").GetComponent<Controller>();
		//attiva toggle se toggle attivato
		if (autoSubmit && GameObject.FindGameObjectWithTag("Controller")) 
		{
			controller = GameObject.FindGameObjectWithTag("Controller").GetComponent<Controller>();
			GetComponent<Toggle> ().isOn = controller.autoSubmit;
		}

		//titolo nome se premuto
        if (nomePredefinito) 
			gameObject.GetComponent<InputField>().text = controller.nome;

		//score
		if (prendiScore)
			gameObject.GetComponent<Text>().text = "" + controller.bestScores[scoreDaPrendere];

		//volume
		if(scrollbarVolume!=null)
			scrollbarVolume.value = controller.volume;
	}

	//metodo per cambiare livello chiamato dai pulsanti verdi
	public void  CambiaLivello(string livello)
	{
		if (attivato ==false)
		{
            //variazione scala del pulsante
            LeanTween.scale (gameObject, new Vector3 (0, 0, 0), 0.35f).setEase (LeanTweenType.easeInBack).setUseEstimatedTime(true);
	
			//suono
			Suono ();

			//cambio tempo e cambio scena
			Time.timeScale = 1;
		
			Application.LoadLevelAdditive("Loader");
			attivato = true;
			StartCoroutine (Carica (livello));
		}
	}

	//metodo per cambiare livello chiamato dai pulsanti gialli
	public void  CambiaLivelloGiallo(string livello)
	{
		if (attivato ==false)
		{
            //variazione scala del pulsante
            LeanTween.scale(gameObject, new Vector3(0, 0, 0), 0.35f).setEase(LeanTweenType.easeInBack).setUseEstimatedTime(true);

            //suono
            Suono ();

			//cambio tempo e cambio scena
			Time.timeScale = 1;
			Application.LoadLevelAdditive("LoaderGiallo");
			attivato = true;
			StartCoroutine (Carica(livello));
		}
	}

	//chamata per il suono del click
	public void  Suono()
	{
		//suono
		if (GameObject.FindGameObjectWithTag ("Controller"))
			GameObject.FindGameObjectWithTag ("Controller").SendMessage ("Click");
	}

	//Coroutine di attesa durante la scelta del livello
	public IEnumerator  Carica(string level)
    {

        yield return new WaitForSeconds(0.4f);
		Time.timeScale = 1;
		Application.LoadLevel(level);
		
	}

    //Funzione per attendere
    public IEnumerator Aspetta(float time)
    {
        yield return new WaitForSeconds(time);
    }

    //*****************************FUNZIONI************************************************  

    //Chiamata per autosumit
	public void  AutoSubmit()
	{
		GameObject.FindGameObjectWithTag ("Controller").SendMessage ("CambiaAutoSubmit");
	}

	//chiamata per l'aggiornamento del volume
	public void  AggiornaVolume(int vol)
	{
		controller.volume = scrollbarVolume.value;
	}

    //****************************FUNZIONE UPDATE***************************

    public void Update()
    {
        //pulsante indietro
        if (!string.IsNullOrEmpty(scenaPrecedente) && Input.GetKeyDown(KeyCode.Escape) && attivato == false)
        {
            if (verde)
                CambiaLivello(scenaPrecedente);
            else
                CambiaLivelloGiallo(scenaPrecedente);
            attivato = true;
        }

        //pulsanti escape per menù in-game
        if (menuEsci && (!menuShop || !menuShop.activeSelf) && Input.GetKeyDown(KeyCode.Escape) == true && menuEsci.activeSelf == false)
        {
            menuEsci.SetActive(true);
        }
        //pulsante escape menu shop
        if (menuShop && Input.GetKeyDown(KeyCode.Escape) == true && menuShop.activeSelf == true)
        {
            menuShop.SetActive(false);
        }
    }

	//aggiorna il nome inserito
	public void  CheckName(string nome)
	
	{
		//controlla che il nome non sia vuoto
        GetComponent<Button>().interactable = !string.IsNullOrEmpty(nome);

    }

    //toglie il menu di uscita dal gioco
	public void  TogliMenuEsci()
	{
		menuEsci.SetActive (false);
	}

	//cambia il nome in controller
	public void  CambiaNome(string nomeModificato)
	{
		GameObject.FindGameObjectWithTag ("Controller").SendMessage ("CambiaNome", nomeModificato);
	}

	//esce dal gioco
	public void  Esci()
	{
		Application.Quit();
	}
}
