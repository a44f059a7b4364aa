/*
 * Compra asks the object tagged GestoreShop to buy pack numMano.
 */
using UnityEngine;

public class CompraPacco : MonoBehaviour {

	public int numMano;

	public void Compra () {
		GameObject.FindGameObjectWithTag("GestoreShop").GetComponent<GestoreShop>().CompraPack(numMano);
	}

}
