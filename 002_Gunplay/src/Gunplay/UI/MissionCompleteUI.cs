/*
 * Plays the mission-complete animation with the stage's condition text and calls OnPerformanceEnd
 * when the Animator's current state length has passed in unscaled time or when the UI is clicked.
 * InitUI starts the timer, and ending switches the Animator off and stops the timer.
 */
using UnityEngine;
using EvtaRio.Library;
using Gunplay.Data;
using Gunplay.Feature;

namespace Gunplay.UI
{
	public class MissionCompleteUI : BaseUI 
	{	
	    public const string PREFAB_NAME = "GamePlay/" + "MissionCompleteUI";

	    [SerializeField] private RisingText ConditionText;
	    [SerializeField] private Animator UIAnimator;
	  
	    public System.Action OnPerformanceEnd;

	    private float animLength;
	    private float deltaTime;
	    private bool isPerforming = false;

		// Use this for initialization
		void Start () 
		{
			// Uses the length of the state playing on layer 0 when Start runs.
			animLength = UIAnimator.GetCurrentAnimatorStateInfo (0).length ;
			AudioController.Instance.PlaySound(SoundType.mission_sucess_01.ToString());
		}

		public void InitUI (StageData pStaticStageData)
		{
		    deltaTime = 0;
		    isPerforming = true;
		    UIAnimator.enabled = true;
		    ConditionText.text = StageService.GetConditionText (pStaticStageData);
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
		    if (isPerforming)
		    {
		        // Unscaled time keeps the timer running while the game is paused.
		        deltaTime += Time.unscaledDeltaTime;
		        if (deltaTime>=animLength)
		        {
		            CallPerformanceCallback();
		        }
		    }
		}

		public void OnUIClick ()
		{
			// A click ends the performance early, and OnPerformanceEnd is still called once.
			CallPerformanceCallback ();
		}
	}
}
