/*
 * Five-field shake settings with a damping flag in place of the fixed flag and shake type; Parse
 * and ToString share one semicolon-separated field order.
 */
using System;

[Serializable]
public class CameraShakeInfo
{
    public float AmplitudeX;
    public float AmplitudeY;
    public float Duration;
    public int Times;
    public bool Damp;

    public CameraShakeInfo()
    {
    }

    public void Parse(string str)
    {
        // Newlines and carriage returns are trimmed from both ends first, so a line read from a
        // text file parses. A missing trailing field leaves that member unchanged.
        string[] value = str.Trim('\n', '\r').Split(';');

        if (value == null)
            return;

        if (value.Length > 0)
            AmplitudeX = float.Parse(value[0], System.Globalization.CultureInfo.InvariantCulture);

        if (value.Length > 1)
            AmplitudeY = float.Parse(value[1], System.Globalization.CultureInfo.InvariantCulture);

        if (value.Length > 2)
            Duration = float.Parse(value[2], System.Globalization.CultureInfo.InvariantCulture);

        if (value.Length > 3)
            Times = int.Parse(value[3]);

        if (value.Length > 4)
            Damp = bool.Parse(value[4]);
    }

    public override string ToString()
    {
        return string.Format("{0};{1};{2};{3};{4}",
            AmplitudeX.ToString(), 
            AmplitudeY.ToString(), 
            Duration.ToString(),
            Times.ToString(),
            Damp.ToString());
    }

}
