// Stand-in dei server web del gioco: le pagine di EasyLeaderboard, le pagine della cartella del gioco,
// il test di connessione e il test di connessione del servizio di pubblicità. Tiene tutto in memoria e
// ascolta su 127.0.0.1 (HttpListener).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

/// <summary>
/// Serves the game's web pages from memory on a loopback HttpListener: a background thread accepts
/// requests and hands each one to the thread pool. Gestisci collapses repeated slashes, reads the
/// URL-encoded body and calls Rispondi under one lock, so the player tables and the score list are
/// changed by one request at a time; a null answer becomes a 404. Pages under
/// /Games/EasyLeaderboard/ use a player table per nomeDatabase field, while pages of any other
/// /Games/ folder share one score list ranked by each name's best score. Ferma sets the flag before
/// closing the listener, so the loop's failing GetContext ends the thread instead of retrying.
/// </summary>
public class ServerFinto {

	class Giocatore {
		public int id;
		public string username;
		public int score;
	}

	class Tabella {
		public int prossimoId = 1;
		public List<Giocatore> giocatori = new List<Giocatore>();
	}

	class Punteggio {
		public string nome;
		public int score;
		public DateTime data;
	}

	readonly HttpListener listener = new HttpListener();
	readonly object blocco = new object();
	readonly Dictionary<string, Tabella> tabelle = new Dictionary<string, Tabella>();
	readonly List<Punteggio> punteggi = new List<Punteggio>();
	volatile bool fermato;

	public string Indirizzo { get; private set; }

	ServerFinto(int porta) {
		Indirizzo = "http://127.0.0.1:" + porta;
		listener.Prefixes.Add(Indirizzo + "/");
		listener.Start();
		Thread ciclo = new Thread(Ascolta);
		ciclo.IsBackground = true;
		ciclo.Start();
	}

	//Avvia il server su una porta libera del loopback
	public static ServerFinto Avvia() {
		TcpListener prova = new TcpListener(IPAddress.Loopback, 0);
		prova.Start();
		int porta = ((IPEndPoint)prova.LocalEndpoint).Port;
		prova.Stop();
		return Avvia(porta);
	}

	public static ServerFinto Avvia(int porta) {
		return new ServerFinto(porta);
	}

	public void Ferma() {
		fermato = true;
		listener.Close();
	}

	void Ascolta() {
		while (!fermato) {
			HttpListenerContext contesto;
			try {
				contesto = listener.GetContext();
			} catch (Exception) {
				if (fermato) return;
				continue;
			}
			ThreadPool.QueueUserWorkItem(_ => Gestisci(contesto));
		}
	}

	void Gestisci(HttpListenerContext contesto) {
		int stato = 200;
		string percorso = "";
		try {
			percorso = Regex.Replace(contesto.Request.Url.AbsolutePath, "/+", "/");
			NameValueCollection form = LeggiForm(contesto.Request);
			string risposta;
			lock (blocco) {
				risposta = Rispondi(percorso, form);
			}
			if (risposta == null) {
				stato = 404;
				risposta = "Pagina non trovata";
			}
			byte[] dati = Encoding.UTF8.GetBytes(risposta);
			contesto.Response.StatusCode = stato;
			contesto.Response.ContentType = "text/plain; charset=utf-8";
			contesto.Response.ContentLength64 = dati.Length;
			contesto.Response.OutputStream.Write(dati, 0, dati.Length);
		} catch (Exception e) {
			stato = 500;
			Console.WriteLine("Errore: " + e.Message);
		} finally {
			try { contesto.Response.Close(); } catch (Exception) { }
		}
		Console.WriteLine(contesto.Request.HttpMethod + " " + contesto.Request.RawUrl + " -> " + stato);
	}

	static NameValueCollection LeggiForm(HttpListenerRequest richiesta) {
		if (!richiesta.HasEntityBody) return new NameValueCollection();
		using (StreamReader lettore = new StreamReader(richiesta.InputStream, Encoding.UTF8)) {
			return HttpUtility.ParseQueryString(lettore.ReadToEnd());
		}
	}

