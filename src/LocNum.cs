/*
 * On Start, logs the group and decimal separators of every specific .NET culture, sorted by
 * display name ignoring case, each with one million formatted using the culture's "n" format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LocNum : MonoBehaviour
{
    void Start ()
    {
        Test ();
    }

    public static void Test ()
    {
        Crystal.LogWrap log = new Crystal.LogWrap (Crystal.LogCat.Crystal);

        int sample = 1000000;
        List<CultureInfo> lstCulture = new List<CultureInfo> (CultureInfo.GetCultures (CultureTypes.SpecificCultures));

        lstCulture.Sort (delegate (CultureInfo p1, CultureInfo p2)
        {
            return string.Compare (p1.DisplayName, p2.DisplayName, true);
        });

        foreach (CultureInfo dotnetCulture in lstCulture)
        {
            NumberFormatInfo ni = dotnetCulture.NumberFormat;

            // "n" formatting adds the culture's NumberDecimalDigits, so the sample can show both
            // separators.
            log.AppendLineFormat ("Group separator is {0} decimal separator is {1} for {2}, e.g. {3}", ni.NumberGroupSeparator, ni.NumberDecimalSeparator, dotnetCulture.DisplayName, sample.ToString ("n", dotnetCulture));
	    }

        log.Output ();
    }
}
