/*
 * Keeps the shop's hand toggles and purchase overlays in step with the Controller's saved state.
 * The controller is looked up on enable. AggiornaShop redraws from maniComprate and
 * manoEquipaggiata. ToggleToccato turns a tap into a single selection and saves it through
 * EquipaggiaMano.
 */
using UnityEngine;
using UnityEngine.UI;

public class GestoreShopMenu : MonoBehaviour {

	public Toggle[] toggleMani;
	public GameObject[] overlayBuy;
	public GameObject menuShop;

	private Controller controller;

	void OnEnable () {
		if (GameObject.FindGameObjectWithTag("Controller"))
			controller = GameObject.FindGameObjectWithTag("Controller").GetComponent<Controller>();
		AggiornaShop();
	}

	public void EntraMenu () {
		if (GameObject.FindGameObjectWithTag("Controller"))
			GameObject.FindGameObjectWithTag("Controller").SendMessage("Click");
		
		menuShop.SetActive(true);
		AggiornaShop();
	}

	public void EsciMenu () {
		if (GameObject.FindGameObjectWithTag("Controller"))
			GameObject.FindGameObjectWithTag("Controller").SendMessage("Click");
		
		menuShop.SetActive(false);
	}

	public void AggiornaShop () {

		Debug.Log("AGGIORNA SHOP");

		// Without a tagged Controller the shop is left as it is.
		if (controller) {

			Debug.Log("Mano nera" + controller.maniComprate[1]);

			// overlayBuy and toggleMani must be at least as long as maniComprate. Overlays are
			// only hidden here, never shown again.
			for(int i = 0; i < controller.maniComprate.Length; i++) {
				if (controller.maniComprate[i])
					overlayBuy[i].SetActive(false);
				toggleMani[i].isOn = false;
			}

			toggleMani[controller.manoEquipaggiata].isOn = true;
		}
	}

	public void EquipaggiaMano (int num) {
		controller.manoEquipaggiata = num;
		controller.Salva();
	}

	public void ToggleToccato(int numMano) {
		// Tapping the equipped hand turns its toggle back on, so the selection can't be cleared.
		if (controller.manoEquipaggiata == numMano) {
			toggleMani[numMano].isOn = true;
		}
		else {
			// Every toggle is cleared before the tapped one is set, keeping exactly one on.
			for(int i = 0; i < toggleMani.Length; i++) {
				toggleMani[i].isOn = false;
			}
			toggleMani[numMano].isOn = true;
			EquipaggiaMano(numMano);
		}
	}
}
