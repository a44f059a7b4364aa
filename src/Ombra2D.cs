/*
 * Every frame, after Update, places this object at its owner's position shifted by a 2D offset,
 * keeping its own z.
 */
using UnityEngine;

[System.Serializable]
public class Ombra2D : MonoBehaviour
{
    //*****************************DICHIARAZIONI VARIABILI***********************

    public Transform proprietario;
    public Vector2 distacco;

    //****************************FUNZIONE LATEUPDATE***************************

    public void LateUpdate()
    {
        // x is set first and y next. z is always this object's own.
        transform.position = new Vector3(proprietario.transform.position.x + distacco.x,transform.position.y,transform.position.z);
        transform.position = new Vector3(transform.position.x, proprietario.transform.position.y + distacco.y, transform.position.z);
    }
}
