/*
 * Wraps UnityEngine.Debug in a class of the same name that prefixes each message with the elapsed
 * unscaled time and drops output when muted or outside a debug build. Every public logging method
 * checks IsLogDisabled first, then routes the message through WrapMessage before forwarding it to
 * Unity. Between StartCollectingLog and StopCollectingLog, each wrapped message is also stored
 * with a stack trace in LogCollection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Debug {
	public enum LogType : int { INFO, WARNING, ERROR, ASSERT }

	/// <summary>
	/// Frames skipped in the trace: frame 0 is GetStackTraceMessage and frame 1 is WrapMessage, so
	/// output starts at the public log method.
	/// </summary>
	private const int START_LINE = 2;

	public static bool isMute = false;
	private static bool isCollectingLog = false;
	public static List<string> LogCollection { get; private set; }
	/// <summary>
	/// One builder is shared by all calls and reset at the start of each trace.
	/// </summary>
	private static System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder ();

	public static bool IsLogDisabled {
		get { return isMute || !UnityEngine.Debug.isDebugBuild; }
	}

	private static string PrefixText {
		get {
			// Only the hour, minute, second and millisecond parts are printed, so past 24 hours
			// the day count is dropped.
			TimeSpan time = TimeSpan.FromSeconds((float)Time.unscaledTime);
			// For example, 3725.5 seconds gives "=01:02:05.500= ".
			string formatted = String.Format ("={0:D2}:{1:D2}:{2:D2}.{3:D3}= ", time.Hours, time.Minutes, time.Seconds, time.Milliseconds);
			return formatted;
		}
	}

	private static string WrapMessage(object message, LogType type) {

		string messageWithPrefix = PrefixText + message;

		if(isCollectingLog) {
			// Each entry is the prefixed message followed by one line per remaining stack frame.
			string log = string.Format( "{0}\n{1}", messageWithPrefix, GetStackTraceMessage () );
			LogCollection.Add ( log );
		}

		return messageWithPrefix;
	}

	private static string GetStackTraceMessage() {
		stringBuilder.Length = 0;

		System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace (true);
		for (int i = START_LINE; i < stackTrace.FrameCount; i++) {
			System.Diagnostics.StackFrame frame = stackTrace.GetFrame (i);
			System.Reflection.MethodBase methodBase = frame.GetMethod ();
			stringBuilder.AppendLine (string.Format ("  {0}:{1} (at {2}:{3})",
				methodBase.ReflectedType.Name, methodBase.Name, frame.GetFileName (), frame.GetFileLineNumber ()));
		}

		return stringBuilder.ToString ();
	}

	public static void StartCollectingLog() {
		isCollectingLog = true;
		// Starting again replaces the list, which discards earlier entries.
		LogCollection = new List<string> ();
	}

	public static void StopCollectingLog() {
		isCollectingLog = false;
		LogCollection.Clear ();
	}

	public static void Log(object message) {
		if (IsLogDisabled)
			return;
		
		UnityEngine.Debug.Log(WrapMessage(message, LogType.INFO));
	}

	public static void Log(object message, UnityEngine.Object context) {
		if (IsLogDisabled)
			return;
		
		UnityEngine.Debug.Log(WrapMessage(message, LogType.INFO), context);
	}

	public static void LogWarning(object message) {
		if (IsLogDisabled)
			return;
		
		UnityEngine.Debug.LogWarning(WrapMessage(message, LogType.WARNING));
	}

	public static void LogWarning(object message, UnityEngine.Object context) {
		if (IsLogDisabled)
			return;
		
		UnityEngine.Debug.LogWarning(WrapMessage(message, LogType.WARNING), context);
	}

	public static void LogError(object message) {
		if (IsLogDisabled)
			return;
		
		UnityEngine.Debug.LogError(WrapMessage(message, LogType.ERROR));
	}

	public static void LogError(object message, UnityEngine.Object context) {
		if (IsLogDisabled)
			return;

		UnityEngine.Debug.LogError(WrapMessage(message, LogType.ERROR), context);
	}

	public static void LogFormat(string format, params object[] args) {
		if (IsLogDisabled)
			return;
		
		// The prefix is prepended to the format string itself, so args still fill the original
		// placeholders.
		UnityEngine.Debug.LogFormat(WrapMessage(format, LogType.INFO), args);
	}

	public static void LogFormat(UnityEngine.Object context, string format, params object[] args) {
		if (IsLogDisabled)
			return;
		
		UnityEngine.Debug.LogFormat(context, WrapMessage(format, LogType.INFO), args);
	}

	public static void Assert(bool condition) {
		if (IsLogDisabled)
			return;
	}

	public static void Assert(bool condition, UnityEngine.Object context) {
		if (IsLogDisabled)
			return;
	}

	public static void Assert(bool condition, object message) {
		if (IsLogDisabled)
			return;
	}

	public static void Assert(bool condition, object message, UnityEngine.Object context) {
		if (IsLogDisabled)
			return;
	}
}
