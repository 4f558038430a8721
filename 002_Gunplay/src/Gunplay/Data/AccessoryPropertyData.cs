/*
 * Defines one generated accessory property: the wearing property it affects, how its value is
 * read, and its Min to Max range.
 */
using System;
namespace Gunplay.Data
{
	public class AccessoryPropertyData
	{
        public string ID { get; set; }
        public int AffectWearingProperty { get; set; }
        public PropertyValueType ValueType { get; set; }
        public float Min { get; set; }
        public float Max { get; set; }
	}
}
