// Stand-in del motore Unity (UnityEngine): tempo, applicazione, input, log, audio, camera, sprite,
// Physics2D e attributi, come li usa il gioco. Non è Unity: nessun rendering, nessun suono.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {

	public static class Time {
		internal static double tempo, tempoReale, tempoLivello;
		internal static float delta, deltaReale;

		public static float deltaTime { get { return delta; } }
		public static float time { get { return (float)tempo; } }
		public static float unscaledTime { get { return (float)tempoReale; } }
		public static float timeSinceLevelLoad { get { return (float)tempoLivello; } }
		public static float timeScale { get; set; } = 1;

		internal static void Avanza(float dt) {
			deltaReale = dt;
			delta = dt * timeScale;
			tempo += delta;
			tempoReale += dt;
			tempoLivello += delta;
		}
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, LinuxPlayer }

	public enum SystemLanguage { English, Italian, Unknown }

	public static class Application {
		static List<string> livelli = new List<string>();

		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isPlaying { get { return true; } }

		public static RuntimePlatform platform { get; set; } =
			OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;

		public static SystemLanguage systemLanguage { get; set; } = Lingua();

		static SystemLanguage Lingua() {
			var cultura = CultureInfo.CurrentUICulture;
			while (!cultura.Parent.Equals(CultureInfo.InvariantCulture) && !cultura.Equals(CultureInfo.InvariantCulture)) cultura = cultura.Parent;
			return Enum.TryParse(cultura.EnglishName, out SystemLanguage lingua) ? lingua : SystemLanguage.Unknown;
		}

		public static void LoadLevel(string name) { Scena.livelloDaCaricare = name; }

		/// <summary>
		/// Only logs the name and loads nothing, unlike Unity, which adds the level's objects to
		/// the scene.
		/// </summary>
		public static void LoadLevelAdditive(string name) { Debug.Log("Loaded level (additive): " + name); }

		internal static int Indice(string nome) {
			if (!livelli.Contains(nome)) livelli.Add(nome);
			return livelli.IndexOf(nome);
		}

		public static void Quit() { Scena.Esci(); }
	}

	public enum KeyCode { Escape = 27, L = 108 }

	public static class Input {
		internal static HashSet<object> premuti = new HashSet<object>(), prossimi = new HashSet<object>();

		public static bool GetKeyDown(KeyCode key) { return premuti.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return premuti.Contains(button); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float secondi;

		public WaitForSeconds(float seconds) { secondi = seconds; }
	}

	public class AudioClip : Object {
	}

	public sealed class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Nothing is played, and isPlaying stays true from then on, unlike Unity, where it turns
		/// false once the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public sealed class AudioListener : Behaviour {
		public static float volume { get; set; } = 1;
	}

	public sealed class Camera : Behaviour {
		public float orthographicSize { get; set; } = 5;
	}

	public sealed class Sprite : Object {
	}

	public class Renderer : Component {
	}

	public sealed class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.bianco;
	}

	public sealed class CanvasGroup : Behaviour {
		public float alpha { get; set; } = 1;
	}

	public class Collider2D : Behaviour {
		public float radius = 0.5f;
	}

	public static class Physics2D {
		/// <summary>
		/// Each Collider2D counts as a circle of its own radius around its transform position,
		/// ignoring offset, scale and shape, unlike Unity's colliders; the first hit in scene order
		/// is returned.
		/// </summary>
		public static Collider2D OverlapCircle(Vector2 point, float radius) {
			foreach (var g in Scena.oggetti) {
				if (!g.activeInHierarchy) continue;
				foreach (var c in g.componenti) {
					if (!(c is Collider2D collider)) continue;
					Vector3 centro = c.transform.position;
					float dx = centro.x - point.x, dy = centro.y - point.y, r = radius + collider.radius;
					if (dx * dx + dy * dy <= r * r) return collider;
				}
			}
			return null;
		}
	}

	public abstract class PropertyAttribute : Attribute {
	}

	public class TooltipAttribute : PropertyAttribute {
		public TooltipAttribute(string tooltip) { }
	}

	public class HeaderAttribute : PropertyAttribute {
		public HeaderAttribute(string header) { }
	}

	public class SpaceAttribute : PropertyAttribute {
		public SpaceAttribute(float height) { }
	}

	public class RangeAttribute : PropertyAttribute {
		public RangeAttribute(float min, float max) { }
	}

	public class TextAreaAttribute : PropertyAttribute {
		public TextAreaAttribute(int minLines, int maxLines) { }
	}

	public class ContextMenu : Attribute {
		public ContextMenu(string itemName) { }
	}
}
