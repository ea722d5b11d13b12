// Stand-in for the script host's API (v2): GTA.Math and GTA.Native, only the members the script calls.
// Function.Call records every call in Host.Calls, prints it, and answers from the stand-in world.
using System;
using System.Globalization;
using System.Linq;

namespace GTA.Math
{
    public struct Vector3
    {
        public float X, Y, Z;
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public static Vector3 Zero => new Vector3(0f, 0f, 0f);
        public float DistanceTo(Vector3 other) => (float)System.Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y) + (Z - other.Z) * (Z - other.Z));
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.X * f, a.Y * f, a.Z * f);
        public static bool operator ==(Vector3 a, Vector3 b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object obj) => obj is Vector3 v && v == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", X, Y, Z);
    }
}

namespace GTA.Native
{
    /// <summary>The natives the script and NativeUI call, by name; a bare numeric hash stays a number.</summary>
    public enum Hash : ulong
    {
        /// <summary>
        /// These members are numbered from 1 in declaration order, not by the natives' real 64-bit
        /// hashes as in the host's Hash enum.
        /// </summary>
        ADD_TEXT_COMMAND_COMPONENT_SCALEFORM_TEXT = 1, ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME, ATTACH_ENTITY_TO_ENTITY,
        BEGIN_TEXT_COMMAND_DISPLAY_HELP, CREATE_SYNCHRONIZED_SCENE, DRAW_SPRITE, DRAW_TEXT, END_TEXT_COMMAND_DISPLAY_HELP,
        GET_HASH_KEY, GET_NTH_CLOSEST_VEHICLE_NODE_ID, GET_PED_DRAWABLE_VARIATION, GET_PED_TEXTURE_VARIATION,
        GET_SYNCHRONIZED_SCENE_PHASE, GET_VEHICLE_NODE_IS_SWITCHED_OFF, GET_VEHICLE_NODE_PROPERTIES, HAS_ANIM_DICT_LOADED,
        HAS_STREAMED_TEXTURE_DICT_LOADED, IS_SYNCHRONIZED_SCENE_RUNNING,
        PLAY_SYNCHRONIZED_ENTITY_ANIM, REQUEST_ANIM_DICT, REQUEST_IPL, REQUEST_STREAMED_TEXTURE_DICT, SET_PED_COMPONENT_VARIATION,
        SET_TEXT_CENTRE, SET_TEXT_COLOUR, SET_TEXT_ENTRY, SET_TEXT_FONT, SET_TEXT_SCALE, SET_TEXT_WRAP, TASK_SYNCHRONIZED_SCENE,
        TRIGGER_MUSIC_EVENT,
    }

    public enum PedHash { Michael = 1, Franklin, Trevor, Cop01SMY, Security01SMM, Marine01SMY, Blackops01SMY }

    public enum VehicleHash { Insurgent = 1, Hydra, Valkyrie, Dinghy, Granger }

    public class InputArgument
    {
        internal object Value;
        public InputArgument(object value) { Value = value; }
        public static implicit operator InputArgument(bool value) => new InputArgument(value);
        public static implicit operator InputArgument(int value) => new InputArgument(value);
        public static implicit operator InputArgument(float value) => new InputArgument(value);
        public static implicit operator InputArgument(double value) => new InputArgument(value);
        public static implicit operator InputArgument(string value) => new InputArgument(value);
        public static implicit operator InputArgument(Entity value) => new InputArgument(value);
        public override string ToString() => Value is string s ? "\"" + s + "\"" : Value is bool b ? (b ? "true" : "false")
            : Value is IFormattable f ? f.ToString("0.####", CultureInfo.InvariantCulture) : Value?.ToString() ?? "null";
    }

    public class OutputArgument : InputArgument
    {
        public OutputArgument() : base(null) { }
        public T GetResult<T>() => (T)Convert.ChangeType(Value ?? default(T), typeof(T), CultureInfo.InvariantCulture);
        public override string ToString() => "&out";
    }

    public static class Function
    {
        public static void Call(Hash hash, params InputArgument[] arguments) => Run(hash, arguments);

        public static T Call<T>(Hash hash, params InputArgument[] arguments)
        {
            object result = Run(hash, arguments);
            return result == null ? default(T) : (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
        }

        static object Run(Hash hash, InputArgument[] a)
        {
            string line = hash + (a.Length > 0 ? " " + string.Join(", ", a.Select(x => x.ToString())) : "");
            Host.Calls.Add(line);
            Host.Log(line);
            switch (hash)
            {
                case Hash.REQUEST_ANIM_DICT:
                case Hash.REQUEST_STREAMED_TEXTURE_DICT:
                    return Host.Dictionaries.Add((string)a[0].Value);
                case Hash.HAS_ANIM_DICT_LOADED:
                case Hash.HAS_STREAMED_TEXTURE_DICT_LOADED:
                    return Host.Dictionaries.Contains((string)a[0].Value);
                case Hash.GET_PED_DRAWABLE_VARIATION:
                    return ((Ped)a[0].Value).Drawables[Convert.ToInt32(a[1].Value)];
                case Hash.GET_PED_TEXTURE_VARIATION:
                    return ((Ped)a[0].Value).Textures[Convert.ToInt32(a[1].Value)];
                case Hash.SET_PED_COMPONENT_VARIATION:
                    Ped ped = (Ped)a[0].Value;
                    int slot = Convert.ToInt32(a[1].Value);
                    ped.Drawables[slot] = Convert.ToInt32(a[2].Value);
                    ped.Textures[slot] = Convert.ToInt32(a[3].Value);
                    return null;
                case Hash.GET_HASH_KEY:
                    return Host.Joaat((string)a[0].Value);
                case Hash.CREATE_SYNCHRONIZED_SCENE:
                    return ++Host.Scenes;
                case Hash.TASK_SYNCHRONIZED_SCENE:
                    ped = (Ped)a[0].Value;
                    ped.Scene = Convert.ToInt32(a[1].Value);
                    ped.Clip = (string)a[3].Value;
                    return null;
                case Hash.IS_SYNCHRONIZED_SCENE_RUNNING:
                    // Any id not yet played counts as running here, even one that
                    // CREATE_SYNCHRONIZED_SCENE never returned.
                    return !Host.ScenesPlayed.Contains(Convert.ToInt32(a[0].Value));
                case Hash.GET_SYNCHRONIZED_SCENE_PHASE:
                    // The phase here is only 0 before the clip has played or 1 after it, with no
                    // progress in between as in the game.
                    return Host.ScenesPlayed.Contains(Convert.ToInt32(a[0].Value)) ? 1f : 0f;
                case Hash.GET_VEHICLE_NODE_PROPERTIES:
                    int node = Host.NearestRoad(a);
                    if (node == 0) return false;
                    // Density is always 0 here. The flags come from the nearest laid road node,
                    // however far it is from the given point.
                    a[3].Value = 0;
                    a[4].Value = Host.Roads[node - 1].Flags;
                    return true;
                case Hash.GET_NTH_CLOSEST_VEHICLE_NODE_ID:
                    // The index argument is ignored, so this always gives the single nearest laid
                    // node, numbered from 1, or 0 if none is laid.
                    return Host.NearestRoad(a);
                case Hash.GET_VEHICLE_NODE_IS_SWITCHED_OFF:
                    int id = Convert.ToInt32(a[0].Value);
                    return id > 0 && id <= Host.Roads.Count && Host.Roads[id - 1].Off;
            }
            // Any native not handled above does nothing here and yields null, so Call<T> returns
            // default(T), such as false or 0.
            return null;
        }
    }
}
