using UnityEngine;

[System.Serializable]
public class Ingrandisci : MonoBehaviour
{
    public float ScaleAmountX;
    public float ScaleAmountY;
    public float ScaleAmountZ;
    public float velocita;
    public float gradi;
    public Vector3 iniz;

    // Start is called before the first frame update
    public virtual void Start()
    {
        iniz = transform.localScale;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (!(gradi < 360))
        {
            gradi = 0;
        }
        gradi += Time.deltaTime * velocita; 
        //facciamo variare le proporzioni attuali del pulsante start quadratico  con il seno di grado
        // x scala 
        Vector3 scala = transform.localScale;
        scala.x = iniz.x + Mathf.Abs(Mathf.Sin(gradi * Mathf.Deg2Rad)) * ScaleAmountX;
        transform.localScale = scala;
        //y scala
        scala = transform.localScale;
        scala.y = iniz.y + Mathf.Abs(Mathf.Sin(gradi * Mathf.Deg2Rad)) * ScaleAmountY;
        transform.localScale = scala;
        //z scala
        scala = transform.localScale;
        scala.z = iniz.z + Mathf.Abs(Mathf.Sin(gradi * Mathf.Deg2Rad)) * ScaleAmountZ;
        transform.localScale = scala;
    }
}
