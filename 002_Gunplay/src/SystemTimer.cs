using UnityEngine;

/**
	# SystemTimer

	## Set Trigger Example
	int iSecond = 1;
	SystemTimer.SetTrigger(iSecond);

	void Update()
	{
		if(SystemTimer.IsTriggerProgress() == true)
		{
			// Do anything
		}
	}

	## Set Tick(masec) Example
	int iMasec = 1;
	SystemTimer.SetTick(iMasec * 0.001f);

	void ProcessTick()
	{
		if(SystemTimer.IsTickProgress() == true)
		{
			// Do anything
		}
	}

	## Set Mark(SetMark + GetDetailMarkTime)
	int iSecond = 1;
	SystemTimer.SetMark();

	while(SystemTimer.GetDetailMarkTime() < iSecond)
	{
		// Do anything
	}
*/
///<summary>The class example is below</summary>
///<remarks>
///SystemTimer(bool bPlay)
///以當前系統時間為起始時間
///若不帶參數，實例化後是未開始計時的狀態
///帶參數TRUE，是開始計時的狀態(實例化後開始計時)
///
///bool IsPause()
///暫停時返回TRUE
///
///void SetTrigger(float newTriggerTime)
///適用場合：為事件設置觸發時間
///實例：在方法UPDATE中判斷事件是否需要被觸發
///
///float TriggerCountdown()
///若IsTriggerProgress()返回FALSE，獲取觸發倒計時
///
///bool IsTriggerProgress()
///觸發表示方法，用於表明是否出發了某事件
///
///void SetTick(float newTick)
///設置滴答間隔時間
///
///float GetTick()
///獲取滴答間隔時間
///
///bool IsTickProgress()
///當滴答間隔時間達到新設置的時間返回TRUE
///
///float TickCountdown()
///距離下一個滴答時間的差值
///
///void SetMark() / float GetMark()
///一同獲取并設置一個時間該時間被用作標記其他時間
///獲取標記時間
///
///private bool FloatEqual(float val1, float val2)
///判斷兩個浮點類型的數值是否相等
///
///float GetDetailMarkTime()
///返回當前時間相對于標記時間的相對差值
///如果與標記時間相等返回0
///如果比標記時間小返回0
///</remarks>
public class SystemTimer {
	/// <summary>
	/// Constructor.
	/// </summary>
	public SystemTimer() {
		Reset();
	}

	/// <summary>
	/// Constructor.
	/// </summary>
	public SystemTimer(bool bPlay) {
		Reset();

		if (bPlay == true) {
			Play();
		}
	}

	/// <summary>
	/// Destructor.
	/// </summary>
	~SystemTimer() {}

	/// <summary>
	/// Reset.
	/// </summary>
	public void Reset() {
		playing = false;
		skipTime = 0.0f;
		pauseTime = RealTime();
		triggerTime = 0.0f;
		tick = 0.0f;
		lastTickTime = 0.0f;
		mark = 0.0f;
		speed = 1.0f;
	}

	/// <summary>
	/// Real time.
	/// </summary>
	public float RealTime() {
		return Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Get time.
	/// </summary>
	public float GetTime() {
		if (playing == false) {
			return (pauseTime - skipTime) * speed;
		}
		return (Time.realtimeSinceStartup - skipTime) * speed;
	}

	/// <summary>
	/// Get delta time.
	/// </summary>
	public float GetDeltaTime() {
		return Time.deltaTime;
	}

	/// <summary>
	/// Pause.
	/// </summary>
	public void Pause() {
		if (playing == false) {
			return;
		}

		pauseTime = RealTime();
		playing = false;
	}

	/// <summary>
	/// Play.
	/// </summary>
	public void Play() {
		skipTime = skipTime + (RealTime() - pauseTime);
		playing = true;
	}

	/// <summary>
	/// Is pause.
	/// </summary>
	public bool IsPause() {
		return !playing;
	}

	/// <summary>
	/// Is playing.
	/// </summary>
	public bool IsPlaying() {
		return playing;
	}

	/// <summary>
	/// Set trigger.
	/// </summary>
	public void SetTrigger(float newTriggerTime) {
		triggerTime = GetTime() + newTriggerTime;
	}

	/// <summary>
	/// Trigger countdown.
	/// </summary>
	public float TriggerCountdown() {
		float Current = GetTime();
		if (Current >= triggerTime) {
			return 0.0f;
		}
		return (triggerTime - Current);
	}

	/// <summary>
	/// Is trigger progress.
	/// </summary>
	public bool IsTriggerProgress() {
		if (GetTime() < triggerTime) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Set tick.
	/// </summary>
	public void SetTick(float newTick) {
		tick = newTick;
		lastTickTime = GetTime() + tick;
	}

	/// <summary>
	/// Get tick.
	/// </summary>
	public float GetTick() {
		return tick;
	}

	/// <summary>
	/// Is tick progress.
	/// </summary>
	public bool IsTickProgress() {
		float Current = GetTime();
		if (Current < lastTickTime) {
			return false;
		}

		lastTickTime = Current + tick;
		return true;
	}

	/// <summary>
	/// Tick countdown.
	/// </summary>
	public float TickCountdown() {
		float Current = GetTime();
		if (Current >= lastTickTime) {
			return 0.0f;
		}
		return (lastTickTime - Current);
	}

	/// <summary>
	/// Set mark.
	/// </summary>
	public void SetMark() {
		mark = GetTime();
	}

	/// <summary>
	/// Get mark.
	/// </summary>
	public float GetMark() {
		return mark;
	}

	private static float FLOAT_EPSILON = 0.0000001f;
	private bool FloatEqual(float val1, float val2) {
		if (val2 > val1) {
			return ((val2 - val1) <= FLOAT_EPSILON ? true : false);
		} else {
			return ((val1 - val2) <= FLOAT_EPSILON ? true : false);
		}
	}

	/// <summary>
	/// Get detail mark time.
	/// </summary>
	public float GetDetailMarkTime() {
		float curTime = GetTime();
		if (FloatEqual(curTime, mark) == true || curTime < mark) {
			return 0.0f;
		}
		return (curTime - mark);
	}

	/// <summary>
	/// Set speed.
	/// </summary>
	public void SetSpeed(float newSpeed) {
		speed = newSpeed;
	}

	/// <summary>
	/// Get speed.
	/// </summary>
	public float GetSpeed() {
		return speed;
	}

	private bool playing;				/// playing or pausing.
	private float skipTime;				/// skip time ( real time - skip time )
	private float pauseTime;			/// real time.
	private float triggerTime;			/// Trigger.
	private float tick;					/// Tick.
	private float lastTickTime;			/// last Tick process real time.
	private float mark;					/// Mark.
	private float speed;
}
