// Replacement for the SCORM package that BasicScorm uses: the LMS is kept in memory (own code).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Scorm
{
    public enum Version { Scorm_12, Scorm_2004 }

    public interface IScormService
    {
        Version Version { get; }
        bool Initialize(Version version);
        bool Finish();
        bool Commit();
        bool SetValue(string element, string value);
        string GetStringValue(string element);
        bool SetSessionTime(int milliseconds);
    }

    // Stands in for the LMS: the learner's record (LMS) outlives a session; a session's CMI data model lives in
    // memory and reaches the record on Commit and Finish.
    public class ScormService : IScormService
    {
        /// <summary>The LMS's stored record of the learner, as the last commit left it.</summary>
        public static Dictionary<string, string> LMS { get; } = new Dictionary<string, string>();
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(LMS);

        public Version Version { get; private set; } = Version.Scorm_12;
        private bool IsInitialized, IsFinished;

        private bool Active => IsInitialized && !IsFinished;

        public bool Initialize(Version version)
        {
            if (IsInitialized) return false;
            Version = version;
            IsInitialized = true;
            return true;
        }

        public bool Finish()
        {
            if (!Active) return false;
            Store();
            IsFinished = true;
            return true;
        }

        public bool Commit()
        {
            if (!Active) return false;
            Store();
            return true;
        }

        private void Store()
        {
            LMS.Clear();
            foreach (var kv in values) LMS[kv.Key] = kv.Value;
        }

        public bool SetValue(string element, string value)
        {
            if (!Active || string.IsNullOrEmpty(element) || value == null) return false;
            values[element] = value;
            return true;
        }

        // As the SCORM API's GetValue: an empty string when the element has no value or on error
        public string GetStringValue(string element)
        {
            if (!Active || element == null) return "";
            return values.TryGetValue(element, out string v) ? v : "";
        }

        public bool SetSessionTime(int milliseconds)
        {
            if (!Active || milliseconds < 0) return false;
            long cs = milliseconds / 10; // both versions carry centisecond precision
            long h = cs / 360000, m = cs / 6000 % 60, s = cs / 100 % 60, c = cs % 100;
            if (Version == Version.Scorm_12)
            {
                if (h > 9999) { h = 9999; m = 59; s = 59; c = 99; }
                return SetValue("cmi.core.session_time", string.Format(CultureInfo.InvariantCulture, "{0:0000}:{1:00}:{2:00}.{3:00}", h, m, s, c));
            }
            return SetValue("cmi.session_time", string.Format(CultureInfo.InvariantCulture, "PT{0}H{1}M{2}.{3:00}S", h, m, s, c));
        }
    }
}
