using UnityEngine;

// Tiene il banner pubblicitario (l'oggetto con tag AdMob): Mano.DistruggiAd gli manda Distruggi per toglierlo.
public class GestoreBanner : MonoBehaviour {

	public void Distruggi () {
		Destroy(gameObject);
	}
}
