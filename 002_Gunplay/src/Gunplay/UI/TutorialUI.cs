/*
 * Runs a phased tutorial overlay on top of another UI. SetData stores the phase entries and target
 * UI and shows phase 0; a press of any of the four controller buttons calls OnTouchScreen, which
 * advances one phase. Each phase first destroys the previous phase's clones. It then copies that
 * phase's highlight objects from the target's TutorialHighlight onto the overlay, raises the
 * joystick canvas if one was given, and spawns one localized text per matching entry. When no
 * entry has the current phase, the references are dropped and OnTutorialEndCallback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using CynoFen;
using EvtaRio.Library;
using Gunplay.Data;
using Gunplay.Game;

namespace Gunplay.UI {
	public class TutorialUIController {
		public EntityButton ButtonA;
		public EntityButton ButtonB;
		public EntityButton ButtonY;
		public EntityButton ButtonX;
	}

	public class TutorialUI : BaseUI {
		public const string PREFAB_NAME = "Common/TutorialUI";
		private const float DEFAULT_SCREEN_HEIGHT = 1080;
        private const string JOYSTICK_UI_CANVAS_ID = "JoystickUICanvas";

		[SerializeField]
		private RectTransform HighlightParent;
		[SerializeField]
		private GameObject TextGobjTemplate;

		[SerializeField]
		private ClickListener Button0Listener;
		[SerializeField]
		private ClickListener Button1Listener;
		[SerializeField]
		private ClickListener Button2Listener;
		[SerializeField]
		private ClickListener Button3Listener;

		private TutorialUIController firstPlayerController;

		public Action OnTutorialEndCallback;
		private List<TutorialData> staticDataList;
		private BaseUI targetUI;
		private Canvas joystickCanvas;
		private int curPhase = 0;

        private List<GameObject> tempTextGobjList;
		private List<GameObject> tempHighlightGobjList;
		/// <summary>
		/// Screen height over 1080, for example 1440 / 1080 = 1.333, used to scale text Y positions
		/// on the game HUD.
		/// </summary>
		private float heightRatio;

		protected override void Awake() {
			tempTextGobjList = new List<GameObject>();
			tempHighlightGobjList = new List<GameObject>();
			heightRatio = (float)Screen.height / DEFAULT_SCREEN_HEIGHT;

			// Each listener object gets an EntityButton for controller 0 on joystick buttons 0 to
			// 3, and SetClickListener adds a keyboard key for the same click.
			int controllerIndex = 0;
			firstPlayerController = new TutorialUIController();
			firstPlayerController.ButtonA = BaseButton.CreateButton<EntityButton>(Button0Listener.gameObject, KeyCode.JoystickButton0, controllerIndex);
			firstPlayerController.ButtonB = BaseButton.CreateButton<EntityButton>(Button1Listener.gameObject, KeyCode.JoystickButton1, controllerIndex);
			firstPlayerController.ButtonY = BaseButton.CreateButton<EntityButton>(Button2Listener.gameObject, KeyCode.JoystickButton2, controllerIndex);
			firstPlayerController.ButtonX = BaseButton.CreateButton<EntityButton>(Button3Listener.gameObject, KeyCode.JoystickButton3, controllerIndex);

			firstPlayerController.ButtonA.SetClickListener(Button0Listener, KeyCode.End);
			firstPlayerController.ButtonB.SetClickListener(Button1Listener, KeyCode.Delete);
			firstPlayerController.ButtonY.SetClickListener(Button2Listener, KeyCode.Insert);
			firstPlayerController.ButtonX.SetClickListener(Button3Listener, KeyCode.Home);
		}

		/// <summary>
		/// Awake has already built the buttons, so the triggers can be wired here; OnDisable clears
		/// them so a hidden overlay does not advance phases.
		/// </summary>
		private void OnEnable() {
			firstPlayerController.ButtonA.OnTrigger = OnTouchScreen;
			firstPlayerController.ButtonB.OnTrigger = OnTouchScreen;
			firstPlayerController.ButtonY.OnTrigger = OnTouchScreen;
			firstPlayerController.ButtonX.OnTrigger = OnTouchScreen;
		}

		private void OnDisable() {
			firstPlayerController.ButtonA.OnTrigger = null;
			firstPlayerController.ButtonB.OnTrigger = null;
			firstPlayerController.ButtonY.OnTrigger = null;
			firstPlayerController.ButtonX.OnTrigger = null;
		}

		/// <summary>
		/// The joystick canvas is replaced only when one is passed; ending the tutorial clears it,
		/// so a later run without one leaves the old canvas alone.
		/// </summary>
		public void SetData(List<TutorialData> pList, BaseUI pTargetUI, GameObject pJoystickCanvasGobj = null) {
			targetUI = pTargetUI;
			staticDataList = pList;
			curPhase = 0;

			if (pJoystickCanvasGobj != null) {
				joystickCanvas = pJoystickCanvasGobj.GetComponent<Canvas>();
			}

			ShowNextPhase();
		}

		private void ClearPrevPhase() {
			for (int j = 0; j < tempTextGobjList.Count; j++) {
				Destroy(tempTextGobjList[j]);
			}
			tempTextGobjList.Clear();

			for (int j = 0; j < tempHighlightGobjList.Count; j++) {
				Destroy(tempHighlightGobjList[j]);
			}
			tempHighlightGobjList.Clear();

			// Drops the joystick canvas back below the overlay; the next phase raises it again
			// only if that phase highlights the joystick.
			if (joystickCanvas != null) {
				joystickCanvas.sortingOrder = -1;
			}
		}

		private void ShowNextPhase() {
			ClearPrevPhase();
			HighlightUIGobj();
			if (joystickCanvas != null) {
				HighlightJoystick();
			}

			// Set when at least one entry belongs to the current phase. Phases must run without
			// gaps from 0: entries with phases 0, 0 and 1 show two texts, then one, and the third
			// press ends the tutorial.
			bool isTutorialEnding = false;
			for (int i = 0; i < staticDataList.Count; i++) {
				TutorialData thisStaticData = staticDataList[i];
				if (thisStaticData.Phase != curPhase) {
					continue;
				}
				isTutorialEnding = true;
				ShowText(thisStaticData);
			}

			// With no end callback set, the references are kept and the overlay just shows nothing
			// more.
			if (!isTutorialEnding && OnTutorialEndCallback != null) {
				joystickCanvas = null;
				targetUI = null;
				OnTutorialEndCallback();
			}
		}

		/// <summary>
		/// Highlight entries are indexed by phase, so a phase past the end of the array gets no
		/// highlight but can still show texts.
		/// </summary>
		private void HighlightUIGobj() {
			TutorialHighlight tutorialHighlight = targetUI.GetComponent<TutorialHighlight>();
			if (tutorialHighlight == null) {
				return;
			}
			if (curPhase >= tutorialHighlight.highlightInfoArray.Length) {
				return;
			}
			TutorialHighlightInfo highlightInfo = tutorialHighlight.highlightInfoArray[curPhase];
			GameObject tempHighlightTargetGobj;
			for (int i = 0; i < highlightInfo.highlightTargetArray.Length; i++) {
				// Parenting with worldPositionStays false and then copying world position,
				// rotation and scale lays the clone exactly over the original, and SetActive(true)
				// shows it even when the source is hidden.
				tempHighlightTargetGobj = Instantiate(highlightInfo.highlightTargetArray[i]);
				tempHighlightTargetGobj.transform.SetParent(HighlightParent, false);
				tempHighlightTargetGobj.transform.position = highlightInfo.highlightTargetArray[i].transform.position;
				tempHighlightTargetGobj.transform.rotation = highlightInfo.highlightTargetArray[i].transform.rotation;
				tempHighlightTargetGobj.transform.localScale = highlightInfo.highlightTargetArray[i].transform.localScale;
				tempHighlightTargetGobj.SetActive(true);

				ShowImageAndText(tempHighlightTargetGobj);
				ProcessTutorialParams(tempHighlightTargetGobj);
				tempHighlightGobjList.Add(tempHighlightTargetGobj);
			}
		}

		/// <summary>
		/// Forces every image and text in the clone to full opacity, so a faded or invisible source
		/// still shows on the overlay.
		/// </summary>
		private void ShowImageAndText(GameObject pHighlightGobj) {
			Image[] imageArray = pHighlightGobj.GetComponentsInChildren<Image>();
			for (int j = 0; j < imageArray.Length; j++) {
				Color tempColor = imageArray[j].color;
				tempColor.a = 1;
				imageArray[j].color = tempColor;
			}

			RisingText[] textArray = pHighlightGobj.GetComponentsInChildren<RisingText>();
			for (int j = 0; j < textArray.Length; j++) {
				Color tempColor = textArray[j].color;
				tempColor.a = 1;
				textArray[j].color = tempColor;
			}
		}

		private void ProcessTutorialParams(GameObject pGobj) {
			TutorialParams tutorialParams = pGobj.GetComponent<TutorialParams>();
			if (tutorialParams == null) {
				return;
			}

			// The added Image plus a Mask with its graphic hidden clips the clone's children to
			// its rectangle without drawing the mask itself.
			if (tutorialParams.useMask) {
				Image imageComponent = pGobj.AddComponent<Image>();
				Mask maskComponent = pGobj.AddComponent<Mask>();
				maskComponent.showMaskGraphic = false;
			}
			if (tutorialParams.fixedHeight > 0) {
				RectTransform target = pGobj.transform as RectTransform;
				target.sizeDelta = new Vector2((float)target.sizeDelta.x, tutorialParams.fixedHeight);
			}
		}

		private void HighlightJoystick() {
			TutorialHighlight tutorialHighlight = joystickCanvas.GetComponent<TutorialHighlight>();
			if (tutorialHighlight == null) {
				return;
			}
			if (curPhase >= tutorialHighlight.highlightInfoArray.Length) {
				return;
			}
			if (tutorialHighlight.highlightInfoArray[curPhase] != null) {
				StartCoroutine(HighlightJoystickCoroutine());
			}
		}

		/// <summary>
		/// Activates the joystick canvas and waits two frame ends, then moves it to the main UI
		/// camera at sorting order 10, above the overlay. The joystick and the canvas raycaster are
		/// disabled so the highlighted joystick is visible but cannot be used.
		/// </summary>
		private IEnumerator HighlightJoystickCoroutine() {
			GameObjectHolder.Instance.InputManager.SetJoystickUICanvasActiveState(true);
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			
			joystickCanvas.worldCamera = UIManager.GetMainCanvasCamera();
			joystickCanvas.renderMode = RenderMode.ScreenSpaceCamera;
			joystickCanvas.sortingOrder = 10;

			UltimateJoystick joystick = joystickCanvas.GetComponentInChildren<UltimateJoystick>(true);
			joystick.enabled = false;
			GraphicRaycaster graphicRaycaster = joystickCanvas.GetComponent<GraphicRaycaster>();
			graphicRaycaster.enabled = false;
			yield break;
		}

		private void ShowText(TutorialData pStaticTutorialData) {
			GameObject tempTextGobj = Instantiate(TextGobjTemplate);
			tempTextGobj.name = pStaticTutorialData.ID + "Text";
			tempTextGobj.transform.SetParent(HighlightParent, false);
			RectTransform rectTransform = tempTextGobj.transform as RectTransform;


			// Only the game HUD scales Y by heightRatio: PosY 200 on a 1440-high screen becomes
			// about 266.7. Other UIs use the stored position as is.
			if (targetUI is GameHUD) {
				rectTransform.anchoredPosition = new Vector2(pStaticTutorialData.PosX, pStaticTutorialData.PosY * heightRatio);
			} else {
				rectTransform.anchoredPosition = new Vector2(pStaticTutorialData.PosX, pStaticTutorialData.PosY);
			}
			
			rectTransform.sizeDelta = new Vector2(pStaticTutorialData.Width, pStaticTutorialData.Height);
			RisingText textComponent = tempTextGobj.GetComponent<RisingText>();
			textComponent.text = LocalizationManager.Instance.GetLocalizedString(pStaticTutorialData.StringID);
			tempTextGobjList.Add(tempTextGobj);
		}

		public void OnTouchScreen() {
			curPhase++;
			ShowNextPhase();
		}
	}
}
