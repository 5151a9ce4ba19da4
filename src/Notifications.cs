/*
 * Schedules four weekly repeating Android notifications, on Friday, Saturday, Sunday and Wednesday
 * at 17:00, with ids 0 to 3. Set first runs Init, which clears all existing notifications, so
 * calling Set again replaces the four instead of adding more. Each date comes from NearestDay and
 * is pushed one week ahead when it is less than four hours away.
 */
using UnityEngine;
using System;

public static class Notifications
{
    static readonly int targetHour = 17;
    static readonly string defaultTitle = LanguageData.GetText("Load up Your Gun");
    static readonly string defaultMessage = LanguageData.GetText("And Start Hunting Zombies!");

    public static void Init()
    {
        NotificationsAndroid.Init();
        NotificationsAndroid.ClearAll(true);
    }

    public static void Set()
    {
        Init();

        CreateNotificationNextWeekday(DayOfWeek.Friday, targetHour);
        CreateNotificationNextWeekday(DayOfWeek.Saturday, targetHour, 1);
        CreateNotificationNextWeekday(DayOfWeek.Sunday, targetHour, 2);
        CreateNotificationNextWeekday(DayOfWeek.Wednesday, targetHour, 3);
    }

    static void CreateNotificationNextWeekday(DayOfWeek day, int hour, int id = 0)
    {
        DateTime nearestDay = NearestDay(day, hour);
        // The difference is negative when today is the target day and 17:00 has passed. Example:
        // on Friday at 18:00, NearestDay returns today at 17:00, giving -1 h, so the date becomes
        // next Friday at 17:00.
        if ((nearestDay - DateTime.Now).TotalHours < 4)//если уже близко, добавить неделю
            nearestDay = nearestDay.AddDays(7);
        CreateNotification(nearestDay, defaultTitle, defaultMessage, id);
    }

    static void CreateNotification(System.DateTime date, string title, string message, int id = 0)
    {
        // 604800000 ms is 7 days, so each notification repeats weekly from its first date.
        NotificationsAndroid.SetRepeatingNotification(id, date, 604800000L, LanguageData.GetText("Zombie Alert!"), title, message);
    }

    static DateTime NearestDay(DayOfWeek dayOfWeek, int hour)
    {
        DateTime now = DateTime.Now;
        // Days until the next occurrence, counting today as 0. Example: Friday (5) seen from
        // Wednesday (3) gives (5 - 3 + 7) % 7 = 2.
        int daysAhead = ((int)dayOfWeek - (int)now.DayOfWeek + 7) % 7;
        DateTime nextDay = now.AddDays(daysAhead);
        return new DateTime(nextDay.Year, nextDay.Month, nextDay.Day, hour, 0, 0, nextDay.Kind);
    }
}
