/*
 * Thin generic wrappers that pass any value on to Unity's Debug.Log and Debug.LogError.
 */
using UnityEngine;

public class MyLog
{
	public static void Log<T>(T str)
	{
		Debug.Log(str);
	}
	public static void LogError<T>(T str)
	{
		Debug.LogError(str);
	}
}
