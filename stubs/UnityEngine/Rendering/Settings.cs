// Stand-in for UnityEngine's QualitySettings (the level, among Unity's six default level names),
// SystemInfo (a device id that stays the same on this machine and user) and ColorUtility (HTML
// colour strings: #RGB, #RGBA, #RRGGBB, #RRGGBBAA and the named colours).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class QualitySettings
    {
        private const int DefaultLevel = 2;
        private static readonly string[] levelNames = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static int level = DefaultLevel;

        static QualitySettings()
        {
            Engine.Resetting += () => level = DefaultLevel;
        }

        public static string[] names
        {
            get { return (string[])levelNames.Clone(); }
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        // Out-of-range levels are clamped to the defined ones.
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            // applyExpensiveChanges is ignored in this stub, while in Unity it decides whether
            // costly settings such as anti-aliasing are applied at once.
            level = Math.Max(0, Math.Min(levelNames.Length - 1, index));
        }
    }

    public static class SystemInfo
    {
        private static string deviceId;

        // A SHA-1 of this machine's and user's names, in hex.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    StringBuilder text = new StringBuilder();
                    foreach (byte b in hash)
                    {
                        text.Append(b.ToString("x2", CultureInfo.InvariantCulture));
                    }
                    deviceId = text.ToString();
                }
                return deviceId;
            }
        }
    }

    public static class ColorUtility
    {
        private static readonly Dictionary<string, string> namedColors = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "red", "FF0000" }, { "cyan", "00FFFF" }, { "blue", "0000FF" }, { "darkblue", "0000A0" },
            { "lightblue", "ADD8E6" }, { "purple", "800080" }, { "yellow", "FFFF00" }, { "lime", "00FF00" },
            { "fuchsia", "FF00FF" }, { "white", "FFFFFF" }, { "silver", "C0C0C0" }, { "grey", "808080" },
            { "black", "000000" }, { "orange", "FFA500" }, { "brown", "A52A2A" }, { "maroon", "800000" },
            { "green", "008000" }, { "olive", "808000" }, { "navy", "000080" }, { "teal", "008080" },
            { "aqua", "00FFFF" }, { "magenta", "FF00FF" }
        };

        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default(Color);
            if (string.IsNullOrEmpty(htmlString))
            {
                return false;
            }
            string hex;
            if (htmlString[0] == '#')
            {
                hex = htmlString.Substring(1);
            }
            else if (!namedColors.TryGetValue(htmlString, out hex))
            {
                return false;
            }
            if (hex.Length == 3 || hex.Length == 4)
            {
                StringBuilder doubled = new StringBuilder();
                foreach (char c in hex)
                {
                    doubled.Append(c).Append(c);
                }
                hex = doubled.ToString();
            }
            if (hex.Length == 6)
            {
                hex += "FF";
            }
            uint value;
            if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            color = new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
            return true;
        }
    }
}
