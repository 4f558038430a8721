/*
 * Records a click from either a pointer click on this UI object or a key polled every frame
 * through InputAdaptor once a key code is set, and calls ClickedCallback each time one happens.
 */
using EvtaRio.Library;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickListener : MonoBehaviour, IPointerClickHandler
{
	public Action ClickedCallback;

	private KeyCode ButtonCode;
	private bool IsImageClicked;
	private bool IsButtonClicked;

	public bool IsClicked
	{ 
		get {
			// Reading the property clears both flags, so one click is reported once and a second
			// read returns false until the next click.
			bool result = IsImageClicked || IsButtonClicked;
			ResetFlags ();

			return result;
		}
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		IsImageClicked = true;
        NotifyCallbackIfNeeded(IsImageClicked);
	}

	public void SetButtonCode (KeyCode pButtonCode)
	{
		ButtonCode = pButtonCode;
	}

	// Update is called once per frame
	void Update () 
	{	
		if (ButtonCode != KeyCode.None) {
			IsButtonClicked = InputAdaptor.Instance.GetKeyDown (ButtonCode, 0);
			NotifyCallbackIfNeeded (IsButtonClicked);
		}
	}

	private void NotifyCallbackIfNeeded (bool pValue)
	{
		if (pValue && ClickedCallback != null) {
			ClickedCallback();
		}
	}

	public void ResetFlags ()
	{
		IsImageClicked = false;
		IsButtonClicked = false;
	}
}
