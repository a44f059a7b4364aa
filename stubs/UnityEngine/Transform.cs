// Stand-in del motore Unity (UnityEngine): Transform e RectTransform. Posizione, rotazione e scala
// del mondo si compongono attraverso i genitori; anchoredPosition è x,y di localPosition.
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component {
		internal Vector3 posLocale;
		internal Quaternion rotLocale = Quaternion.identity;
		internal Vector3 scalaLocale = Vector3.one;
		internal Transform padre;
		internal List<Transform> figli = new List<Transform>();

		public Vector3 localPosition { get { return posLocale; } set { posLocale = value; } }
		public Quaternion localRotation { get { return rotLocale; } set { rotLocale = value; } }
		public Vector3 localScale { get { return scalaLocale; } set { scalaLocale = value; } }

		internal Vector3 Scala() { return padre is null ? scalaLocale : Vector3.Scale(padre.Scala(), scalaLocale); }

		public Vector3 position {
			get { return padre is null ? posLocale : padre.rotation * Vector3.Scale(padre.Scala(), posLocale) + padre.position; }
			set { posLocale = padre is null ? value : Vector3.Dividi(Quaternion.Inverse(padre.rotation) * (value - padre.position), padre.Scala()); }
		}

		public Quaternion rotation {
			get { return padre is null ? rotLocale : padre.rotation * rotLocale; }
			set { rotLocale = padre is null ? value : Quaternion.Inverse(padre.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Setter only in this stub; Unity's parent can also be read.
		/// </summary>
		public Transform parent { set { SetParent(value, true); } }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays) {
			Vector3 pos = position, scala = Scala();
			Quaternion rot = rotation;
			bool prima = gameObject.activeInHierarchy;
			if (padre != null) padre.figli.Remove(this);
			padre = parent;
			if (padre != null) padre.figli.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				scalaLocale = padre is null ? scala : Vector3.Dividi(scala, padre.Scala());
			}
			if (!prima && gameObject.activeInHierarchy) Scena.Attiva(gameObject);
		}

		public void Rotate(Vector3 eulers) { rotLocale = rotLocale * Quaternion.Euler(eulers); }
	}

	public sealed class RectTransform : Transform {
		public Vector2 sizeDelta;

		/// <summary>
		/// Here just x and y of localPosition; Unity measures it from the anchors, so the two agree
		/// only when the anchors meet the parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition {
			get { return new Vector2(posLocale.x, posLocale.y); }
			set { posLocale = new Vector3(value.x, value.y, posLocale.z); }
		}
	}
}
