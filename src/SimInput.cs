/*
 * Lets code inject axis and button values that take precedence over Unity's Input manager, through
 * static dictionaries shared by every caller for the app's lifetime.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimInput
{
    private static Dictionary<string, float> axes = new Dictionary<string, float>();
    private static Dictionary<string, bool> buttons = new Dictionary<string, bool>();

    public static float GetAxis(string name)
    {
        if (axes.ContainsKey(name))
        {
            float value = axes[name];
            // A stored 0 falls back to real input, so SetAxis(name, 0) releases the override.
            if (value != 0)
            {
                return value;
            }
        }

        return Input.GetAxis(name);
    }

    public static void SetAxis(string name, float value)
    {
        axes[name] = value;
    }

    public static bool GetButton(string name)
    {
        if (buttons.ContainsKey(name))
        {
            // Unlike axes, a stored false still overrides the real button.
            return buttons[name];
        }

        return Input.GetButton(name);
    }

    public static void SetButton(string name, bool down)
    {
        buttons[name] = down;
    }
}
