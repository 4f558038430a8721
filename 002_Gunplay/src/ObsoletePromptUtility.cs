/*
 * Logs Unity warnings that name a request type, or an enum value as TypeName.Value, to be removed
 * from standalone mode.
 */
using System;
using UnityEngine;

public class ObsoletePromptUtility
{
    public static void PrintPrompt<TRequest>()
    {
        string tRequestClassName = typeof(TRequest).Name;
        Debug.LogWarning(string.Format("This API should not be standalone mode. Please remove the {0}.", tRequestClassName));
    }

    public static void PrintPrompt(Enum pEmun)
    {
        Debug.LogWarning(string.Format("This API should not be standalone mode. Please remove the {0}.{1}.", pEmun.GetType().Name, pEmun));
    }
}
