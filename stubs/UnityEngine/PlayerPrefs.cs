// Stand-in di PlayerPrefs di Unity: valori tipizzati in memoria, scritti da Save() in un file
// (variabile d'ambiente PLAYERPREFS_FILE, se no playerprefs.txt nella cartella di lavoro) e riletti al
// primo uso. Più il sostituto di PlayerPrefsX, lo script esterno che salva bool e vettori: ogni valore
// sta sotto la stessa chiave in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace UnityEngine {

	public static class PlayerPrefs {
		static Dictionary<string, object> valori;

		static string File { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		static Dictionary<string, object> Valori {
			get {
				if (valori != null) return valori;
				valori = new Dictionary<string, object>();
				if (System.IO.File.Exists(File))
					foreach (string riga in System.IO.File.ReadAllLines(File)) {
						string[] parti = riga.Split('\t');
						string testo = Uri.UnescapeDataString(parti[2]);
						valori[Uri.UnescapeDataString(parti[0])] = parti[1] == "i" ? int.Parse(testo, CultureInfo.InvariantCulture)
							: parti[1] == "f" ? float.Parse(testo, CultureInfo.InvariantCulture) : (object)testo;
					}
				return valori;
			}
		}

		internal static void Dimentica() { valori = null; }

		public static void SetFloat(string key, float value) { Valori[key] = value; }
		public static void SetInt(string key, int value) { Valori[key] = value; }
		public static void SetString(string key, string value) { Valori[key] = value ?? ""; }

		public static float GetFloat(string key) { return Valori.TryGetValue(key, out object v) && v is float f ? f : 0; }
		public static int GetInt(string key) { return Valori.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static string GetString(string key) { return Valori.TryGetValue(key, out object v) && v is string s ? s : ""; }

		public static bool HasKey(string key) { return Valori.ContainsKey(key); }

		public static void DeleteAll() { Valori.Clear(); }

		/// <summary>
		/// Only this call writes the file; Unity also writes prefs when the application quits,
		/// which Application.Quit here does not do.
		/// </summary>
		public static void Save() {
			var righe = new List<string>();
			foreach (var coppia in Valori) {
				string tipo = coppia.Value is int ? "i" : coppia.Value is float ? "f" : "s";
				string testo = Convert.ToString(coppia.Value, CultureInfo.InvariantCulture);
				righe.Add(Uri.EscapeDataString(coppia.Key) + "\t" + tipo + "\t" + Uri.EscapeDataString(testo));
			}
			System.IO.File.WriteAllLines(File, righe);
		}
	}
}

public class PlayerPrefsX {

	public static bool SetIntArray(string key, int[] intArray) {
		PlayerPrefs.SetString(key, string.Join(",", intArray));
		return true;
	}

	public static int[] GetIntArray(string key) {
		string testo = PlayerPrefs.GetString(key);
		return testo == "" ? new int[0] : Array.ConvertAll(testo.Split(','), int.Parse);
	}

	public static bool SetBool(string name, bool value) {
		PlayerPrefs.SetInt(name, value ? 1 : 0);
		return true;
	}

	public static bool GetBool(string name) { return PlayerPrefs.GetInt(name) == 1; }

	public static bool SetBoolArray(string key, bool[] boolArray) {
		PlayerPrefs.SetString(key, new string(Array.ConvertAll(boolArray, b => b ? '1' : '0')));
		return true;
	}

	public static bool[] GetBoolArray(string key) { return Array.ConvertAll(PlayerPrefs.GetString(key).ToCharArray(), c => c == '1'); }
}
