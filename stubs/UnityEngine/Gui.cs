// Stand-in for the Unity engine, which can't be had here: the GUI, input, screen, time and log
// members that the game's scripts and the start call. The GUI draws nothing; it keeps each frame's
// draws in order so the start can print what the screen shows. The start feeds the input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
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

    public class GUIStyle
    {
        public int fontSize;
        public RectOffset padding = new RectOffset();

        /// <summary>One font size a line of the content.</summary>
        public float CalcHeight(GUIContent content, float width)
        {
            return (content.text ?? "").Split('\n').Length * fontSize;
        }
    }

    public static class GUI
    {
        /// <summary>One label, button or texture drawn this frame.</summary>
        public class Draw
        {
            public string kind;
            public Rect rect;
            public string text;
            public float alpha;
        }

        public static Color color = new Color(1, 1, 1, 1);
        public static int depth;
        public static readonly List<Draw> draws = new List<Draw>();

        static void Add(string kind, Rect rect, string text)
        {
            draws.Add(new Draw { kind = kind, rect = rect, text = text, alpha = color.a });
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Add("label", position, text);
        }

        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
            Add("label", position, content.text);
        }

        /// <summary>True in the frame of a click inside the button.</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Add("button", position, text);
            Vector2 point = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            return Input.GetMouseButtonDown(0) && position.Contains(point);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Add("texture", position, image.name);
        }
    }

    public enum KeyCode
    {
        None,
        E,
        Z,
        Escape,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        // Fed by the start before each frame.
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool mouseButton;
        public static bool mouseButtonDown;
        /// <summary>In screen pixels, origin bottom left.</summary>
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class Screen
    {
        public static int width, height;
    }

    public static class Time
    {
        /// <summary>A fixed step: one frame is 1/50 second.</summary>
        public static float deltaTime = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
