// Stand-in di WWW e WWWForm di Unity: una vera richiesta HTTP (GET, o POST dei campi del form) sullo
// sfondo. La variabile d'ambiente WWW_SERVER (un indirizzo base come http://127.0.0.1:8080), se c'è,
// sostituisce schema e host di ogni richiesta e ne tiene il percorso: così gli host che il codice nomina
// arrivano al server sostituto su questa macchina.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {

	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		internal static int inCorso;
		readonly Task lavoro;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form) {
			Interlocked.Increment(ref inCorso);
			lavoro = Task.Run(async () => {
				try {
					var risposta = form == null ? await client.GetAsync(Indirizzo(url))
						: await client.PostAsync(Indirizzo(url), new FormUrlEncodedContent(form.campi));
					text = await risposta.Content.ReadAsStringAsync();
					if (!risposta.IsSuccessStatusCode) error = (int)risposta.StatusCode + " " + risposta.ReasonPhrase;
				}
				catch (Exception e) {
					error = e.Message;
				}
				finally {
					Interlocked.Decrement(ref inCorso);
				}
			});
		}

		public string error { get; private set; }
		public string text { get; private set; } = "";
		public bool isDone { get { return lavoro.IsCompleted; } }

		static string Indirizzo(string url) {
			string server = Environment.GetEnvironmentVariable("WWW_SERVER");
			if (string.IsNullOrEmpty(server)) return url;
			int percorso = url.IndexOf('/', url.IndexOf("://") + 3);
			return server.TrimEnd('/') + (percorso < 0 ? "/" : url.Substring(percorso));
		}
	}

	public sealed class WWWForm {
		internal List<KeyValuePair<string, string>> campi = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { campi.Add(new KeyValuePair<string, string>(fieldName, value)); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}
}
