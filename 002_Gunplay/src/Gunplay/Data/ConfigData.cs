/*
 * Name and value config row. Its Value string is parsed on each call through the ToInt and ToFloat
 * string extensions.
 */
using UnityEngine;
namespace Gunplay.Data
{
	public class ConfigData
	{
		public string ID;
        public string Value;
        public string Text;

        public int GetValueToInt()
        {
            return Value.ToInt();
        }

        public float GetValueToFloat()
        {
            return Value.ToFloat();
        }
	}
}
