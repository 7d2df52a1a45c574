/*
 * In-game log collector. While enabled, it records every Unity log message except exact matches in
 * IgnoredLogs. Update caps the list to the newest LogsCacheSize entries. DrawLoggerMessage renders
 * one entry as a box with a label coloured by log type, plus details and stack trace when
 * ShowStackTrace is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace _Common.Helpers
{
    public sealed class DebugConsole : MonoBehaviour
    {
        public bool ShowStackTrace;
        /// <summary>
        /// Maximum number of entries kept after the trim in Update.
        /// </summary>
        public int LogsCacheSize = 256;
        public bool ShowLogger = true;

        [Serializable]
        public struct LoggerMessage
        {
            /// <summary>
            /// Details is filled only through the optional constructor argument and is drawn only
            /// for exceptions.
            /// </summary>
            public string LogString, Details, StackTrace;
            public LogType Type;

            public LoggerMessage(string LogString, string StackTrace, LogType Type, string Details = null)
            {
                this.LogString = LogString;
                this.StackTrace = StackTrace;
                this.Details = Details;
                this.Type = Type;
            }
        }

        public List<LoggerMessage> Logs = new List<LoggerMessage>();

        public List<string> IgnoredLogs = new List<string>();

        public bool IsSubscribed { get; private set; }

        public void Subscribe()
        {
            // The flag prevents adding the handler twice, which would record every message twice.
            if (IsSubscribed)
            {
                return;
            }

            Application.logMessageReceived += OnLogMessageReceived;
            IsSubscribed = true;
        }

        public void Unsubscribe()
        {
            if (!IsSubscribed)
            {
                return;
            }

            Application.logMessageReceived -= OnLogMessageReceived;
            IsSubscribed = false;
        }

        /// <summary>
        /// Subscription follows the component's enabled state.
        /// </summary>
        private void OnEnable()
        {
            Subscribe();
        }

        private void OnDisable()
        {
            Unsubscribe();
        }

        private Vector2 scrollPosition = Vector2.zero;

        private void Update()
        {
            // The list is trimmed once per frame, so it can briefly exceed the cap between frames.
            // For example, with 300 entries and a cap of 256, GetRange(44, 256) keeps the newest
            // 256.
            if (Logs.Count >= LogsCacheSize)
                Logs = Logs.GetRange(Logs.Count - LogsCacheSize, LogsCacheSize);
        }

        private void DrawLoggerMessage(LoggerMessage msg)
        {
            GUILayout.BeginVertical("box");
            ColorizeByType(msg.Type, () => { GUILayout.Label(string.Format("{0} : {1}", msg.Type, msg.LogString)); });

            if (ShowStackTrace)
            {
                if (msg.Type == LogType.Exception && msg.Details != null)
                {
                    GUILayout.Label(string.Format("{0}", msg.Details));
                }

                GUILayout.Label(string.Format(
                    "{0}",
                    msg.StackTrace));

            }

            GUILayout.EndVertical();
        }

        private Color GetColorForType(LogType type)
        {
            switch (type)
            {
                case LogType.Assert:
                    return Color.gray;
                case LogType.Error:
                    return Color.red;
                case LogType.Exception:
                    return Color.green;
                case LogType.Log:
                    return Color.white;
                case LogType.Warning:
                    return Color.yellow;
            }
            return Color.white;
        }

        private void ColorizeByType(LogType type, Action ToDraw = null)
        {
            // The previous GUI colour is restored after drawing so the tint does not spill onto
            // later controls.
            var col = GUI.color;
            GUI.color = GetColorForType(type);
            if (ToDraw != null) { ToDraw(); }
            GUI.color = col;
        }

        private void OnLogMessageReceived(string logString, string stackTrace, LogType type)
        {
            // Only exact, case-sensitive matches of the whole message are filtered out.
            if (IgnoredLogs.Any(s => s.Equals(logString)))
            {
                return;
            }

            Logs.Add(new LoggerMessage(logString, stackTrace, type));
        }
    }
}
