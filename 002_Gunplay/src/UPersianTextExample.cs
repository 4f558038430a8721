/*
 * Demo that assigns a right-to-left string to an RtlText and prints its wrapped, raw and
 * separately fixed forms.
 */
using UPersian.Components;
using UPersian.Utils;
using UnityEngine;

public class UPersianTextExample : MonoBehaviour
{

    [SerializeField]
    private RtlText upText;

    private void Awake() {
        upText.text = "سلام بدون نیاز به تغییر متن!";
        print(upText.text);
        print(upText.BaseText);
        print(UPersianUtils.RtlFix(upText.BaseText));
    }
}
