using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class GestoreLeaderboard : MonoBehaviour
{
    public Button[] pulsanti;

    public GameObject mostraScore;

    //Funzione che cambia il text che indica la modalita di gioco da mostrare
    //secondo il pulsante premuto e compie delle operazioni riguardanti i pulsanti stessi
    public virtual void CambiaModalita(string mode)
    {
        //Cancella i badge vecchi
        for (int i = 0; i < GameObject.FindGameObjectsWithTag("Badge").Length; i++)
            Destroy(GameObject.FindGameObjectsWithTag("Badge")[i]);


        //cambia il testo in base alla modalita
        mostraScore.SendMessage("CambiaModalita", mode);


        switch (mode)
        {
            case "All":
                pulsanti[0].interactable = false;
                pulsanti[1].interactable = true;
                pulsanti[2].interactable = true;
                break;
            case "Month":
                pulsanti[0].interactable = true;
                pulsanti[1].interactable = false;
                pulsanti[2].interactable = true;
                break;
            case "Week":
                pulsanti[0].interactable = true;
                pulsanti[1].interactable = true;
                pulsanti[2].interactable = false;
                break;
			case "Test":
                pulsanti[0].interactable = true;
                pulsanti[1].interactable = true;
                pulsanti[2].interactable = false;
                break;
        }
    }
}
