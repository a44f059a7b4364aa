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
        if (!(this.gradi < 360))
        {
            this.gradi = 0;
        }
        this.gradi += Time.deltaTime * this.velocita; 
        //facciamo variare le proporzioni attuali del pulsante start quadratico  con il seno di grado
        // x scala 
        Vector3 temp_v1 = transform.localScale;
        float temp_f1 = this.iniz.x + Mathf.Abs(Mathf.Sin(gradi * Mathf.Deg2Rad)) * ScaleAmountX;
        temp_v1.x = temp_f1;
        transform.localScale = temp_v1;
        //y scala
        temp_f1 = this.iniz.y + Mathf.Abs(Mathf.Sin(gradi * Mathf.Deg2Rad)) * ScaleAmountY;
        temp_v1 = transform.localScale;
        temp_v1.y = temp_f1;
        transform.localScale = temp_v1;
        //z scala
        float temp_f2 = this.iniz.z + Mathf.Abs(Mathf.Sin(gradi * Mathf.Deg2Rad)) * ScaleAmountZ;
        Vector3 temp_v2 = transform.localScale;
        temp_v2.z = temp_f2;
        transform.localScale = temp_v2;
    }
}
