/*
 * Dialog line choices with implicit values: GO is 0 and HELP is 1.
 */
using UnityEngine;

namespace Gunplay.UI
{
    public enum DialogLines
    {
        GO,
        HELP
    }
}
