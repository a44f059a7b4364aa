/*
 * Refreshes the assigned shop menu each time this object is enabled.
 */
using UnityEngine;

public class CallbackShop : MonoBehaviour {

	public GestoreShopMenu gestoreShopMenu;

	private void OnEnable () {
		gestoreShopMenu.AggiornaShop();
	}
}
