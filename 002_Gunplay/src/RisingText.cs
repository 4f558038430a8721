/*
 * Text component whose text setter, unless keepOriginal is set, switches display to a child
 * RtlText while the current language is Persian. The first Persian assignment creates that child
 * from a Resources prefab. It copies the text settings onto the child and stretches it over the
 * parent. It also mirrors the parent's Outline and ContentSizeFitter onto the child. Switching in
 * either direction writes the string to both texts. It then enables whichever side is active using
 * recorded enabled states and disables the other side, so only one text and one set of effects is
 * live. UpdateHeightForScrollRect sizes the height from the RTL child when one exists.
 */
using System.Collections.Generic;
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Components;

public class RisingText : Text
{
    private const string DEFAULT_FONT_PATH = "Font/CooperHewitt-OTF-public/CooperHewitt-Bold";

    public bool keepOriginal;
    public bool alignLeftToRight;

    /// <summary>
    /// Keys are components on the RTL child. Values are the enabled state of the matching original
    /// component, recorded when the child component was created. Both display directions read this
    /// table to restore states.
    /// </summary>
    private Dictionary<Component, bool> defaultEnableDict = new Dictionary<Component, bool>();

    /// <summary>
    /// Declared with new, so only assignments made through a RisingText reference go through
    /// SetText. Assignments through a plain Text reference set base.text directly.
    /// </summary>
    public new string text
    {
        get { return base.text; }
        set { SetText(value); }
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor; here it assigns the
    /// default font.
    /// </summary>
    protected void Reset()
    {
        base.font = Resources.Load<Font>(DEFAULT_FONT_PATH);
    }

    public void UpdateHeightForScrollRect()
    {
        RtlText rtlText = GetComponentInChildren<RtlText>();
        // Only an RtlText that is a direct child counts. Deeper descendants fall back to this
        // component's own preferred height.
        if (rtlText != null && rtlText.transform.parent == this.transform)
        {
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, rtlText.preferredHeight);
        }
        else
        {
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, preferredHeight);
        }
    }

    private void SetText(string input)
    {
        // keepOriginal forces the original Text even when the language is Persian.
        if (keepOriginal)
        {
            UseOriginalTextComponent(input);
            return;
        }
        else
        {
            if (LocalizationManager.Instance.GetCurrentLanguage() == Language.Persian)
            {
                ReplaceWithRTLTextComponent(input);
            }
            else
            {
                UseOriginalTextComponent(input);
            }
        }
    }

    private void UseOriginalTextComponent(string input)
    {
        // The original always receives the string, so it is current whenever it is shown again.
        base.text = input;

        var rtlText = GetComponentInChildren<RtlText>();
        // Without a direct RtlText child, only base.text changes and no enabled states are
        // touched.
        if (rtlText != null && rtlText.transform.parent == this.transform)
        {
            rtlText.text = input;

            var originOutline = this.GetComponent<Outline>();
            if (originOutline != null)
            {
                var rtlOutline = rtlText.GetComponent<Outline>();
                // The original Outline gets back the state recorded when the mirror Outline was
                // created, and the mirror is switched off.
                originOutline.enabled = defaultEnableDict[rtlOutline];
                rtlOutline.enabled = false;
            }

            var originContentSizeFitter = this.GetComponent<ContentSizeFitter>();
            if (originContentSizeFitter != null)
            {
                var rtlContentSizeFitter = rtlText.GetComponent<ContentSizeFitter>();
                originContentSizeFitter.enabled = defaultEnableDict[rtlContentSizeFitter];
                rtlContentSizeFitter.enabled = false;
            }

            var originLocalizedFont = this.GetComponent<LocalizedFont>();
            var rtlLocalizedFont = rtlText.GetComponent<LocalizedFont>();
            // LocalizedFont is restored only when both objects have one and the table holds an
            // entry for the child's.
            if (originLocalizedFont != null && rtlLocalizedFont != null && defaultEnableDict.ContainsKey(rtlLocalizedFont))
            {
                originLocalizedFont.enabled = defaultEnableDict[rtlLocalizedFont];
                rtlLocalizedFont.enabled = false;
            }

            // The original Text regains the enabled state it had when the RTL child was created,
            // and the child is hidden.
            this.enabled = defaultEnableDict[rtlText];
            rtlText.enabled = false;
        }
    }

    private void ReplaceWithRTLTextComponent(string input)
    {
        var rtlText = GetComponentInChildren<RtlText>();
        // Builds the child only when no direct RtlText child exists, so repeated Persian
        // assignments reuse it.
        if (rtlText == null || rtlText.transform.parent != this.transform)
        {
            var rtlTextPrefab = Resources.Load<RtlText>("RtlText");
            rtlText = Instantiate<RtlText>(rtlTextPrefab);
            rtlText.name = this.name + "_RTL";
            rtlText.transform.SetParent(this.transform);
            rtlText.transform.SetAsFirstSibling();

            // Copies the formatting so the RTL text renders like the original.
            rtlText.fontStyle = this.fontStyle;
            rtlText.fontSize = this.fontSize;
            rtlText.lineSpacing = this.lineSpacing;
            rtlText.raycastTarget = this.raycastTarget;
            rtlText.horizontalOverflow = this.horizontalOverflow;
            rtlText.verticalOverflow = this.verticalOverflow;
            rtlText.alignment = this.alignment;
            rtlText.color = this.color;
            rtlText.resizeTextForBestFit = this.resizeTextForBestFit;
            rtlText.resizeTextMinSize = this.resizeTextMinSize;
            rtlText.resizeTextMaxSize = this.resizeTextMaxSize;
            
            // Resets the local transform before stretching, so the child overlays the parent
            // exactly.
            rtlText.transform.localPosition = Vector3.zero;
            rtlText.transform.localRotation = Quaternion.identity;
            rtlText.transform.localScale = Vector3.one;
            UIUtils.StretchUIGobj(rtlText.gameObject);

            LocalizedFont localizedFont = this.GetComponent<LocalizedFont>();
            if (localizedFont != null)
            {
                // The font size is replaced by the Persian size from LocalizedFont when that
                // component exists.
                LocalizedFont.FontSetting fontSetting = localizedFont.FindFontSetting(Language.Persian);
                rtlText.fontSize = fontSetting.Size;
            }
            
            // Left anchors are flipped to their right counterparts, so MiddleLeft becomes
            // MiddleRight. Center and right anchors are left as copied.
            if (alignLeftToRight)
            {
                if (this.alignment == TextAnchor.UpperLeft)
                {
                    rtlText.alignment = TextAnchor.UpperRight;
                }
                else if (this.alignment == TextAnchor.MiddleLeft)
                {
                    rtlText.alignment = TextAnchor.MiddleRight;
                }
                else if (this.alignment == TextAnchor.LowerLeft)
                {
                    rtlText.alignment = TextAnchor.LowerRight;
                }
            }

            // Records the original's enabled state before it is switched off below. This runs once
            // per created child.
            defaultEnableDict.Add(rtlText, this.enabled);
        }

        base.text = input;
        rtlText.text = input;
        

        var oriOutline = this.GetComponent<Outline>();
        if (oriOutline != null)
        {
            var rtlOutline = rtlText.gameObject.GetComponent<Outline>();
            // The mirror Outline is added and its default state recorded only once. Later calls
            // reuse it.
            if (rtlOutline == null)
            {
                rtlOutline = rtlText.gameObject.AddComponent<Outline>();
                defaultEnableDict.Add(rtlOutline, oriOutline.enabled);
                
                rtlOutline.effectColor = oriOutline.effectColor;
                rtlOutline.effectDistance = oriOutline.effectDistance;
                rtlOutline.useGraphicAlpha = oriOutline.useGraphicAlpha;
            }
            
            // Only one of the two Outlines stays enabled, so the effect is not drawn twice.
            rtlOutline.enabled = defaultEnableDict[rtlOutline];
            oriOutline.enabled = false;
        }

        var oriContentSizeFitter = this.GetComponent<ContentSizeFitter>();
        if (oriContentSizeFitter != null)
        {
            var rtlContentSizeFitter = rtlText.gameObject.GetComponent<ContentSizeFitter>();
            if (rtlContentSizeFitter == null)
            {
                rtlContentSizeFitter = rtlText.gameObject.AddComponent<ContentSizeFitter>();
                defaultEnableDict.Add(rtlContentSizeFitter, oriContentSizeFitter.enabled);
                rtlContentSizeFitter.horizontalFit = oriContentSizeFitter.horizontalFit;
                rtlContentSizeFitter.verticalFit = oriContentSizeFitter.verticalFit;
            }
            // The mirror fitter takes over sizing and the original fitter is disabled.
            rtlContentSizeFitter.enabled = defaultEnableDict[rtlContentSizeFitter];
            oriContentSizeFitter.enabled = false;
        }

        // The RTL child takes the original's recorded enabled state, and the original is hidden.
        rtlText.enabled = defaultEnableDict[rtlText];
        this.enabled = false;
    }
}
