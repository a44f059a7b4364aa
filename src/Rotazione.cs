using UnityEngine;

[System.Serializable]
public class Rotazione : MonoBehaviour
{
    //*****************************DICHIARAZIONI VARIABILI***********************

    //variabili per tempo e velocità
    public float x;
    public float y;
    public float z;
    public float zIniziale;
    public float modificatoreScalato; //viene usata per cambiare velocità con un modificatore
    private int modificatore;

    //variabili varie
    public bool timeIndipendent;
	public bool orario;
    public bool prendiValori;

    //****************************FUNZIONE START***************************
    public void  Start()
	{
		modificatore = 1;
		if (orario == true) 
		{
			modificatore = -1;
		}
	}

    //****************************FUNZIONE UPDATE***************************
    // Update is called once per frame
    public void Update()
    {
		if (timeIndipendent == false)
        {
			transform.Rotate(new Vector3(x * Time.deltaTime, y * Time.deltaTime, (zIniziale + z) * Time.deltaTime*modificatore*(1-modificatoreScalato)));
            if (prendiValori && z != Mano.velocita) //se la velocita della mano è cambiata, questa si aggiorna
                z = Mano.velocita;

        }
		else
			transform.Rotate(new Vector3(x, y, z));
	}
}
