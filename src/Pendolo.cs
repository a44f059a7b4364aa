using UnityEngine;

[System.Serializable]
public class Pendolo : MonoBehaviour
{
    //*****************************DICHIARAZIONI VARIABILI***********************

    //Variabili di movimento
    public Vector3 speed;
    public float angolo = 0.2f;
    public bool prendiValori;

    //****************************FUNZIONE UPDATE***************************

    // Update is called once per frame
    public void Update()
    {
        transform.localRotation= new Quaternion(Mathf.Sin(Time.time*speed.x)*angolo, transform.localRotation.y, transform.localRotation.z, transform.localRotation.w);
        transform.localRotation = new Quaternion(transform.localRotation.x, Mathf.Sin(Time.time*speed.y)*angolo, transform.localRotation.z, transform.localRotation.w);
        transform.localRotation = new Quaternion(transform.localRotation.x, transform.localRotation.y, Mathf.Sin(Time.time * speed.z) * angolo, transform.localRotation.w);

        if(prendiValori && speed.z != Mano.velocita) //se la velocita della mano è cambiata, questa si aggiorna
        {
            speed.z = Mano.velocita*0.01f;
            if (speed.z < 2) speed.z = 2; //velocità minima
        }
    }
}
