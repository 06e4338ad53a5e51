/*
 * Quits the application once the KillTime date, in yyyyMMdd format, has been reached.
 */
using System;
using System.Globalization;
using UnityEngine;

public class DateChecker : MonoBehaviour
{
    public string KillTime = "30000101";

    public void CheckDate()
    {
        var dateTime = DateTime.ParseExact(KillTime,
            "yyyyMMdd",
            CultureInfo.InvariantCulture,
            DateTimeStyles.None);

        // The parsed midnight has an unspecified kind, so ToUniversalTime treats it as local time.
        if (dateTime.ToUniversalTime() <= DateTime.UtcNow)
        {
            Application.Quit();
        }
    }
}