	//Risposta della pagina, null se la pagina non esiste
	string Rispondi(string percorso, NameValueCollection form) {
		if (percorso == "/") return "Connessione ok";
		if (percorso == "/Games/ConnectionTest.txt") return "Connessione ok";
		string[] parti = percorso.Split('/');
		if (parti.Length != 4 || parti[0] != "" || parti[1] != "Games" || parti[2] == "") return null;
		if (parti[2] == "EasyLeaderboard") return EasyLeaderboard(parti[3], form);
		return CartellaGioco(parti[3], form);
	}

	string EasyLeaderboard(string pagina, NameValueCollection form) {
		string nomeTabella = form["nomeDatabase"] ?? "";
		Tabella tabella;
		if (!tabelle.TryGetValue(nomeTabella, out tabella)) {
			tabella = new Tabella();
			tabelle[nomeTabella] = tabella;
		}
		int id;
		int.TryParse(form["id"], out id);
		Giocatore giocatore = tabella.giocatori.Find(g => g.id == id);
		switch (pagina) {
		case "RegistraGiocatore.php":
			giocatore = new Giocatore { id = tabella.prossimoId++, username = form["username"] ?? "", score = 0 };
			tabella.giocatori.Add(giocatore);
			return giocatore.id.ToString();
		case "SubmitScore.php":
			if (giocatore == null) return "Giocatore non trovato";
			int score;
			int.TryParse(form["score"], out score);
			giocatore.score = Math.Max(giocatore.score, score);
			return "Punteggio salvato";
		case "GetPosition.php":
			if (giocatore == null) return "";
			return (1 + tabella.giocatori.Count(g => g.score > giocatore.score)).ToString();
		case "GetScores.php":
			int quanti;
			if (!int.TryParse(form["giocatoriDaScaricare"], out quanti)) quanti = 100;
			List<Giocatore> migliori = tabella.giocatori.OrderByDescending(g => g.score).Take(Math.Max(quanti, 0)).ToList();
			return string.Join("*", migliori.Select((g, i) => g.id + "_" + (i + 1) + "_" + g.username + "_" + g.score));
		case "ChangeUsername.php":
			if (giocatore == null) return "Giocatore non trovato";
			giocatore.username = form["username"] ?? "";
			return "Nome cambiato";
		}
		return null;
	}

	string CartellaGioco(string pagina, NameValueCollection form) {
		DateTime unMeseFa = DateTime.Now.AddMonths(-1);
		switch (pagina) {
		case "SubmitScore.php":
			int score;
			int.TryParse(form["score"], out score);
			punteggi.Add(new Punteggio { nome = form["nome"] ?? "", score = score, data = DateTime.Now });
			int globale = 1 + Migliori(DateTime.MinValue).Count(p => p.score > score);
			int mensile = 1 + Migliori(unMeseFa).Count(p => p.score > score);
			return globale + "*" + mensile;
		case "ScaricaCentoGiocatori.php":
			return Righe(Migliori(DateTime.MinValue));
		case "ScaricaPunteggiMensili.php":
			return Righe(Migliori(unMeseFa));
		}
		return null;
	}

	//Il migliore punteggio di ogni giocatore dalla data in poi, dal più alto
	List<Punteggio> Migliori(DateTime da) {
		return punteggi.Where(p => p.data >= da).GroupBy(p => p.nome)
			.Select(gruppo => gruppo.OrderByDescending(p => p.score).First())
			.OrderByDescending(p => p.score).ToList();
	}

	static string Righe(List<Punteggio> migliori) {
		return string.Join("*", migliori.Take(100).Select((p, i) => (i + 1) + "_" + p.nome + "_" + p.score));
	}
}

class Programma {

	static void Main(string[] args) {
		int porta;
		if (args.Length < 1 || !int.TryParse(args[0], out porta)) {
			Console.WriteLine("Uso: dotnet run --project stubs/Server -- PORTA");
			Environment.Exit(2);
			return;
		}
		ServerFinto server = ServerFinto.Avvia(porta);
		Console.WriteLine("Server finto in ascolto su " + server.Indirizzo + "/");
		Thread.Sleep(Timeout.Infinite);
	}
}
