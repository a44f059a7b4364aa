/*
 * Runs one play session for a hand that grabs objects. Each click takes whatever collider lies
 * under the hand, scores it, and dips the hand down and back with LeanTween, while a miss costs
 * one of three hearts. Mondo builds each stage by rolling a petal count, instantiating a matching
 * prefab and setting presiStage to that count. Update calls CambiaSchema once presiStage reaches
 * zero, and that coroutine pans the camera out, rebuilds the stage and pans back. The attivo flag
 * is held during every hand or stage animation and blocks clicks and stage changes until it
 * clears, while noInput and noPausa gate input during the intro, pause and game over. On the last
 * lost heart, Perso stores the score in the shared Controller's best-score table, submits it to
 * EasyLeaderboard and chooses between the one-more-life offer and the lost panel.
 */
using UnityEngine;
using System.Collections;
using EasyLeaderboardNamespace;
 
[System.Serializable]
public class Mano : MonoBehaviour
	{
	[System.NonSerialized]
	public static int velocita;
	public float modificatoreDifficolta;
	/// <summary>
	/// Set by Mondo from the score and capped at 900; it also determines velocitaMano.
	/// </summary>
	public int velocitaFalsa;
	public bool pausa;
	public float sizeCamera;
	/// <summary>
	/// Duration in seconds of each half of the hand dip in PrendiPetalo, derived in Mondo from
	/// velocitaFalsa.
	/// </summary>
	public float velocitaMano;
	/// <summary>
	/// When true, Start skips Mondo and sets presiStage to 100, so no stage change happens until
	/// 100 grabs.
	/// </summary>
	public bool disattivo; 
	public int stage;
	public int punti;
	/// <summary>
	/// Lives from 0 to 3; after each change it is used directly as an index into viteOgg.
	/// </summary>
	public int vite;
	public bool attivo;
	public bool suPetalo;
	public GameObject petalo;
	public UnityEngine.UI.Text scrittaPunti;
	public Camera teleCamera;
	public GameObject coperta;
	public GameObject[] viteOgg;
	/// <summary>
	/// Filled in Start from the three hearts so RipristinaCuore can put a heart back after
	/// SpaccaCuore has moved it away.
	/// </summary>
	public Vector3[] cuoriPosition;
	public GameObject[] listaOggetti1;
	public GameObject[] listaOggetti2;
	public GameObject[] listaOggetti3;
	public GameObject[] listaOggetti4;
	public GameObject[] listaOggetti5;
	public GameObject[] listaOggetti6;
	public GameObject[] listaOggetti8;
	public GameObject[] listaOggetti10;
	public GameObject[] listaOggettiBonus;
	public int numPetali;
	public GameObject[] arrayPetali;
	public int presiStage;
	public GameObject oggetto;
	public AudioClip[] suoni;
	
	public	bool story;
	public 	bool freePlay;
	/// <summary>
	/// Counts Mondo calls; the value 1 marks the first stage, which always uses listaOggetti3[3].
	/// </summary>
	public int schema;
	
	public GameObject menuPausa;
	
	public	bool noInput;
	public bool noPausa;
	
	public GameObject finestraIniziale;
	public GameObject finestraPerso;
	
	public UnityEngine.UI.Text puntiFinali;
	
	public Controller controller;
	
	public GameObject submitPulsante;
	public GameObject submitScore;
	
	/// <summary>
	/// Angle margin in degrees around horizontal within which a grab counts as perfect.
	/// </summary>
	public float sogliaPerfect;
	public GameObject scrittaPerfect;
	public Vector3 scalaInizialeScrittaPerfect;
	
	public bool oneMoreLife;
	public GameObject pannelloPerso;
	public GameObject pannelloOneMoreLife;
	
	public int posizioneGlobale;
	public int posizioneMensile;
	public UnityEngine.UI.Text scrittaPosizioneGlobale;
	public UnityEngine.UI.Text scrittaPosizioneMensile;
	public UnityEngine.UI.Text scrittaPunteggioMigliore;
	public GameObject fasciaNewRecord;
	public GameObject bloccoBestScore;
	
	public bool rewardedAdPronto;
	
	/// <summary>
	/// salt is drawn once per session in [0,1]; ekafErocs accumulates one salt per point so the two
	/// stay consistent with punti.
	/// </summary>
	public float salt;
	public double ekafErocs;
	
	public SpriteRenderer spriteSu;
	public SpriteRenderer spriteGiu;
	
	public Sprite[] skinSuSprite;
	public Sprite[] skinGiuSprite;
	
/// <summary>
/// Last object grabbed; PrendiPetalo drops it at the bottom of the dip and the next Mondo destroys
/// it.
/// </summary>
private	GameObject oldPetalo;
	public IEnumerator Start () 
		{
		// The Controller is optional; without an object tagged Controller, the skin, ad and
		// counter setup below is skipped.
		if(GameObject.FindGameObjectWithTag("Controller"))	controller = GameObject.FindGameObjectWithTag("Controller").GetComponent<Controller>();
		
		salt = Random.value;
		
		if(controller)
			{
			
			// Skin index 0 keeps the sprites already assigned in the scene.
			if(controller.manoEquipaggiata != 0)
				{
				spriteSu.sprite = skinSuSprite[controller.manoEquipaggiata];
				spriteGiu.sprite = skinGiuSprite[controller.manoEquipaggiata];
				}
			
			
			
			// Clears the ad-connection flag before asking the ads object to report its state
			// again.
			controller.connessoServerAd = false;
			GameObject.FindGameObjectWithTag("GestoreAds").SendMessage("ConnessoUnityAds");
			
			controller.tempoGiocoAttivo = true;
			
			controller.partite ++;
				
			if(controller.autoSubmit)
				{
				submitPulsante.SetActive(false);
				}
			
			
			}
		
		// Input and pause stay blocked while the intro window slides away and are re-enabled after
		// the 0.8 s wait below.
		noInput = true;
		noPausa = true;
			
		finestraIniziale.transform.localPosition = new Vector3(finestraIniziale.transform.localPosition.x, 90, finestraIniziale.transform.localPosition.z);
			
			
		cuoriPosition[0] = viteOgg[0].transform.position;
		cuoriPosition[1] = viteOgg[1].transform.position;
		cuoriPosition[2] = viteOgg[2].transform.position;
		
		scalaInizialeScrittaPerfect = scrittaPerfect.transform.localScale;
		
		yield return new WaitForSeconds(0.1f);
		
		LeanTween.move(finestraIniziale.GetComponent<RectTransform>(), new Vector3(0, 800, 0), 0.8f).setEase(LeanTweenType.easeInQuint).setUseEstimatedTime(true);
			
		GetComponent<AudioSource>().clip = suoni[1];
		GetComponent<AudioSource>().Play();
		
		
		scrittaPunti.text = "" +punti;
		// The first stage must exist before input opens, otherwise presiStage of 0 would trigger
		// an immediate stage change.
		if(!disattivo)	Mondo();
		else	presiStage = 100;
			
		yield return new WaitForSeconds(0.8f);
		
		noInput = false;
		noPausa = false;
		
		finestraIniziale.SetActive(false);
		finestraPerso.SetActive(false);
		
		}
	
	
	public void Update ()
		{
		
		if(Input.GetKeyDown(KeyCode.Escape))
			{
			if(!noPausa)	Pausa();
			}
		
		// Hides the pause menu only after its slide-out has reached y = 800 and stopped tweening.
		if(menuPausa.activeSelf)
			{
			if(menuPausa.transform.localPosition.y == 800 && !LeanTween.isTweening(menuPausa))
				{
				menuPausa.SetActive(false);
				}
			}
		
		if(velocita != velocitaFalsa)
			{
			velocita = velocitaFalsa;
			}
	
		// A click is accepted only when no grab or stage animation is running and input is open.
		if(Input.GetMouseButtonDown(0) && ! attivo && !noInput)
			{
	
			// Probes a 0.5-radius circle offset slightly up and right from the hand; anything
			// found counts as a hit.
			if(Physics2D.OverlapCircle(new Vector2(transform.position.x + 0.1f, transform.position.y + 0.3f), 0.5f))
			{
			petalo = Physics2D.OverlapCircle(new Vector2(transform.position.x + 0.1f, transform.position.y + 0.3f), 0.5f).gameObject;
	
			var perfectPreso = false;
	
			// Objects named "CellaRuota" skip the perfect check and always get a plain hit.
			if(petalo.name != "CellaRuota")
				{
				var angoloRotPet = 0.0f;
				
				// Folds the rotation so tilts near 0 and near 180 both give small values, e.g. z =
				// 170 gives -10, then 10, while z = 30 stays 30.
				if(!(petalo.transform.rotation.eulerAngles.z > 150))
					{
					angoloRotPet = (petalo.transform.rotation.eulerAngles.z);
					}
				else	{
						
						angoloRotPet = (petalo.transform.rotation.eulerAngles.z - 180);
						
						
						}
						
	
				if(angoloRotPet < 0)
					{
					angoloRotPet = angoloRotPet * -1;
					}
 

	
				// Perfect when the folded angle lies outside [sogliaPerfect, 180 - sogliaPerfect];
				// with sogliaPerfect 10, an angle of 9 is perfect and 10 is not.
				if((angoloRotPet <= 180 - sogliaPerfect) && (angoloRotPet >= sogliaPerfect))
					{
					
					}
				else	{
						// This is an extra point, so a perfect grab scores 2 in total with the one
						// added by PrendiPetalo.
						AumentaPunteggio();
						
						GetComponent<AudioSource>().clip = suoni[4];
						GetComponent<AudioSource>().Play();
						
						perfectPreso = true;
						
						StartCoroutine(Perfect());
						}
						
				}
				
				if(!perfectPreso)
					{
					GetComponent<AudioSource>().clip = suoni[3];
					GetComponent<AudioSource>().Play();
		
					}

				else	{
						
						perfectPreso = false;
						}
						
			}
			
			else	{
					// A miss nulls petalo so PrendiPetalo still plays the dip but skips scoring.
					petalo = null;
					vite -=1;

					CameraHit(1);
					GetComponent<AudioSource>().clip = suoni[0];
					GetComponent<AudioSource>().Play();


				
					// After the decrement, vite is the index of the heart to break; reaching 0
					// also starts game over.
					if(vite == 2)
						{
						StartCoroutine(SpaccaCuore(viteOgg[2]));
						}
						
					if(vite == 1)
						{
						StartCoroutine(SpaccaCuore(viteOgg[1]));
						}
						
					if(vite == 0)
						{
						StartCoroutine(SpaccaCuore(viteOgg[0]));
						StartCoroutine(Perso());
						}
						
						
					}
				
			
			// Runs for both hits and misses and sets attivo for the length of the dip.
			StartCoroutine(PrendiPetalo(petalo));
			
			
			}
			
		// CambiaSchema sets attivo before its first yield, so this starts only once per cleared
		// stage.
		if(presiStage <= 0 && ! attivo)
			{
			StartCoroutine(CambiaSchema());
			}
		}
		
	public IEnumerator Perfect ()
		{
		scrittaPerfect.SetActive(true);
		
		// Flattens the label to zero height, pops it to a uniform scale built from the stored x
		// component, and collapses it again after 0.5 s.
		scrittaPerfect.transform.localScale = new Vector3(scrittaPerfect.transform.localScale.x, 0, scrittaPerfect.transform.localScale.z);
		
		LeanTween.scale(scrittaPerfect, new Vector3(scalaInizialeScrittaPerfect.x, scalaInizialeScrittaPerfect.x, scalaInizialeScrittaPerfect.x), 0.25f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);
		
		yield return new WaitForSeconds(0.5f);
		
		LeanTween.scale(scrittaPerfect, new Vector3(scalaInizialeScrittaPerfect.x, 0, scalaInizialeScrittaPerfect.x), 0.25f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);
		
		yield return new WaitForSeconds(0.25f);
		
		scrittaPerfect.SetActive(false);
		}
	
	
	public IEnumerator PrendiPetalo (GameObject petaloPreso)
	{
	if(petaloPreso)
		{
		// A heart petal adds a life and redraws the restored heart.
		if(petaloPreso.tag == "PetaloCuore")
			{
			vite ++;
			
			RipristinaCuore();
			}
	
		oldPetalo = petaloPreso;
	
		AumentaPunteggio();
		presiStage -= 1;
		scrittaPunti.text = "" +punti;
		}
		
		attivo = true;
		
		// Parenting makes the grabbed object travel with the hand during the downward move.
		if(petaloPreso)	petaloPreso.transform.parent = transform;

		LeanTween.move(gameObject, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 2, gameObject.transform.position.z), velocitaMano);
		
		yield return new WaitForSeconds(velocitaMano);
	
		// At the bottom of the dip the object is unparented, pushed to z = 8 and sent falling 20
		// units over 2 s.
		if(oldPetalo)
			{
			oldPetalo.transform.parent = null;
			
			var temp = oldPetalo.transform.position;
			temp.z = 8;
			oldPetalo.transform.position = temp;
			
			CadiPetalo(oldPetalo);
			}
			
		LeanTween.move(gameObject, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 2, gameObject.transform.position.z), velocitaMano);
		
		yield return new WaitForSeconds(velocitaMano);

		
		
		attivo = false;
		}
	
	public void CadiPetalo (GameObject petaloCadente)
		{
		
		LeanTween.move(petaloCadente, new Vector3(petaloCadente.transform.position.x, petaloCadente.transform.position.y - 20, petaloCadente.transform.position.z), 2);
		}


	public void Pausa ()
		{
		// Toggles pause; timeScale 0 freezes gameplay, while the menu tweens use estimated time so
		// they still run.
		if(pausa)
			{
			
			 
			pausa = false;
			controller.tempoGiocoAttivo = true;
			}
		else
			{
			pausa = true;
			controller.tempoGiocoAttivo = false;
			}
			
		if(pausa)	Time.timeScale = 0;
		else	Time.timeScale = 1;
		
		
		if(pausa)	noInput = true;
		else	noInput = false;
		
		if(!menuPausa.activeSelf)	menuPausa.SetActive(true);
		// Cancels any running menu tween so a quick re-toggle starts from the current position.
		if(LeanTween.isTweening(menuPausa))	LeanTween.cancel(menuPausa);
		
		if(pausa)	LeanTween.move(menuPausa.GetComponent<RectTransform>(), new Vector3(0, 90, 0), 0.75f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);
		else	LeanTween.move(menuPausa.GetComponent<RectTransform>(), new Vector3(0, 800, 0), 0.4f).setEase(LeanTweenType.easeInBack).setUseEstimatedTime(true);
			
		}


	public IEnumerator CambiaSchema ()
		{
		attivo = true;



		// Slides the camera out to x = 20, swaps the stage, jumps the camera to -20 and slides it
		// back to 0, so the new stage enters from the opposite side.
		LeanTween.move(teleCamera.gameObject, new Vector3(20, teleCamera.gameObject.transform.position.y, teleCamera.gameObject.transform.position.z), 0.32f);

		
		yield return new WaitForSeconds(0.32f);
		var petali = GameObject.FindGameObjectsWithTag("Petalo");

		for (var i = 0; i < petali.Length; i ++)
		Destroy (petali[i]);

		Mondo();
		
		var tempPos = teleCamera.gameObject.transform.position;
		tempPos.x = -20;
		 teleCamera.gameObject.transform.position = tempPos;
  	
		LeanTween.move(teleCamera.gameObject, new Vector3(0, teleCamera.gameObject.transform.position.y, teleCamera.gameObject.transform.position.z), 0.32f).setEase(LeanTweenType.easeOutSine);
		
		yield return new WaitForSeconds(0.32f);

		attivo = false;


		}
		
	
	public void FadeOutSize ()
		{
		// Both fades tween the orthographic size between 5 and 800 over 1 s through
		// CameraUpdateCallback.
		LeanTween.value(gameObject, CameraUpdateCallback, 5f, 800f, 1f).setEase(LeanTweenType.easeInSine);
		}
		
	public void FadeInSize ()
		{
		LeanTween.value(gameObject, CameraUpdateCallback, 800f, 5f, 1f).setEase(LeanTweenType.easeOutSine);
		}
	
	public void CameraUpdateCallback (float variabile)
		{
		teleCamera.orthographicSize = variabile;
		}
	
	public void CameraHit (float bump)
		{
		// Bumps the size and tweens back over 0.3 s, e.g. 5 becomes 6 and then eases back to 5; a
		// hit during the tween returns to the mid-tween size.
		var tempsize = teleCamera.orthographicSize;
      	 teleCamera.orthographicSize = teleCamera.orthographicSize + bump;
          	 LeanTween.value( gameObject, CameraUpdateCallback, teleCamera.orthographicSize, tempsize, 0.3f);
		}
		
		
	
	public void Mondo ()
		{
		Random.seed = System.Environment.TickCount;
		
		schema ++;
		
		// Example: punti 20 and modifier 1 give 100 + 70 = 170, plus an integer from 0 to 39, so
		// 170 to 209.
		velocitaFalsa = (int)((100 + punti * 3.5f) * modificatoreDifficolta + Random.Range(0, 40));
		
		if(velocitaFalsa >= 900)	velocitaFalsa = 900;
		
		// Up to 50 points the previous sizeCamera is kept; from 51 to 100 it is 5 (60%) or 10;
		// above 100 it is 5, 10 or 15 at 50/25/25%.
		if(punti > 50 && punti <= 100)
			{
			if(Random.value < 0.6f)
				{
				sizeCamera = 5;
				
				}
			else	{
					sizeCamera = 10;
					}
			}
			
		if(punti > 100)
			{

			var sceltaZoom = Random.value;
			
			if(sceltaZoom < 0.5f)
				{
				sizeCamera = 5;
				}
				
			else	{
					if(sceltaZoom >= 0.5f && sceltaZoom < 0.75f)
						{
						sizeCamera = 10;
						}
				
					else	{
							if(sceltaZoom >= 0.75f && sceltaZoom <= 1)
								{
								sizeCamera = 15;
								}
				
							}
				}				
			}
			
					
		teleCamera.orthographicSize = sizeCamera;
		
		
		
		// Faster stages dip quicker, e.g. 100 gives 0.24 s and the 900 cap gives 0.16 s.
		velocitaMano = (2500 -velocitaFalsa) * 0.0001f;
		
		
		if(oldPetalo) Destroy(oldPetalo);
		if(oggetto) Destroy(oggetto);
		
		// 3.5% chance of a one-petal bonus object, only while a heart is missing.
		if(Random.value < 0.035f && vite < 3)
			{
			numPetali = 1;
			
			oggetto = Instantiate(listaOggettiBonus[0],new Vector3 (0, 1.1f, 0), Quaternion.identity); 
			}
			
		else	{
				if(schema != 1)
				{
				var selettore = 0.0f;
				// Integer from 1 to 100; the bands give 1, 2, 3, 4, 5, 6, 8 or 10 petals at 15, 9,
				// 17, 20, 17, 9, 8 and 5 percent.
				selettore = Random.Range(1, 101);
		
				if(selettore <= 15)
					{
					numPetali = 1;
					}
					
				if(selettore > 15 && selettore <= 24)
					{
					numPetali = 2;
					
					}
		
				if(selettore > 24 && selettore <= 41)
					{
					numPetali = 3;
					
					}
					
				if(selettore > 41 && selettore <= 61)
					{
					numPetali = 4;
					
					}
					
				if(selettore > 61 && selettore <= 78)
					{
					numPetali = 5;
					
					}
					
				if(selettore > 78 && selettore <= 87)
					{
					numPetali = 6;
					
					}
					
				if(selettore > 87 && selettore <= 95)
					{
					numPetali = 8;
					
					}
					
				if(selettore > 95 && selettore <= 100)
					{
					numPetali = 10;
					
					}
					
				
				
				
				}
			else	{
					numPetali = 3;
					}
				
			
			switch (numPetali)
				{
				case 1 :
					oggetto = Instantiate(listaOggetti1[(LanciaDado (0, listaOggetti1.Length))],new Vector3 (0, 1.1f, 0), Quaternion.identity);
				break;
				
				case 2 :
					oggetto = Instantiate(listaOggetti2[(LanciaDado (0, listaOggetti2.Length))],new Vector3 (0, 1.1f, 0), Quaternion.identity);
				break;

				case 3 :
					if(schema == 1)
						{
						oggetto = Instantiate(listaOggetti3[3],new Vector3 (0, 1.1f, 0), Quaternion.identity);
						}
					else	oggetto = Instantiate(listaOggetti3[(LanciaDado (0, listaOggetti3.Length))],new Vector3 (0, 1.1f, 0), Quaternion.identity);
				break;
				
				case 4 :
					oggetto = Instantiate(listaOggetti4[(LanciaDado (0, listaOggetti4.Length))],new Vector3 (0, 1.1f, 0), Quaternion.identity);
				break;
				
				case 5 :
					oggetto = Instantiate(listaOggetti5[(LanciaDado (0, listaOggetti5.Length))],new Vector3 (0, 1.1f, 0), Quaternion.identity);
				break;
				
				case 6 :
					oggetto = Instantiate(listaOggetti6[(LanciaDado (0, listaOggetti6.Length))],new Vector3 (0, 1.1f, 0), Quaternion.identity);
				break;
				
				case 8 :
					oggetto = Instantiate(listaOggetti8[(LanciaDado (0, listaOggetti8.Length))],new Vector3 (0, 1.1f, 0), Quaternion.identity);
				break;
				
				case 10 :
					oggetto = Instantiate(listaOggetti10[(LanciaDado (0, listaOggetti10.Length))],new Vector3 (0, 1.1f, 0), Quaternion.identity);
				break;
				
				}
			}
		// PrendiPetalo counts this down, and Update changes stage at zero.
		presiStage = numPetali;
		}
	
	
	public int LanciaDado (int iniziale, int finale)
		{
		// With iniziale 0, a first roll of 0, 1 or 2 is rerolled upward with probability 50%, 60%
		// or 75%, so the first prefabs in each list come up less often.
		var selettoreElemento = Random.Range (iniziale, finale);
		
		switch (selettoreElemento)
				{
				case 0 :
					if(Random.value < 0.5f)
						{
						
						selettoreElemento = Random.Range ((iniziale + 1), finale);

						}
				break;
				
				case 1 :
					if(Random.value < 0.6f)
						{

						selettoreElemento = Random.Range ((iniziale +2), finale);
						}
				break;
				
				case 2 :
					if(Random.value < 0.75f)
						{
						
						selettoreElemento = Random.Range ((iniziale +3), finale);
						}
				break;

				}
		

		return selettoreElemento;
		}

	
	public IEnumerator SpaccaCuore (GameObject cuoreDaSpaccare)
		{
		// Sends the heart toward y = -300 over 20 s and hides it after 2 s, unless a second life
		// has been granted.
		LeanTween.move(cuoreDaSpaccare, new Vector3(cuoreDaSpaccare.transform.position.x, -300, cuoreDaSpaccare.transform.position.z), 20);

		yield return new WaitForSeconds(2);
		
		if(!oneMoreLife)	cuoreDaSpaccare.SetActive(false);
		}
	
	public void RipristinaCuore()
		{
		GetComponent<AudioSource>().clip = suoni[2];
		GetComponent<AudioSource>().Play();
		
		// Expects vite to be already incremented, so going from 1 to 2 restores viteOgg[1]; it
		// cancels the falling tween, resets the position and grows the scale from 0.
		if(LeanTween.isTweening(viteOgg[vite-1])) LeanTween.cancel(viteOgg[vite-1]);	
		
		viteOgg[vite-1].transform.position = cuoriPosition[vite-1];
		viteOgg[vite-1].transform.localScale = new Vector3(0,0,0);
	
		viteOgg[vite-1].SetActive(true);
		
		LeanTween.scale(viteOgg[vite-1], new Vector3(1,1,1), 0.35f);
		}
	

	public IEnumerator Perso ()
		{
		fasciaNewRecord.SetActive(false);
		bloccoBestScore.SetActive(false);
		
		
		GameObject.FindGameObjectWithTag("GestoreAds").SendMessage("ControllaSeRewardedPronto");
		
		
		if(controller)
			{
			// Nothing is stored when punti and ekafErocs disagree.
			if(!PunteggioCraccato())
				{
				controller.lastScoreUltimo = punti;
		
				// bestScores holds four entries in descending order; e.g. {50,40,30,20} with 35
				// becomes {50,40,35,30}.
				if(controller.lastScoreUltimo > controller.bestScores[0])
					{
					controller.bestScores[3] = controller.bestScores[2];
					controller.bestScores[2] = controller.bestScores[1];
					controller.bestScores[1] = controller.bestScores[0];
					controller.bestScores[0] = controller.lastScoreUltimo;
					
					// A player without an id is registered first, and the score is then submitted
					// from the callback.
					if(controller.id > 0)	CaricaPunteggio();
					else 	EasyLeaderboard.instance.RegistraGiocatore(controller.nome, (int idGiocatore) => { controller.id = idGiocatore; CaricaPunteggio(); }, null);

								
					
					fasciaNewRecord.SetActive(true);
					}
				else	{
						bloccoBestScore.SetActive(true);
				
						if(controller.lastScoreUltimo >= controller.bestScores[1])
							{
							controller.bestScores[3] = controller.bestScores[2];
							controller.bestScores[2] = controller.bestScores[1];
							controller.bestScores[1] = controller.lastScoreUltimo;
					
							}
						else	{
								if(controller.lastScoreUltimo >= controller.bestScores[2])
									{
									controller.bestScores[3] = controller.bestScores[2];
									controller.bestScores[2] = controller.lastScoreUltimo;
									}
								else	{
										
										
										if(controller.lastScoreUltimo >= controller.bestScores[3])	controller.bestScores[3] = controller.lastScoreUltimo;
										}
						
						}
						
			
			
					}
		
		
				scrittaPunteggioMigliore.text = controller.bestScores[0].ToString();
				
				controller.contaPartite = controller.contaPartite +1;
				
				controller.tempoGiocoAttivo = false;
				}
			}
		
		noInput = true;
		noPausa = true;
		
		
		puntiFinali.text = ""+punti;
		
		if(oneMoreLife)
			{
			pannelloPerso.SetActive(true);
			}

		else	{
				// The offer needs at least 40 points, a rewarded ad ready, a server connection and
				// an unused second life; its chance is 0.4 + 0.002 × punti, e.g. 0.6 at 100.
				if(punti >= 40 && Random.value <= (0.4f + punti*0.002f) && rewardedAdPronto && controller.connessoServerAd && !PunteggioCraccato()) pannelloOneMoreLife.SetActive(true);
				else	{
						pannelloPerso.SetActive(true);
						
						if(controller)
							{
							// An interstitial is shown only after enough play time, games and
							// launches, and the per-ad game count then restarts.
							if(controller.tempoGioco > controller.sogliaTempoAds &&
							 controller.partite >= 10 && 
							 controller.contaPartite >= controller.sogliaPartite && 
							 controller.accensioni > 3)
								 {
							
									 yield return new WaitForSeconds(0.25f);
							
									controller.MostraAd();		//UNITY ADS
									
									controller.contaPartite = 0;
								
								 }
							}
							
						}
				}
		
		finestraPerso.SetActive(true);
		
		yield return new WaitForSeconds(0.5f);
		
		LeanTween.move(finestraPerso.GetComponent<RectTransform>(), new Vector3(0, 90, 0), 0.75f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);
		}
		
		public void DistruggiAd ()
		{
		// Asks the object tagged AdMob to handle "Distruggi".
		GameObject.FindGameObjectWithTag("AdMob").SendMessage("Distruggi");
		}
		
	
	public IEnumerator OneMoreLife ()
		{
		// Stays true afterwards, so a later loss goes straight to the lost panel; pause reopens at
		// once and input after 1 s.
		oneMoreLife = true;
		
		
		LeanTween.move(finestraPerso.GetComponent<RectTransform>(), new Vector3(0, 800, 0), 0.75f).setEase(LeanTweenType.easeInExpo).setUseEstimatedTime(true);
		
		// vite goes from 0 to 1, so RipristinaCuore brings back viteOgg[0].
		vite ++;
		RipristinaCuore();
		
		
		noPausa = false;
		
		yield return new WaitForSeconds(1);
		

		
		noInput = false;
		}
		
	public void MostraRewardedAd ()
		{

		controller.MostraRewardedAd();
		}
		
	public void AggiornaPosizioni (string[] posizioni)
		{
		// Expects at least two entries: the global position, then the monthly one.
		scrittaPosizioneGlobale.text = posizioni[0] +"°";
		scrittaPosizioneMensile.text = posizioni[1] +"°";
		}
		
	public void RewardedPronto ()
		{
		rewardedAdPronto = true;
		}
		
		
	public void AumentaPunteggio ()
		{
		punti ++;
		
		// Example: salt 0.3 and 10 points give 3.0 both here and as punti × salt.
		ekafErocs += salt;
		}

	public bool PunteggioCraccato ()
		{
		// Approximately absorbs the rounding difference between the double sum and the float
		// product; a change to punti made anywhere except AumentaPunteggio breaks the match.
		return !Mathf.Approximately(punti * salt, (float)ekafErocs);
		}
		
	public void CaricaPunteggio ()
		{
		// On success the chain goes to GetPosition and then to AggiornaPosizioniOk; every failure
		// is only logged.
		if(!PunteggioCraccato())	EasyLeaderboard.instance.SubmitScore (controller.id, controller.lastScoreUltimo, AggiornaScrittaPosizioneClassifica, ConnessioneAssente);
		}
	public void AggiornaScrittaPosizioneClassifica ()
		{
		EasyLeaderboard.instance.GetPosition (controller.id, AggiornaPosizioniOk, ConnessioneAssente);
		}
		
    public void AggiornaPosizioniOk (int pos)
        {
       	 
        scrittaPosizioneGlobale.text = pos.ToString();
	
        
        }

    public void ConnessioneAssente (string errore)
        {
        Debug.Log (errore);
        }
		
	}
