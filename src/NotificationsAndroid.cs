/*
 * Forwards notification scheduling and clearing to an Android Java plugin class through static JNI
 * calls. Init must run first, because every other method calls through the plugin class it
 * creates. DateTime arguments are turned into epoch milliseconds before they cross to Java; the
 * day-of-week overloads pass their numbers through unchanged.
 */
using System;
using UnityEngine;

public static class NotificationsAndroid
{
	private static AndroidJavaClass pluginClass;

	private static DateTime startTime;

	static NotificationsAndroid()
	{
		// Shifts the Unix epoch by the local UTC offset, taken once at class load. Subtracting it
		// from a local time then gives milliseconds since the epoch in UTC; for example, at UTC+3
		// the three hours cancel out.
		startTime = new DateTime(1970, 1, 1).AddHours((DateTime.Now - DateTime.UtcNow).TotalHours);
	}

	public static void Init()
	{
		pluginClass = new AndroidJavaClass("com.tb.notification.NotificationUnityPlugin");
		pluginClass.CallStatic("_init");
	}

	public static void SetDefaultStrings()
	{
		pluginClass.CallStatic("_setDefaultStrings");
	}

	public static void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat)
	{
		pluginClass.CallStatic("_scheduleRepeatingNotification", id, GetMillisFromDate(timeToFire), millisToRepeat);
	}

	public static void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat, string status, string title, string content)
	{
		pluginClass.CallStatic("_scheduleRepeatingNotification", id, GetMillisFromDate(timeToFire), millisToRepeat, status, title, content);
	}

	public static void SetNotification(int id, DateTime timeToFire)
	{
		pluginClass.CallStatic("_scheduleNotification", id, GetMillisFromDate(timeToFire));
	}

	public static void SetNotification(int id, DateTime timeToFire, string status, string title, string content)
	{
		pluginClass.CallStatic("_scheduleNotification", id, GetMillisFromDate(timeToFire), status, title, content);
	}

	public static void SetNotification(int id, int dayOfWeek, int hour, int minute)
	{
		pluginClass.CallStatic("_scheduleNotification", id, dayOfWeek, hour, minute);
	}

	public static void SetNotification(int id, int dayOfWeek, int hour, int minute, string status, string title, string content)
	{
		pluginClass.CallStatic("_scheduleNotification", id, dayOfWeek, hour, minute, status, title, content);
	}

	public static void Clear(int id)
	{
		pluginClass.CallStatic("_clear", id);
	}

	/// <summary>
	/// Shares its Java method name with ClearAll and differs only by the extra count argument, so
	/// the plugin must tell the two calls apart by argument count.
	/// </summary>
	public static void ClearFew(int count, bool clearExisting = true)
	{
		pluginClass.CallStatic("_clearAll", count, clearExisting);
	}

	public static void ClearAll(bool clearExisting = true)
	{
		pluginClass.CallStatic("_clearAll", clearExisting);
	}

	private static long GetMillisFromDate(DateTime date)
	{
		// The cast truncates any fractional millisecond.
		return (long)(date - startTime).TotalMilliseconds;
	}
}
