/*
 * Static stopwatch that gathers timestamped lines into one buffer and logs them together. Call
 * StartDebug first, because DebugMessage measures from the time it stored.
 */
using System;
using System.Text;
using UnityEngine;

public class TimeDebuger : MonoBehaviour
{
	private static DateTime _time;
	private static StringBuilder _debugStringBuilder = new StringBuilder();

	public static void StartDebug (string debugName)
	{
		_time = DateTime.Now;
		// A new builder drops lines from any earlier session that EndDebug never logged.
		_debugStringBuilder = new StringBuilder ();
		_debugStringBuilder.AppendLine ("DEBUGGER: Started " + debugName);
	}

	public static void DebugMessage (string message)
	{
		// Each line records seconds since StartDebug, not since the previous message.
		_debugStringBuilder.AppendLine (string.Format("{0}: {1}",message, (DateTime.Now - _time).TotalSeconds));
	}

	public static void EndDebug ()
	{
		// Logging does not clear the buffer, so a second EndDebug repeats the same text.
		Debug.Log (_debugStringBuilder.ToString());
	}
    
}
