// Stand-in only, not part of the host's API: the game's side of the script host, which the console
// game (stubs/Game) and the tests drive. It creates the scripts, runs frames, lays road nodes and
// takes the player's moves. Log prints what a script asks of the game, but not a line that the
// frame before already printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GTA.Math;
using GTA.Native;

namespace GTA
{
    internal struct RoadNode
    {
        public Vector3 Position;
        public int Flags;
        public bool Off;
    }

    public static class Host
    {
        public const int FrameMs = 50;
        public static string GameFolder = Environment.CurrentDirectory;
        public static Action<string> Output = line => { };
        /// <summary>Every native call of this run, as printed.</summary>
        public static readonly List<string> Calls = new List<string>();
        internal static readonly List<RoadNode> Roads = new List<RoadNode>();
        internal static readonly HashSet<string> Dictionaries = new HashSet<string>();
        internal static readonly HashSet<Control> Held = new HashSet<Control>(), JustPressed = new HashSet<Control>();
        static readonly HashSet<Control> pressNext = new HashSet<Control>();
        internal static int Handles, Scenes, GameTime;
        internal static readonly HashSet<int> ScenesPlayed = new HashSet<int>();
        internal static float LastFrameTime;
        internal static Player Player;
        static List<Script> scripts = new List<Script>();
        static HashSet<string> lastFrame = new HashSet<string>(), thisFrame = new HashSet<string>();

        /// <summary>Lays a new world with the player in it, then creates each class that derives from Script.</summary>
        public static IList<Script> Start(IEnumerable<Type> types)
        {
            World.Clear();
            Calls.Clear();
            Roads.Clear();
            Dictionaries.Clear();
            ScenesPlayed.Clear();
            Held.Clear();
            JustPressed.Clear();
            pressNext.Clear();
            GameTime = 60000;
            LastFrameTime = FrameMs / 1000f;
            Player = new Player(World.CreatePed(new Model("player_zero"), Vector3.Zero));
            for (int slot = 0; slot < 12; slot++)
            {
                Player.Character.Drawables[slot] = slot % 4;
                Player.Character.Textures[slot] = slot % 3;
            }
            scripts = types.Where(t => t.IsSubclassOf(typeof(Script)) && !t.IsAbstract).Select(t => (Script)Activator.CreateInstance(t)).ToList();
            return scripts;
        }

        /// <summary>Loads every .dll in the folder, as the host loads its scripts folder.</summary>
        public static IList<Script> Start(string scriptsFolder) =>
            Start(Directory.GetFiles(scriptsFolder, "*.dll").SelectMany(file => Assembly.LoadFrom(file).GetTypes()).ToList());

        public static void Tick(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                JustPressed.UnionWith(pressNext);
                pressNext.Clear();
                foreach (Script script in scripts.ToList()) Run(script, script.RaiseTick);
                EndFrame(FrameMs);
            }
        }

        /// <summary>A script that throws is aborted, as the host does.</summary>
        static void Run(Script script, Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                Output(script.GetType().Name + " aborted: " + e);
                scripts.Remove(script);
            }
        }

        internal static void EndFrame(int ms)
        {
            int elapsed = System.Math.Max(ms, FrameMs);
            GameTime += elapsed;
            LastFrameTime = elapsed / 1000f;
            JustPressed.Clear();
            foreach (Ped ped in World.GetAllPeds().Where(p => p.Clip != null))
            {
                ScenesPlayed.Add(ped.Scene);
                Log(ped + " played " + ped.Clip);
                ped.Clip = null;
            }
            lastFrame = thisFrame;
            thisFrame = new HashSet<string>();
        }

        internal static void Log(string line)
        {
            if (!lastFrame.Contains(line)) Output(line);
            thisFrame.Add(line);
        }

        public static void Press(Control control) => pressNext.Add(control);
        public static void Hold(Control control) => Held.Add(control);
        public static void Release(Control control) => Held.Remove(control);

        public static void Key(Keys key)
        {
            foreach (Script script in scripts.ToList()) Run(script, () => script.RaiseKeyDown(key));
        }

        public static void Abort()
        {
            foreach (Script script in scripts.ToList()) Run(script, script.RaiseAborted);
            scripts.Clear();
        }

        /// <summary>Puts the player, and the vehicle they sit in, at the position.</summary>
        public static void Go(Vector3 position)
        {
            Ped player = Player.Character;
            if (player.CurrentVehicle != null) player.CurrentVehicle.Position = position;
            else player.Position = position;
            Output("player at " + position);
        }

        /// <summary>Seats the player at the wheel of the nearest vehicle within 10 m.</summary>
        public static void Enter()
        {
            Ped player = Player.Character;
            Vehicle vehicle = World.GetAllVehicles().Where(v => v.Position.DistanceTo(player.Position) < 10f)
                .OrderBy(v => v.Position.DistanceTo(player.Position)).FirstOrDefault();
            if (vehicle == null) Output("no vehicle within 10 m");
            else player.SetIntoVehicle(vehicle, VehicleSeat.Driver);
        }

        public static void Leave() => Player.Character.LeaveVehicle();

        /// <summary>Every living ped of the "enemies" relationship group dies.</summary>
        public static void Kill()
        {
            foreach (Ped ped in World.GetAllPeds().Where(p => p.RelationshipGroup == Joaat("enemies") && !p.IsDead))
            {
                ped.Health = 0;
                Output(ped + " dies");
            }
        }

        public static void Road(Vector3 position, int flags, bool off)
        {
            Roads.Add(new RoadNode { Position = position, Flags = flags, Off = off });
            Output("road node " + Roads.Count + " at " + position + " flags " + flags + (off ? " switched off" : ""));
        }

        internal static int NearestRoad(InputArgument[] a)
        {
            var at = new Vector3(Convert.ToSingle(a[0].Value), Convert.ToSingle(a[1].Value), Convert.ToSingle(a[2].Value));
            int nearest = 0;
            for (int i = 0; i < Roads.Count; i++)
                if (nearest == 0 || Roads[i].Position.DistanceTo(at) < Roads[nearest - 1].Position.DistanceTo(at)) nearest = i + 1;
            return nearest;
        }

        /// <summary>The game's string hash (one-at-a-time), of the lower-cased text.</summary>
        internal static int Joaat(string text)
        {
            uint hash = 0;
            foreach (char c in text.ToLowerInvariant())
            {
                hash += c;
                hash += hash << 10;
                hash ^= hash >> 6;
            }
            hash += hash << 3;
            hash ^= hash >> 11;
            hash += hash << 15;
            return unchecked((int)hash);
        }
    }
}
