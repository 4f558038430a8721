/*
 * Addresses a serialized list of objects by enum value, where the enum's integer value is the list
 * index, and toggles either the objects' activity or their buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class GameObjectGroup : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> GameObjectReferences;

    public void SetActive(Enum pEnum, bool pEnable)
    {
        GameObject thisGameObject = GetGameObject(pEnum);
        thisGameObject.SetActive(pEnable);

        EvtaRio.Library.ForceGameObjectActivity forceActivity = thisGameObject.GetComponent<EvtaRio.Library.ForceGameObjectActivity>();
        if (forceActivity != null)
        {
            // Keeps any ForceGameObjectActivity on the object in step; otherwise its LateUpdate
            // would restore the old state.
            forceActivity.SetActive(pEnable);
        }
    }

    public GameObject GetGameObject(Enum pEnum)
    {
        int index = Convert.ToInt32(pEnum);
        if ( index < 0 || index >= GameObjectReferences.Count)
        {
            // Example: an enum value of 3 with only three references throws here.
            throw new IndexOutOfRangeException(string.Format("{0} is out of reference list.", pEnum));
        }
        return GameObjectReferences[index];
    }

    public void SetInteractable(Enum pEnum, bool pInteractable)
    {
        GameObject thisGameObject = GetGameObject(pEnum);
        var uiButtons = thisGameObject.GetComponentsInChildren<Button>();
        for ( int index = 0; index < uiButtons.Length; index ++ )
        {
            // Switches the Button components on or off rather than their interactable flag;
            // buttons under inactive children are not found by GetComponentsInChildren and stay
            // unchanged.
            uiButtons[index].enabled = pInteractable;
        }
    }
}
