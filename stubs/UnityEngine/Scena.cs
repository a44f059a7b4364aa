// Stand-in del motore Unity (UnityEngine): la scena unica e il suo ciclo dei frame (Start, Update,
// coroutine e Invoke, LateUpdate, Destroy e caricamento dei livelli), più Host, i pochi comandi con cui
// la partenza e i test fanno la parte dell'host. I prefab: un host li tiene inattivi nella scena, fuori
// dal gioco; le loro copie nascono attive, come le copie di un prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine {

	public static class Host {
		public static bool quitRequested { get { return Scena.uscito; } }

		public static void Frame(float seconds = 1f / 60) { Scena.Frame(seconds); }

		// Frame da 1/60 s finché until risponde true o passano seconds (tempo non scalato); risponde until.
		// Mentre una richiesta WWW è in corso i frame vanno al passo del tempo reale, come nel gioco.
		public static bool Run(float seconds, Func<bool> until = null) {
			double fine = Time.tempoReale + seconds;
			while (Time.tempoReale < fine && !Scena.uscito && (until == null || !until())) {
				Scena.Frame(1f / 60);
				if (WWW.inCorso > 0) Thread.Sleep(16);
			}
			return until != null && until();
		}

		public static void RunRealTime(float seconds) {
			var orologio = Stopwatch.StartNew();
			double prima = 0;
			while (orologio.Elapsed.TotalSeconds < seconds && !Scena.uscito) {
				double passo = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
				double attesa = prima + passo - orologio.Elapsed.TotalSeconds;
				if (attesa > 0) Thread.Sleep(TimeSpan.FromSeconds(attesa));
				double ora = orologio.Elapsed.TotalSeconds;
				Scena.Frame((float)(ora - prima));
				prima = ora;
			}
		}

		public static void PressKey(KeyCode key) { Input.prossimi.Add(key); }

		public static void PressMouse(int button) { Input.prossimi.Add(button); }

		public static void Clear() { Scena.Pulisci(); }
	}

	internal static class Scena {
		internal class Timer {
			internal MonoBehaviour padrone;
			internal string metodo;
			internal double scadenza;
		}

		internal static List<GameObject> oggetti = new List<GameObject>();
		internal static List<GameObject> daDistruggere = new List<GameObject>();
		internal static List<Coroutine> coroutine = new List<Coroutine>();
		internal static List<Timer> timer = new List<Timer>();
		internal static string livelloDaCaricare;
		internal static bool uscito;
		static int frame;
		static Dictionary<(Type, string, int), MethodInfo> metodi = new Dictionary<(Type, string, int), MethodInfo>();

		internal static void Frame(float dt) {
			frame++;
			Time.Avanza(dt);
			Input.premuti = Input.prossimi;
			Input.prossimi = new HashSet<object>();
			var attivi = Attivi();
			foreach (var c in attivi)
				if (!c.iniziato && Vivo(c)) {
					c.iniziato = true;
					Chiama(c, "Start");
				}
			foreach (var c in attivi)
				if (c.iniziato && Vivo(c)) Chiama(c, "Update");
			foreach (var co in coroutine.ToArray()) {
				if (!Vivo(co.padrone)) coroutine.Remove(co);
				else if (Pronta(co) && !Passo(co)) coroutine.Remove(co);
			}
			foreach (var t in timer.ToArray())
				if (Time.tempo >= t.scadenza) {
					timer.Remove(t);
					if (t.padrone) Chiama(t.padrone, t.metodo);
				}
			foreach (var c in Attivi())
				if (c.iniziato && Vivo(c)) Chiama(c, "LateUpdate");
			foreach (var g in daDistruggere.ToArray()) Rimuovi(g);
			daDistruggere.Clear();
			if (livelloDaCaricare != null) CaricaLivello();
		}

		static List<MonoBehaviour> Attivi() {
			var lista = new List<MonoBehaviour>();
			foreach (var g in oggetti.ToArray())
				if (g.activeInHierarchy)
					foreach (var c in g.componenti)
						if (c is MonoBehaviour m) lista.Add(m);
			return lista;
		}

		static bool Vivo(Component c) { return c && c.gameObject.activeInHierarchy; }

		static void CaricaLivello() {
			string nome = livelloDaCaricare;
			livelloDaCaricare = null;
			foreach (var g in oggetti.ToArray())
				if (g.transform.padre is null && !g.tenuto) Rimuovi(g);
			Application.loadedLevelName = nome;
			Time.tempoLivello = 0;
			Debug.Log("Loaded level: " + nome);
			foreach (var c in Attivi()) Chiama(c, "OnLevelWasLoaded", Application.Indice(nome));
		}

		internal static void Esci() {
			foreach (var c in Attivi()) Chiama(c, "OnApplicationQuit");
			uscito = true;
		}

		internal static void Pulisci() {
			foreach (var g in oggetti) g.distrutto = true;
			oggetti.Clear();
			daDistruggere.Clear();
			coroutine.Clear();
			timer.Clear();
			livelloDaCaricare = null;
			uscito = false;
			Time.tempo = Time.tempoReale = Time.tempoLivello = 0;
			Time.timeScale = 1;
			Application.loadedLevelName = "";
			Input.premuti.Clear();
			Input.prossimi.Clear();
			PlayerPrefs.Dimentica();
		}

		static void Rimuovi(GameObject g) {
			if (g.distrutto) return;
			g.distrutto = true;
			oggetti.Remove(g);
			foreach (var f in g.transform.figli.ToArray()) Rimuovi(f.gameObject);
			if (g.transform.padre != null) g.transform.padre.figli.Remove(g.transform);
		}

		internal static void Attiva(GameObject g) {
			foreach (var c in g.componenti.ToArray()) Sveglia(c);
			foreach (var f in g.transform.figli.ToArray())
				if (f.gameObject.activeInHierarchy) Attiva(f.gameObject);
		}

		internal static void Sveglia(Component c) {
			if (!c.gameObject.activeInHierarchy) return;
			if (!c.svegliato) {
				c.svegliato = true;
				Chiama(c, "Awake");
				if (!c.gameObject.activeInHierarchy) return;
			}
			Chiama(c, "OnEnable");
		}

		internal static T Trova<T>() where T : Component {
			foreach (var g in oggetti)
				if (g.activeInHierarchy && g.GetComponent<T>() is T c) return c;
			return null;
		}

		internal static void Messaggio(GameObject g, string metodo, object[] argomenti) {
			bool ricevuto = false;
			if (g.activeInHierarchy)
				foreach (var c in g.componenti.ToArray()) ricevuto |= Chiama(c, metodo, argomenti);
			if (!ricevuto) Console.Error.WriteLine("SendMessage " + metodo + " has no receiver!");
		}

		// Chiama un metodo per nome, di qualunque visibilità; se restituisce IEnumerator diventa una coroutine.
		internal static bool Chiama(Component c, string nome, params object[] argomenti) {
			var chiave = (c.GetType(), nome, argomenti.Length);
			if (!metodi.TryGetValue(chiave, out MethodInfo metodo)) {
				for (Type t = c.GetType(); t != null && metodo == null; t = t.BaseType)
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == nome && m.GetParameters().Length == argomenti.Length) metodo = m;
				metodi[chiave] = metodo;
			}
			if (metodo == null) return false;
			try {
				if (metodo.Invoke(c, argomenti) is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) {
				Errore(e.InnerException);
			}
			return true;
		}

		static void Errore(Exception e) { Console.Error.WriteLine("Exception: " + e); }

		internal static Coroutine AvviaCoroutine(MonoBehaviour padrone, IEnumerator routine) {
			var co = new Coroutine { padrone = padrone, routine = routine };
			if (Passo(co)) coroutine.Add(co);
			return co;
		}

		static bool Passo(Coroutine co) {
			try {
				if (!co.routine.MoveNext()) return false;
			}
			catch (Exception e) {
				Errore(e);
				return false;
			}
			co.frame = frame;
			co.attesa = co.routine.Current is WaitForSeconds w ? Time.tempo + w.secondi : co.routine.Current;
			return true;
		}

		static bool Pronta(Coroutine co) {
			if (frame <= co.frame) return false;
			if (co.attesa is double scadenza) return Time.tempo >= scadenza - 1e-6;
			if (co.attesa is WWW www) return www.isDone;
			return true;
		}

		internal static GameObject Clona(GameObject originale, Vector3 posizione, Quaternion rotazione) {
			var mappa = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copia = Copia(originale, null, mappa);
			foreach (var coppia in mappa)
				if (coppia.Key is Component c) CopiaCampi(c, (Component)coppia.Value, mappa);
			copia.nome = originale.nome + "(Clone)";
			copia.transform.position = posizione;
			copia.transform.rotation = rotazione;
			copia.SetActive(true);
			return copia;
		}

		static GameObject Copia(GameObject o, Transform padre, Dictionary<Object, Object> mappa) {
			var g = new GameObject(o.nome);
			g.attivo = padre != null && o.attivo;
			g.etichetta = o.etichetta;
			if (o.transform is RectTransform) g.AddComponent<RectTransform>();
			if (padre != null) g.transform.SetParent(padre, false);
			g.transform.posLocale = o.transform.posLocale;
			g.transform.rotLocale = o.transform.rotLocale;
			g.transform.scalaLocale = o.transform.scalaLocale;
			mappa[o] = g;
			mappa[o.transform] = g.transform;
			for (int i = 1; i < o.componenti.Count; i++) {
				var c = (Component)Activator.CreateInstance(o.componenti[i].GetType(), true);
				g.Attacca(c);
				mappa[o.componenti[i]] = c;
			}
			foreach (var f in o.transform.figli) Copia(f.gameObject, g.transform, mappa);
			return g;
		}

		static void CopiaCampi(Component da, Component a, Dictionary<Object, Object> mappa) {
			for (Type t = da.GetType(); t != typeof(Transform) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(a, Rimappa(f.GetValue(da), mappa));
		}

		static object Rimappa(object valore, Dictionary<Object, Object> mappa) {
			if (valore is Object o && mappa.TryGetValue(o, out Object copia)) return copia;
			if (valore is Array vettore) {
				var nuovo = (Array)vettore.Clone();
				for (int i = 0; i < nuovo.Length; i++) nuovo.SetValue(Rimappa(nuovo.GetValue(i), mappa), i);
				return nuovo;
			}
			return valore;
		}
	}
}
