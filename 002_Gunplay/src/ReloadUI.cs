/*
 * Keeps the indicator hidden until an Initialized overload binds it to a world Transform through a
 * PersistentAlignAnchor, then SetCD drives its radial fill and optional text, hiding it once the
 * cooldown ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReloadUI : MonoBehaviour {
	[SerializeField] private Image CDObj;
	Transform Anchor;

	[SerializeField] private RisingText CDText;

	/// <summary>
	/// Starts inactive so nothing shows before an anchor is set.
	/// </summary>
	private void Awake (){
        base.gameObject.SetActive(false);
	}

	public void Initialized(Transform pAnchor){
		Anchor = pAnchor;
        // Reuses an existing align component so repeated calls don't stack duplicates.
        var comp = base.gameObject.GetComponent<PersistentAlignAnchor>();
        if (null == comp) {
		    comp = base.gameObject.AddComponent <PersistentAlignAnchor>();
        }
        comp.SetAnchor(Anchor, null, false);
        base.gameObject.SetActive(true);
	}

	public void Initialized(Transform pAnchor, Camera camera, bool enableScale = false)
	{
		Anchor = pAnchor;
        var comp = base.gameObject.GetComponent<PersistentAlignAnchor>();
        if (null == comp) {
		    comp = base.gameObject.AddComponent <PersistentAlignAnchor>();
        }
        comp.SetAnchor(Anchor, camera, enableScale);
        base.gameObject.SetActive(true);
	}

	public void SetCD(float num, bool bo){
		CDObj.fillAmount = num;
		// Fill is written before this check, so num 0.4 with bo true keeps 0.4 but hides.
		if(num <= 0f || bo){
			if (gameObject.active){
			    gameObject.SetActive(false);
            }
		}else{
            if (!gameObject.active) {
                gameObject.SetActive(true);
            }
		}
	}

	public void SetCD(float num, string text, bool bo) {
		SetCD(num, bo);
        if (null != CDText) {
            CDText.text = text;
        }
    }

	public bool AnchorType()
	{
		// Unity's object-to-bool conversion gives true only while Anchor is assigned and not
		// destroyed.
		return Anchor;
	}
}
