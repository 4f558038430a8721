/*
 * Defines one skill: the effect IDs it applies, spawn and target codes, trigger range and time,
 * effect and spawner names for trigger, cast, flight, area, hit and wall hit, a hit flash colour,
 * an icon, an active cooldown and a description ID. Note1 is free text that AIEditorDataManager
 * copies into its generated notes.
 */
using Newtonsoft.Json;
using EvtaRio.Library;
using UnityEngine;

using TrueSync;

namespace Gunplay.Data
{
	public class SkillData
	{
        public int ID { get; set; }

		[JsonConverter(typeof(CustomIntArrayConverter))]
		public int[] EffectIDs { get; set; }

        public int Name { get; set; }
        public string Note1 { get; set; }
        public int SpawnType { get; set; }
        public int SkillTarget { get; set; }
        /// <summary>
        /// Range, time and cooldown values are TrueSync FP fixed-point numbers.
        /// </summary>
        public FP TriggerRange { get; set; }
        public FP TriggerTime { get; set; }
        public string TriggerEffect { get; set; }
        public string CastEffectSpawner { get; set; }
        public FP CastEffectTime { get; set; }
        public string SpawnedEffect { get; set; }
        public int FlyTrajectory { get; set; }
        public string AOEEffect { get; set; }
        public string HitEffectSpawner { get; set; }
        public string WallHitEffect { get; set; }
        public string HitFlashColor { get; set; }
        public string Icon { get; set; }
        public FP ActiveCD { get; set; }
        public int Description { get; set; }
	}
}
