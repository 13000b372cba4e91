/*
 * Holds an ability name and an integer weight, read by JsonFx from the JSON keys "ability" and
 * "weight".
 */
using System;
using JsonFx.Json;

namespace Soldedex.data {
	[Serializable]
	public class AbilityWeightData {
		[JsonName("ability")]
		public string ability;
		[JsonName("weight")]
		public int weight;

		public override string ToString ()
		{
			return "[AbilityWeightData ability=" + ability + ", weight=" + weight + "]";
		}
	}
}
