/*
 * Defines one effect: the attribute and operator it applies with a base value, separate self and
 * target attribute, operator and value triples, a duration, a target code, an area size, and loop
 * and area-hit spawner names. Numeric amounts use TrueSync FP fixed-point values.
 */
using System;
using UnityEngine;

using TrueSync;

namespace Gunplay.Data
{
	public class EffectData
	{
		public int ID { get; set; }
        public int Name { get; set; }
        public int Type { get; set; }
        public int Status { get; set; }
        public int Attribute { get; set; }
        public int Operator { get; set; }
        public FP BaseValue { get; set; }
        public int SelfAttribute { get; set; }
        public int SelfOperator { get; set; }
        public FP SelfValue { get; set; }
        public int TargetAttribute { get; set; }
        public int TargetOperator { get; set; }
        public FP TargetValue { get; set; }
        public FP Duration { get; set; }
        public int EffectTarget { get; set; }
        public FP EffectAOE { get; set; }
        public string LoopSpawner { get; set; }
        public string AOEHitSpawner { get; set; }
	}
}
