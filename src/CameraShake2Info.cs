/*
 * Holds camera shake settings that round-trip through a semicolon-separated text line: Parse reads
 * up to six fields in the order amplitude X, amplitude Y, duration, times, fixed flag and shake
 * type, and ToString writes them back in that same order.
 */
using UnityEngine;
using System;

[Serializable]
public class CameraShake2Info
{
    public float amplitudeX;
    public float amplitudeY;
    public float duration;
    public int times;
    public bool isFixed = true;
    public ShakeType shakeType = ShakeType.ShakePosition;

    public void Parse(string str)
    {
        // Missing trailing fields keep their current values, so "1.5;2" sets only the amplitudes
        // and leaves isFixed true and the position shake type. A field that does not parse throws
        // FormatException.
        string[] value = str.Trim('\n', '\r').Split(';');

        if (value == null)
            return;

        if (value.Length > 0)
            amplitudeX = float.Parse(value[0], System.Globalization.CultureInfo.InvariantCulture);

        if (value.Length > 1)
            amplitudeY = float.Parse(value[1], System.Globalization.CultureInfo.InvariantCulture);

        if (value.Length > 2)
            duration = float.Parse(value[2], System.Globalization.CultureInfo.InvariantCulture);

        if (value.Length > 3)
            times = int.Parse(value[3]);

        if (value.Length > 4)
            isFixed = bool.Parse(value[4]);

        if (value.Length > 5)
            shakeType = (ShakeType)int.Parse(value[5]);
    }

    public override string ToString()
    {
        return string.Format("{0};{1};{2};{3};{4};{5}",
            amplitudeX.ToString(),
            amplitudeY.ToString(),
            duration.ToString(),
            times.ToString(),
            isFixed.ToString(),
            ((int)shakeType).ToString());
    }
}
