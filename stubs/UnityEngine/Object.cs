// Stand-in del motore Unity (UnityEngine): Object, Component, MonoBehaviour e GameObject con le regole
// della scena che il gioco usa (ciclo di vita, tag, SendMessage, Instantiate, Destroy). Non è Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		internal string nome;
		internal bool distrutto;

		public string name { get { return this is Component c ? c.gameObject.nome : nome; } }

		internal virtual bool Morto { get { return distrutto; } }

		public static implicit operator bool(Object o) { return !(o is null) && !o.Morto; }

		public static bool operator ==(Object x, Object y) {
			bool xNullo = !x, yNullo = !y;
			if (xNullo || yNullo) return xNullo && yNullo;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object o) { return o is Object u ? this == u : o == null && !this; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			// Only a GameObject can be cloned here, since passing a component fails the cast,
			// unlike Unity, which clones the component's GameObject and returns the copied
			// component.
			return (T)(Object)Scena.Clona((GameObject)(Object)original, position, rotation);
		}

		public static void Destroy(Object obj) {
			// Only a GameObject is queued; a component passed in is left in place, unlike Unity,
			// which removes it.
			if (obj is GameObject g) Scena.daDistruggere.Add(g);
		}

		public static void DontDestroyOnLoad(Object target) {
			((target as GameObject) ?? ((Component)target).gameObject).tenuto = true;
		}
	}

	public class Component : Object {
		internal GameObject oggetto;
		internal bool svegliato, iniziato;

		public GameObject gameObject { get { return oggetto; } }
		public Transform transform { get { return oggetto.transform; } }

		internal override bool Morto { get { return oggetto is null || oggetto.distrutto; } }

		public T GetComponent<T>() { return oggetto.GetComponent<T>(); }
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {

		public Coroutine StartCoroutine(IEnumerator routine) { return Scena.AvviaCoroutine(this, routine); }

		public void Invoke(string methodName, float time) {
			Scena.timer.Add(new Scena.Timer { padrone = this, metodo = methodName, scadenza = Time.tempo + time });
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour padrone;
		internal IEnumerator routine;
		internal object attesa;
		internal int frame;
	}

	public sealed class GameObject : Object {
		internal List<Component> componenti = new List<Component>();
		internal bool attivo = true, tenuto;
		internal string etichetta = "Untagged";

		public GameObject(string name) {
			nome = name;
			transform = new Transform();
			Attacca(transform);
			Scena.oggetti.Add(this);
		}

		public Transform transform { get; internal set; }
		public string tag { get { return etichetta; } set { etichetta = value; } }
		public bool activeSelf { get { return attivo; } }

		internal bool activeInHierarchy {
			get { return attivo && !distrutto && (transform.padre is null || transform.padre.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only activation triggers callbacks here; deactivating calls no OnDisable, unlike Unity.
		/// </summary>
		public void SetActive(bool value) {
			bool prima = activeInHierarchy;
			attivo = value;
			if (!prima && activeInHierarchy) Scena.Attiva(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			if (c is RectTransform r) {
				r.posLocale = transform.posLocale;
				r.rotLocale = transform.rotLocale;
				r.scalaLocale = transform.scalaLocale;
				r.padre = transform.padre;
				r.figli = transform.figli;
				foreach (var f in r.figli) f.padre = r;
				if (r.padre != null) r.padre.figli[r.padre.figli.IndexOf(transform)] = r;
				r.oggetto = this;
				componenti[0] = transform = r;
				return c;
			}
			Attacca(c);
			return c;
		}

		internal void Attacca(Component c) {
			c.oggetto = this;
			componenti.Add(c);
			if (activeInHierarchy) Scena.Sveglia(c);
		}

		public T GetComponent<T>() {
			foreach (var c in componenti)
				if (c is T t) return t;
			return default(T);
		}

		public void SendMessage(string methodName) { Scena.Messaggio(this, methodName, new object[0]); }

		public void SendMessage(string methodName, object value) { Scena.Messaggio(this, methodName, new object[] { value }); }

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (var g in Scena.oggetti)
				if (g.etichetta == tag && g.activeInHierarchy) return g;
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Scena.oggetti.FindAll(g => g.etichetta == tag && g.activeInHierarchy).ToArray();
		}
	}
}
