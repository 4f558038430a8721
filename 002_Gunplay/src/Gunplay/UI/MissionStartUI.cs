/*
 * Shows the mission goal text and waits for a confirm press through a button built for player
 * index 0 with JoystickButton0 or Space. The button's trigger is set while the object is enabled
 * and cleared when it is disabled. Pressing it starts the close animation, and only then does
 * Update time that animation in unscaled time and call OnPerformanceEnd at its end, so the intro
 * stays on screen until confirm.
 */
using UnityEngine;
using System;
using Gunplay.Feature;
using Gunplay.Data;
using Gunplay.Game;
using EvtaRio.Library;
namespace Gunplay.UI
{
    public class MissionStartUIController
    {
        public EntityButton ConfirmButton;
    }

	public class MissionStartUI : BaseUI 
	{	
	    public const string PREFAB_NAME = "GamePlay/" + "MissionStartUI";
		private bool closeType =false;
	    [SerializeField] private RisingText ConditionText;
	    [SerializeField] private Animator UIAnimator;

	    [SerializeField] private ClickListener ConfirmListener;
	  
	    public System.Action OnPerformanceEnd;

	    private float animLength;
	    private float deltaTime;
	    private bool isPerforming = false;

        private MissionStartUIController firstPlayerController;

        #region Event callback setting

		/// <summary>
		/// The button is built in Awake so it exists before the first OnEnable sets its trigger.
		/// </summary>
		protected override void Awake()
		{
			base.Awake ();

			int index = 0;
			firstPlayerController = new MissionStartUIController();
			firstPlayerController.ConfirmButton = BaseButton.CreateButton<EntityButton>(ConfirmListener.gameObject, KeyCode.JoystickButton0, index);
			firstPlayerController.ConfirmButton.SetClickListener(ConfirmListener, KeyCode.Space);
		}

        void OnEnable ()
        {
            firstPlayerController.ConfirmButton.OnTrigger = OnUIClick;
        }

        void OnDisable ()
        {
            firstPlayerController.ConfirmButton.OnTrigger = null;
        }

        #endregion
		// Use this for initialization
		void Start () 
		{
			animLength = UIAnimator.GetCurrentAnimatorStateInfo (0).length ;
		
			AudioController.Instance.PlaySound(SoundType.mission_goal_01.ToString());
		}

		public void InitUI (string missionText)
		{
		    deltaTime = 0;
		    isPerforming = true;
		    UIAnimator.enabled = true;
		    ConditionText.text = missionText;
		}

		private void CallPerformanceCallback ()
		{
		    isPerforming = false;
		    UIAnimator.enabled = false;
		    if (OnPerformanceEnd != null) {
		        OnPerformanceEnd ();
		    }
		}

		// Update is called once per frame
		void Update () 
		{
			// Until PlayCloseAnimaton sets closeType, the timer does not run and the UI stays
			// open.
			if (closeType == false) {
				return;
			}
		    if (isPerforming)
		    {
		        deltaTime += Time.unscaledDeltaTime;
		        if (deltaTime>=animLength)
		        {
		            CallPerformanceCallback();
		        }
		    }
		}

		public  void PlayCloseAnimaton()
		{
			AudioController.Instance.PlayDefaultClick ();
			UIAnimator.Play ("MissionStart_outUI");
			// Updating with zero time makes the Animator enter the out state now, so the next line
			// reads that state's length rather than the intro's.
			UIAnimator.Update (0f);
			animLength = UIAnimator.GetCurrentAnimatorStateInfo(0).length;
			closeType = true;
		}

		private void OnUIClick ()
		{
			PlayCloseAnimaton ();
		}
	}
}
