/*
 * Holds a resource key split into a type and an optional id, built from string elements and
 * formatted for debug output.
 */
using System;
namespace Gunplay.Feature
{
    public class ResourceKey
    {
        public ResourceKey(string[] pElements)
        {
            Type = ResourceType.None;
            Id = string.Empty;

            if (pElements.Length > 0)
            {
                // Enum.Parse throws if the first element is neither a ResourceType member name nor
                // a number. Elements after the second are ignored.
                Type = (ResourceType)Enum.Parse(typeof(ResourceType), pElements[0]);
            }

            if (pElements.Length > 1)
            {
                Id = pElements[1];
            }
        }

        public ResourceType Type { private set; get; }

        public string Id { private set; get; }

        public string ToDebugMessage()
        {
            if(string.IsNullOrEmpty(Id))
            {
                return Type.ToString();
            }
            return string.Format("{0} [{1}]", Type, Id);
        }
    }
}
