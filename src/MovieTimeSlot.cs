/*
 * Holds one showing's start time, as text in day/month/year 24-hour form, and its duration.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MovieTimeSlot
{
    public string movieDateTime;
    public float movieDuration;

    public void SetDate(string _date)
    {
        // Input must match this format exactly, or ParseExact throws.
        DateTime date = DateTime.ParseExact(_date, "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        movieDateTime = date.ToString("dd/MM/yyyy HH:mm:ss");
    }

    public string GetDate()
    {
        return movieDateTime;
    }

    public bool CheckForTimeSlot(string timeSlot)
    {
        // Plain string equality, so timeSlot must use the same format.
        if(timeSlot == movieDateTime)
        {
            return true;
        }
        return false;
    }
}
