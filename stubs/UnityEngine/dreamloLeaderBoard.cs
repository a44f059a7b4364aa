// Sostituto di dreamloLeaderBoard, il client di un servizio web di classifiche: la classifica dura per
// tutta l'esecuzione (la condividono le istanze di ogni scena), una voce per nome con il punteggio più
// alto, datata quando è aggiunta. Un host può datare una voce con l'AddScore a tre argomenti.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class dreamloLeaderBoard : MonoBehaviour {

	public struct Score {
		public string playerName;
		public int score;
		public string dateString;
	}

	static readonly Dictionary<string, Score> classifica = new Dictionary<string, Score>();
	bool caricata;

	public static dreamloLeaderBoard GetSceneDreamloLeaderboard() { return Scena.Trova<dreamloLeaderBoard>(); }

	public void AddScore(string playerName, int totalScore) { AddScore(playerName, totalScore, DateTime.Now); }

	public void AddScore(string playerName, int totalScore, DateTime date) {
		if (classifica.TryGetValue(playerName, out Score vecchio) && vecchio.score >= totalScore) return;
		classifica[playerName] = new Score { playerName = playerName, score = totalScore, dateString = date.ToString() };
	}

	public void LoadScores() { caricata = true; }

	public List<Score> ToListHighToLow() { return caricata ? classifica.Values.OrderByDescending(s => s.score).ToList() : null; }
}
