// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUIStyle, GUIStyleState, GUIContent, TextEditor; engine not available here): records what each OnGUI pass draws and lets the host press a button.
using System.Collections.Generic;

namespace UnityEngine
{
    // Host API:
    //   GUI.BeginPass()   called by the engine before the OnGUI calls of a frame: clears Drawn and arms the pending press.
    //   GUI.Drawn         what the last pass drew, one line per control, e.g. "label: text", "button: text", "toggle: [x] text",
    //                     "field: text", "area: text", "box: text", "window: title", "toolbar: a|[b]|c", "slider: 0.5".
    //   GUI.Press(text)   in the next pass, the first Button, Toggle or Toolbar entry with that text is pressed
    //                     (Button returns true, Toggle flips, Toolbar returns that entry's index);
    //                     "label = value" types value into the first TextField/TextArea drawn after a Label with that text.
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static readonly List<string> Drawn = new List<string>();
        private static string _pending;
        private static string _active;
        private static string _pendingField, _pendingValue, _activeField, _activeValue, _lastLabel;

        public static Color color = Color.white;

        public static void BeginPass()
        {
            Drawn.Clear();
            _active = _pending;
            _pending = null;
            _activeField = _pendingField;
            _activeValue = _pendingValue;
            _pendingField = null;
            _lastLabel = null;
        }

        public static void Press(string text)
        {
            int eq = text.IndexOf(" = ");
            if (eq >= 0)
            {
                _pendingField = text.Substring(0, eq);
                _pendingValue = text.Substring(eq + 3);
                return;
            }
            _pending = text;
        }

        // The typed value for a field drawn right after the label named in Press, else the field's own text.
        private static string Typed(string text)
        {
            if (_activeField != null && _activeField == _lastLabel)
            {
                _activeField = null;
                return _activeValue;
            }
            return text;
        }

        private static bool Take(string text)
        {
            if (_active != null && _active == text)
            {
                _active = null;
                return true;
            }
            return false;
        }

        public static void Label(Rect position, string text) { Drawn.Add("label: " + text); _lastLabel = text; }
        public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
        public static void Box(Rect position, string text) { Drawn.Add("box: " + text); }

        public static bool Button(Rect position, string text)
        {
            Drawn.Add("button: " + text);
            return Take(text);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Button(position, text);
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            if (Take(text))
            {
                value = !value;
            }
            Drawn.Add("toggle: " + (value ? "[x] " : "[ ] ") + text);
            return value;
        }

        public static string TextField(Rect position, string text)
        {
            text = Typed(text);
            Drawn.Add("field: " + text);
            return text;
        }

        public static string TextArea(Rect position, string text)
        {
            text = Typed(text);
            Drawn.Add("area: " + text);
            return text;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Drawn.Add("slider: " + value);
            return value;
        }

        public static int Toolbar(Rect position, int selected, string[] texts)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                if (Take(texts[i]))
                {
                    selected = i;
                    break;
                }
            }
            string line = "toolbar: ";
            for (int i = 0; i < texts.Length; i++)
            {
                line += (i > 0 ? "|" : string.Empty) + (i == selected ? "[" + texts[i] + "]" : texts[i]);
            }
            Drawn.Add(line);
            return selected;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Drawn.Add("window: " + text);
            func(id);
            return clientRect;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            return Window(id, clientRect, func, text);
        }

        public static void DragWindow(Rect position)
        {
        }
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIContent
    {
        public string text;

        public GUIContent()
        {
        }

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    // Clipboard helper: Copy keeps the text in TextEditor.clipboard (no system clipboard here).
    public class TextEditor
    {
        public static string clipboard;
        public GUIContent content = new GUIContent();

        public void OnFocus()
        {
        }

        public void Copy()
        {
            clipboard = content == null ? null : content.text;
        }
    }
}
