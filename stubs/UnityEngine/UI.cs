// Stand-in dell'interfaccia di Unity (UnityEngine.UI, .Events, .EventSystems, .SceneManagement): i
// componenti tengono i loro valori; un Graphic ricostruisce la sua mesh con OnPopulateMesh quando viene
// chiamato SetVerticesDirty (anche all'attivazione) e vertexCount ne dice i vertici.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems {

	public abstract class UIBehaviour : MonoBehaviour {
	}

	public interface IEventSystemHandler {
	}

	public interface IDragHandler : IEventSystemHandler {
		void OnDrag(PointerEventData eventData);
	}

	public class PointerEventData {
		public Vector2 delta { get; set; }
	}
}

namespace UnityEngine.Events {

	public delegate void UnityAction();

	public abstract class UnityEventBase {
		internal List<UnityAction> ascoltatori = new List<UnityAction>();

		/// <summary>
		/// Counts listeners added with AddListener; Unity counts only persistent listeners set in
		/// the editor, leaving runtime ones out.
		/// </summary>
		public int GetPersistentEventCount() { return ascoltatori.Count; }
	}

	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { ascoltatori.Add(call); }

		public void Invoke() {
			foreach (var a in ascoltatori.ToArray()) a();
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
	}
}

namespace UnityEngine.UI {

	public class VertexHelper {
		internal int vertici;

		public void Clear() { vertici = 0; }
	}

	public abstract class Graphic : UIBehaviour {
		public virtual Color color { get; set; } = Color.bianco;
		public int vertexCount { get; private set; }

		void OnEnable() { SetVerticesDirty(); }

		public virtual void SetMaterialDirty() { }

		/// <summary>
		/// Rebuilds the mesh at once; Unity only marks it dirty and rebuilds at the next canvas
		/// update.
		/// </summary>
		public virtual void SetVerticesDirty() {
			var vh = new VertexHelper();
			OnPopulateMesh(vh);
			vertexCount = vh.vertici;
		}

		protected virtual void OnPopulateMesh(VertexHelper vh) {
			vh.Clear();
			vh.vertici = 4;
		}
	}

	public abstract class MaskableGraphic : Graphic {
	}

	public class Text : MaskableGraphic {
		public string text { get; set; }
		public int fontSize { get; set; } = 14;
	}

	public class Image : MaskableGraphic {
	}

	public class Selectable : UIBehaviour {
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable {
	}

	public class Toggle : Selectable {
		public bool isOn { get; set; }
	}

	public class Scrollbar : Selectable {
		public float value { get; set; }
	}

	public class InputField : Selectable {
		public string text { get; set; }
	}
}
