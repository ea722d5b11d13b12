// Stand-in for the script host's API (v2): the script base, settings, game state, UI and audio,
// only the members the script calls. What the script asks of the game is printed through Host.Log.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;
        public event EventHandler Aborted;

        /// <summary>Ends the current frame; game time moves on by ms, and by one frame at least.</summary>
        public static void Wait(int ms) => Host.EndFrame(ms);
        public static void Yield() => Host.EndFrame(0);

        internal void RaiseTick() => Tick?.Invoke(this, EventArgs.Empty);
        internal void RaiseKeyDown(Keys key) => KeyDown?.Invoke(this, new KeyEventArgs(key));
        internal void RaiseAborted() => Aborted?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>An ini file: [Section] then key=value lines.</summary>
    public class ScriptSettings
    {
        readonly string path;
        readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        ScriptSettings(string path) { this.path = path; }

        /// <summary>The file name is taken relative to the game folder; a missing file loads empty.</summary>
        public static ScriptSettings Load(string filename)
        {
            var settings = new ScriptSettings(Path.Combine(Host.GameFolder, filename.Replace('\\', '/')));
            if (!File.Exists(settings.path)) return settings;
            Dictionary<string, string> section = null;
            foreach (string raw in File.ReadAllLines(settings.path))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]")) section = settings.Section(line.Substring(1, line.Length - 2));
                else if (section != null && eq > 0 && !line.StartsWith(";")) section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            return settings;
        }

        Dictionary<string, string> Section(string name)
        {
            if (!sections.TryGetValue(name, out var section)) sections[name] = section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            return section;
        }

        public T GetValue<T>(string section, string name, T defaultvalue)
        {
            if (!sections.TryGetValue(section, out var keys) || !keys.TryGetValue(name, out var value)) return defaultvalue;
            try { return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture); }
            catch (FormatException) { return defaultvalue; }
        }

        public void SetValue<T>(string section, string name, T value) => Section(section)[name] = Convert.ToString(value, CultureInfo.InvariantCulture);

        public bool Save()
        {
            var text = new System.Text.StringBuilder();
            foreach (var section in sections)
            {
                text.AppendLine("[" + section.Key + "]");
                foreach (var key in section.Value) text.AppendLine(key.Key + "=" + key.Value);
            }
            File.WriteAllText(path, text.ToString());
            return true;
        }
    }

    public enum Control { Context, VehicleHandbrake }

    public enum Font { Pricedown }

    public sealed class Player
    {
        internal Player(Ped character) { Character = character; }
        public Ped Character { get; }
    }

    public static class Game
    {
        public static Player Player => Host.Player;
        public static int GameTime => Host.GameTime;
        public static float LastFrameTime => Host.LastFrameTime;
        /// <summary>
        /// The resolution is fixed here; the host reads the game's actual screen size.
        /// </summary>
        public static Size ScreenResolution => new Size(1920, 1080);
        public static bool IsControlPressed(int index, Control control) => Host.Held.Contains(control) || Host.JustPressed.Contains(control);
        public static bool IsControlJustPressed(int index, Control control) => Host.JustPressed.Contains(control);
    }

    public class UIText { }

    public static class UI
    {
        public static void Notify(string message) => Host.Log("notify: " + message);
    }

    public static class Audio
    {
        public static void SetAudioFlag(string flag, bool toggle) => Host.Log("audio flag " + flag + " " + toggle);
        public static void PlaySoundFrontend(string soundFile, string soundSet) => Host.Log("sound " + soundFile + " " + soundSet);
    }

    public sealed class Scaleform
    {
        string movie = "";
        public Scaleform(int handle) { }
        /// <summary>
        /// Any name loads at once and true is always returned; no movie is streamed.
        /// </summary>
        public bool Load(string scaleformID) { movie = scaleformID; Host.Log("scaleform load " + movie); return true; }
        public void Render2D() => Host.Log("scaleform render " + movie);
    }
}
