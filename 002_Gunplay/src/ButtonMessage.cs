/*
 * Toggles a button between a plain state and a message state: SetWord darkens the background and
 * shows the localized word for an ID, HidWord hides it and restores white, and Start begins with
 * the text hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMessage : MonoBehaviour
{
    [SerializeField]
    private Image bg;

    [SerializeField]
    private RisingText text;

    [SerializeField]
    private EvtaRio.Library.LocalizedText localizedText;

    private void Start()
    {
        text.gameObject.SetActive(false);
    }

    public void SetWord(int WordID)
    {
        bg.color = new Color32(90, 90, 90, 255);
        localizedText.SetText(WordID);
        text.gameObject.SetActive(true);
    }

    public void HidWord()
    {
        text.gameObject.SetActive(false);
        bg.color = new Color32(255, 255, 255, 255);
    }
}
