/*
 * Animates a UI object in and out with LeanTween along four optional channels (scale, opacity,
 * movement, rotation), each with its own curve, delay and duration. PrendiReference, run from
 * Start and OnEnable, records the rotation, anchored position, scale and the alpha of the Image,
 * or else of the CanvasGroup. Appari snaps to the configured start values and tweens back to the
 * recorded ones, while Scompari tweens from wherever the object is toward the configured end
 * values. Both use Invoke to schedule their UnityEvent, and Scompari optionally schedules
 * Disattiva, after the longest delay plus the longest duration. Disattiva runs Resetta, which
 * cancels tweens and restores the recorded state before the object is deactivated.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TransizioniUI : MonoBehaviour
{

    private enum TipoAnimazione
    {
        apparizione,
        scomparsa,
    }

    /// <summary>
    /// When true, Start plays the entry animation once the references are recorded.
    /// </summary>
    public bool onStart = true;

    public bool animazioneInEntrata;
    public bool animazioneInUscita;
    public bool disattivaAllUscita = true;
    /// <summary>
    /// When true, every activation plays the entry animation from OnEnable.
    /// </summary>
    public bool onEnable;

    [Header("SCALA apparizione")]
    public bool scalaAppari;
    /// <summary>
    /// The scale the object jumps to before growing or shrinking back to the scale recorded by
    /// PrendiReference.
    /// </summary>
    public Vector3 scalaInizialeAppari = Vector3.one;
    public AnimationCurve easingScalaAppari = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float delayScalaAppari = 0.01f;
    public float tempoScalaAppari = 0.5f;
    /// <summary>
    /// trans and rect, and the recorded values below them, are filled by PrendiReference and must
    /// be set before Appari, Scompari or Resetta run.
    /// </summary>
    private Transform trans;
    private Vector2 posizioneIniziale;
    private Quaternion rotazioneIniziale;
    private Vector3 scalaIniziale;
    private RectTransform rect;
    private float tempoTotaleApparizione;
    private float tempoTotaleScomparsa;

    [Space(15)]
    [Header("OPACITA apparizione")]
    public bool opacitaAppari;
    [Range(0, 1)]
    public float opacitaInizialeAppari = 1;
    public AnimationCurve easingOpacitaAppari = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float delayOpacitaAppari = 0.01f;
    public float tempoOpacitaAppari = 0.5f;

    [Space(15)]
    [Header("MOVIMENTO apparizione")]
    public bool movimentoAppari;
    /// <summary>
    /// The object starts at the recorded position minus this vector: with (0, 100) it starts 100
    /// units below and rises into place.
    /// </summary>
    public Vector2 vettoreMovimentoAppari = new Vector2(0, 0);
    public AnimationCurve easingMovimentoAppari = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float delayMovimentoAppari = 0.01f;
    public float tempoMovimentoAppari = 0.5f;

    [Space(15)]
    [Header("ROTAZIONE apparizione")]
    public bool rotazioneAppari;
    public float gradiRotazioneAppari = 0;
    public AnimationCurve easingRotazioneAppari = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float delayRotazioneAppari = 0.01f;
    public float tempoRotazioneAppari = 0.5f;

    [Space(35)]
    [Header("SCALA scomparsa")]
    public bool scalaScompari;
    /// <summary>
    /// The default of one leaves the scale unchanged unless it is set in the Inspector.
    /// </summary>
    public Vector3 scalaFinaleScompari = Vector3.one;
    public AnimationCurve easingScalaScompari = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float delayScalaScompari = 0.01f;
    public float tempoScalaScompari = 0.5f;

    [Space(15)]
    [Header("OPACITA scomparsa")]
    public bool opacitaScompari;
    [Range(0, 1)]
    public float opacitaFinaleScompari = 1;
    public AnimationCurve easingOpacitaScompari = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float delayOpacitaScompari = 0.01f;
    public float tempoOpacitaScompari = 0.5f;

    [Space(15)]
    [Header("MOVIMENTO scomparsa")]
    public bool movimentoScompari;
    /// <summary>
    /// The exit ends at the recorded position plus this vector, starting from wherever the object
    /// is at that moment.
    /// </summary>
    public Vector2 vettoreMovimentoScompari = new Vector2(0, 0);
    public AnimationCurve easingMovimentoScompari = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float delayMovimentoScompari = 0.01f;
    public float tempoMovimentoScompari = 0.5f;

    [Space(15)]
    [Header("ROTAZIONE scomparsa")]
    public bool rotazioneScompari;
    public float gradiRotazioneScompari = 0;
    public AnimationCurve easingRotazioneScompari = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public float delayRotazioneScompari = 0.01f;
    public float tempoRotazioneScompari = 0.5f;

    [Space(35)]
    public UnityEvent callbackAppari;
    public UnityEvent callbackScompari;

    /// <summary>
    /// This stays 1 when the object has neither an Image nor a CanvasGroup.
    /// </summary>
    private float opacitaIniziale = 1;

    // Use this for initialization
    void Start()
    {

        // On first activation OnEnable runs before Start, so the references are taken twice.
        PrendiReference();

        if (onStart) Appari();

    }

    void Resetta()
    {

        // Tweens are cancelled first so that a running tween cannot overwrite the restored values
        // on the next frame.
        LeanTween.cancel(gameObject);
        Debug.Log("RESETTA");
        trans.rotation = rotazioneIniziale;
        rect.anchoredPosition = posizioneIniziale;
        // The scale becomes one, not the recorded scale.
        trans.localScale = Vector3.one;

        // Image is checked before CanvasGroup here, as in PrendiReference and Appari, so an object
        // with both uses the Image alpha.
        if (GetComponent<Image>())
        {
            GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, opacitaIniziale);
        }
        else if (GetComponent<CanvasGroup>())
        {
            GetComponent<CanvasGroup>().alpha = opacitaIniziale;
        }

    }

    void OnEnable()
    {

        // This records again on every enable; because Disattiva resets before deactivating, the
        // next enable normally records the reset state.
        PrendiReference();

        if (onEnable) Appari();

    }

    void PrendiReference()
    {
        trans = GetComponent<Transform>();
        // World rotation is recorded and restored, while rect holds the anchored position.
        rotazioneIniziale = trans.rotation;

        rect = GetComponent<RectTransform>();
        posizioneIniziale = rect.anchoredPosition;
        scalaIniziale = trans.localScale;

        if (GetComponent<Image>())
        {
            opacitaIniziale = GetComponent<Image>().color.a;
        }
        else if (GetComponent<CanvasGroup>())
        {
            opacitaIniziale = GetComponent<CanvasGroup>().alpha;
        }
    }

    /// <summary>
    /// Lets the animations be triggered from the component's context menu, but only in Play Mode.
    /// </summary>
    [ContextMenu("Appari")]
    public void TestaAppari()
    {
        if (Application.isPlaying)
        {
            Appari();
        }
        else
        {
            Debug.LogWarning("Vai in PlayMode!");
        }
    }

    [ContextMenu("Scompari")]
    public void TestaScompari()
    {
        if (Application.isPlaying)
        {
            Scompari(disattivaAllUscita);
        }
        else
        {
            Debug.LogWarning("Vai in PlayMode!");
        }

    }

    /// <summary>
    /// Only enabled channels count, and the total is the largest delay plus the largest duration,
    /// not the latest channel end. For example, a scale delay of 0.01 and time of 0.5 with an
    /// opacity delay of 0.2 and time of 0.3 gives 0.2 + 0.5 = 0.7. With no channel enabled the
    /// total is 0.
    /// </summary>
    void CalcolaTempoAnimazione(TipoAnimazione tipo)
    {
        float delay = 0;
        float tempoMax = 0;

        if (tipo == TipoAnimazione.apparizione)
        {

            if (scalaAppari && delayScalaAppari > delay) delay = delayScalaAppari;
            if (opacitaAppari && delayOpacitaAppari > delay) delay = delayOpacitaAppari;
            if (movimentoAppari && delayMovimentoAppari > delay) delay = delayMovimentoAppari;
            if (rotazioneAppari && delayRotazioneAppari > delay) delay = delayRotazioneAppari;

            if (scalaAppari && tempoScalaAppari > tempoMax) tempoMax = tempoScalaAppari;
            if (opacitaAppari && tempoOpacitaAppari > tempoMax) tempoMax = tempoOpacitaAppari;
            if (movimentoAppari && tempoMovimentoAppari > tempoMax) tempoMax = tempoMovimentoAppari;
            if (rotazioneAppari && tempoRotazioneAppari > tempoMax) tempoMax = tempoRotazioneAppari;

            tempoTotaleApparizione = delay + tempoMax;

        }
        else if (tipo == TipoAnimazione.scomparsa)
        {

            if (scalaScompari && delayScalaScompari > delay) delay = delayScalaScompari;
            if (opacitaScompari && delayOpacitaScompari > delay) delay = delayOpacitaScompari;
            if (movimentoScompari && delayMovimentoScompari > delay) delay = delayMovimentoScompari;
            if (rotazioneScompari && delayRotazioneScompari > delay) delay = delayRotazioneScompari;

            if (scalaScompari && tempoScalaScompari > tempoMax) tempoMax = tempoScalaScompari;
            if (opacitaScompari && tempoOpacitaScompari > tempoMax) tempoMax = tempoOpacitaScompari;
            if (movimentoScompari && tempoMovimentoScompari > tempoMax) tempoMax = tempoMovimentoScompari;
            if (rotazioneScompari && tempoRotazioneScompari > tempoMax) tempoMax = tempoRotazioneScompari;

            tempoTotaleScomparsa = delay + tempoMax;

        }

    }

    public void Appari()
    {

        if (!animazioneInEntrata) return;
        // Any running tween on this object, including an exit, makes the call a no-op, so repeated
        // calls during an animation are ignored.
        if (LeanTween.isTweening(gameObject)) return;

        // SetActive(true) runs OnEnable immediately, which retakes the references before the code
        // below continues.
        if (!gameObject.activeSelf)
        {
            //con onEnable l'attivazione chiama già Appari da OnEnable
            gameObject.SetActive(true);
            if (onEnable) return;
        }

        CalcolaTempoAnimazione(TipoAnimazione.apparizione);

        if (scalaAppari)
        {
            trans.localScale = scalaInizialeAppari;
            // The tween ends at scalaIniziale, the scale recorded by PrendiReference.
            LeanTween.scale(gameObject, scalaIniziale, tempoScalaAppari).setEase(easingScalaAppari).setDelay(delayScalaAppari);
        }

        if (opacitaAppari)
        {
            if (GetComponent<Image>())
            {

                Image myImage = GetComponent<Image>();
                myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, opacitaInizialeAppari);
                // An Image fades to alpha 1 whatever its recorded alpha was.
                LeanTween.alpha(GetComponent<RectTransform>(), 1, tempoOpacitaAppari).setEase(easingOpacitaAppari).setDelay(delayOpacitaAppari);

            }
            else if (GetComponent<CanvasGroup>())
            {

                CanvasGroup group = GetComponent<CanvasGroup>();
                group.alpha = opacitaInizialeAppari;
                LeanTween.alphaCanvas(group, 1, tempoOpacitaAppari).setEase(easingOpacitaAppari).setDelay(delayOpacitaAppari);

            }
        }

        if (movimentoAppari)
        {
            rect.anchoredPosition = posizioneIniziale - vettoreMovimentoAppari;
            LeanTween.move(rect, posizioneIniziale, tempoMovimentoAppari).setEase(easingMovimentoAppari).setDelay(delayMovimentoAppari);
        }
        if (rotazioneAppari)
        {
            // The z angle is set to the opposite of gradiRotazioneAppari before the rotate tween
            // with gradiRotazioneAppari runs.
            trans.eulerAngles = new Vector3(trans.eulerAngles.x, trans.eulerAngles.y, -gradiRotazioneAppari);
            LeanTween.rotate(GetComponent<RectTransform>(), gradiRotazioneAppari, tempoRotazioneAppari).setEase(easingRotazioneAppari).setDelay(delayRotazioneAppari);
        }
        if (callbackAppari != null)
        {
            // Invoke finds the method by its name string, so renaming CallbakAppari would silently
            // stop the callback.
            Invoke("CallbakAppari", tempoTotaleApparizione);
        }

    }

    public void Scompari(bool disableOnEnd = true)
    {

        // Unlike Appari, this does not check for running tweens, so it can start while an entry is
        // still playing.
        if (!animazioneInUscita) return;

        CalcolaTempoAnimazione(TipoAnimazione.scomparsa);

        if (scalaScompari)
        {
            // The tween starts from the current scale, not from a recorded one.
            LeanTween.scale(gameObject, scalaFinaleScompari, tempoScalaScompari).setEase(easingScalaScompari).setDelay(delayScalaScompari);
        }

        if (opacitaScompari)
        {
            if (GetComponent<Image>())
            {

                LeanTween.alpha(GetComponent<RectTransform>(), opacitaFinaleScompari, tempoOpacitaScompari).setEase(easingOpacitaScompari).setDelay(delayOpacitaScompari);

            }
            else if (GetComponent<CanvasGroup>())
            {

                CanvasGroup group = GetComponent<CanvasGroup>();
                LeanTween.alphaCanvas(group, opacitaFinaleScompari, tempoOpacitaScompari).setEase(easingOpacitaScompari).setDelay(delayOpacitaScompari);

            }
        }

        if (movimentoScompari)
        {
            LeanTween.move(rect, posizioneIniziale + vettoreMovimentoScompari, tempoMovimentoScompari).setEase(easingMovimentoScompari).setDelay(delayMovimentoScompari);
        }
        if (rotazioneScompari)
        {
            LeanTween.rotate(GetComponent<RectTransform>(), gradiRotazioneScompari, tempoRotazioneScompari).setEase(easingRotazioneScompari).setDelay(delayRotazioneScompari);
        }

        Debug.Log(tempoTotaleScomparsa);

        if (callbackScompari != null)
        {
            Invoke("CallbakScompari", tempoTotaleScomparsa);
        }

        if (disableOnEnd)
        {
            // The same total time is used, so deactivation lands when the slowest enabled channel
            // has had its full delay and duration. TestaScompari passes disattivaAllUscita here.
            Invoke("Disattiva", tempoTotaleScomparsa);
        }

    }

    void CallbakAppari() { callbackAppari.Invoke(); }
    void CallbakScompari() { callbackScompari.Invoke(); }

    public void Disattiva()
    {
        // Resetting before deactivation leaves the object in its recorded state for the next
        // activation.
        Resetta();
        gameObject.SetActive(false);
    }
    public void TESSST()
    {

        Debug.Log("sakdjk");

    }

}
