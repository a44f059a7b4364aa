/*
 * At start, builds a list of 100 rows in a container. Each row is a background instance with three
 * child copies (position, name, score) stacked at fixed heights inside it.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Prova : MonoBehaviour
{
    //*****************************DICHIARAZIONI VARIABILI***********************

    public GameObject ogg;
    public GameObject nome;
    public GameObject posizione;
    public GameObject punteggio;
    public GameObject container;
    public int gap;
    /// <summary>
    /// oggTemp holds the current row, and oggTemp2 is reused for each of its three children in
    /// turn.
    /// </summary>
    GameObject oggTemp;
    GameObject oggTemp2;

    //****************************FUNZIONE START***************************

    //Funzione start
    public void  Start()
    {
        // Row i is spawned at y = -160 - 90*i, so row 2 is at -340. Rows end up 90 units apart.
        for (int i = 0; i < 100; i++)
        {
            //Istanzio gli oggetti

            //Bg
            oggTemp = Instantiate(ogg, new Vector3(0, -160 - (i*(90)), 0), Quaternion.identity);
            // Passing false keeps the spawn coordinates as local coordinates under the container,
            // not as world coordinates.
            oggTemp.transform.SetParent(container.transform,false);
            //Posizione
            oggTemp2 = Instantiate(posizione, new Vector3(oggTemp.transform.position.x, oggTemp.transform.position.y,oggTemp.transform.position.z ), Quaternion.identity);
            oggTemp2.transform.SetParent(oggTemp.transform,false);
            // Local y 45 puts the position label highest in the row. The name sits at 8 and the
            // score at -13 below it.
            oggTemp2.GetComponent<RectTransform>().transform.localPosition = new Vector3(oggTemp2.GetComponent<RectTransform>().transform.localPosition.x, 45, oggTemp2.GetComponent<RectTransform>().transform.localPosition.z);
            //Nome
            oggTemp2 = Instantiate(nome, new Vector3(oggTemp.transform.position.x, oggTemp.transform.position.y, oggTemp.transform.position.z), Quaternion.identity);
            oggTemp2.transform.SetParent(oggTemp.transform,false);
            oggTemp2.GetComponent<RectTransform>().transform.localPosition = new Vector3(oggTemp2.GetComponent<RectTransform>().transform.localPosition.x, 8, oggTemp2.GetComponent<RectTransform>().transform.localPosition.z);
            //Punteggio
            oggTemp2 = Instantiate(punteggio, new Vector3(oggTemp.transform.position.x, oggTemp.transform.position.y, oggTemp.transform.position.z), Quaternion.identity);
            oggTemp2.transform.SetParent(oggTemp.transform,false);
            oggTemp2.GetComponent<RectTransform>().transform.localPosition = new Vector3(oggTemp2.GetComponent<RectTransform>().transform.localPosition.x,-13, oggTemp2.GetComponent<RectTransform>().transform.localPosition.z);
        }
    }

    //****************************FUNZIONE UPDATE***************************

    public void Update()
    {



    }
}
