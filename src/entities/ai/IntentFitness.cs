/*
 * Pairs an intent name with an integer fitness score, read from JSON keys "intent" and "fitness".
 */
using System;
using JsonFx.Json;

namespace Soldedex.entities.ai {
	[Serializable]
	public class IntentFitness {
		[JsonName("intent")]
		public string intent;
		[JsonName("fitness")]
		public int fitness;

		public IntentFitness(string intent, int fitness) {
			this.intent = intent;
			this.fitness = fitness;
		}
	}
}
