// Stand-in for the script host's API (v2): a plain world of peds, vehicles, props, blips and cameras,
// only the members the script calls. Nothing moves by itself; a task finishes at once, and a
// synchronized scene at the end of the frame in which a ped plays a clip in it.
using System.Collections.Generic;
using System.Linq;
using GTA.Math;
using GTA.Native;

namespace GTA
{
    public enum BlipSprite { Standard, Enemy }
    public enum BlipColor { White, Red, Green, Blue }
    public enum Bone { PH_L_Hand, PH_R_Hand }
    public enum WeaponHash { AssaultRifle }
    public enum VehicleSeat { None = -3, Any = -2, Driver = -1, Passenger = 0, LeftRear = 1, RightRear = 2 }

    public struct Model
    {
        readonly string name;
        public int Hash { get; }
        public Model(int hash) { Hash = hash; name = hash.ToString(); }
        public Model(string name) { Hash = Host.Joaat(name); this.name = name; }
        public Model(PedHash hash) : this(hash.ToString()) { }
        public Model(VehicleHash hash) : this(hash.ToString()) { }
        /// <summary>Every named model is in the game's archive and loads when requested.</summary>
        public bool IsInCdImage => Hash != 0;
        public bool IsValid => Hash != 0;
        public bool IsLoaded => World.LoadedModels.Contains(Hash);
        /// <summary>
        /// The timeout is ignored and the model loads at once, where the host waits for the game to
        /// stream it.
        /// </summary>
        public bool Request(int timeout)
        {
            if (IsInCdImage) World.LoadedModels.Add(Hash);
            return IsLoaded;
        }

        public void MarkAsNoLongerNeeded() => World.LoadedModels.Remove(Hash);
        public override string ToString() => name;
    }

    public abstract class Entity
    {
        Vector3 position;
        Blip blip;
        internal Entity(Model model, Vector3 position) { Handle = ++Host.Handles; Model = model; this.position = position; }
        public int Handle { get; }
        public Model Model { get; }
        public virtual Vector3 Position { get => position; set => position = value; }
        public float Heading { get; set; }
        public int Health { get; set; } = 200;
        public bool IsDead => Health <= 0;
        /// <summary>
        /// Always zero here, since nothing in this world moves on its own.
        /// </summary>
        public Vector3 Velocity => Vector3.Zero;
        /// <summary>A blip that no longer exists, or none, gives a blip whose removal does nothing.</summary>
        public Blip CurrentBlip => blip ?? new Blip(Vector3.Zero, this, false);
        public Blip AddBlip() => blip = new Blip(Position, this, true);
        /// <summary>
        /// Only logs here; the entity stays in World.Entities, and nothing frees it.
        /// </summary>
        public void MarkAsNoLongerNeeded() => Host.Log("release " + this);

        public virtual void Delete()
        {
            if (!World.Entities.Remove(this)) return;
            blip?.Remove();
            Host.Log("delete " + this);
        }

        internal void Forget(Blip removed) { if (blip == removed) blip = null; }
        public override string ToString() => GetType().Name + "#" + Handle;
    }

    public sealed class Ped : Entity
    {
        internal readonly int[] Drawables = new int[12], Textures = new int[12];
        internal int Scene;
        internal string Clip;
        float drivingSpeed, maxDrivingSpeed;
        internal Ped(Model model, Vector3 position) : base(model, position) { Task = new Tasks(this); }
        public Tasks Task { get; }
        public WeaponCollection Weapons => new WeaponCollection(this);
        public int Armor { get; set; }
        public int RelationshipGroup { get; set; }
        public bool AlwaysKeepTask { get; set; }
        public bool BlockPermanentEvents { get; set; }
        public float DrivingSpeed { get => drivingSpeed; set { drivingSpeed = value; Host.Log(this + " driving speed " + value); } }
        public float MaxDrivingSpeed { get => maxDrivingSpeed; set { maxDrivingSpeed = value; Host.Log(this + " max driving speed " + value); } }
        public Vehicle CurrentVehicle { get; internal set; }
        public override Vector3 Position { get => CurrentVehicle?.Position ?? base.Position; set => base.Position = value; }
        public bool IsInVehicle() => CurrentVehicle != null;
        public bool IsInVehicle(Vehicle vehicle) => vehicle != null && CurrentVehicle == vehicle;
        /// <summary>
        /// Returns the enum's ordinal rather than a bone index looked up from the ped's model.
        /// </summary>
        public int GetBoneIndex(Bone bone) => (int)bone;

        public void SetIntoVehicle(Vehicle vehicle, VehicleSeat seat)
        {
            LeaveVehicle();
            vehicle.Seats.TryGetValue(seat, out Ped occupant);
            occupant?.LeaveVehicle();
            vehicle.Seats[seat] = this;
            CurrentVehicle = vehicle;
            Host.Log(this + " in " + vehicle + " " + seat);
        }

        internal void LeaveVehicle()
        {
            if (CurrentVehicle == null) return;
            // There is no exit animation here; the ped is placed at once 2 m along X from the
            // vehicle.
            base.Position = CurrentVehicle.Position + new Vector3(2f, 0f, 0f);
            foreach (var seat in CurrentVehicle.Seats.Where(s => s.Value == this).ToList()) CurrentVehicle.Seats.Remove(seat.Key);
            Host.Log(this + " out of " + CurrentVehicle);
            CurrentVehicle = null;
        }

        public override void Delete() { LeaveVehicle(); base.Delete(); }
    }

    public sealed class Vehicle : Entity
    {
        internal readonly Dictionary<VehicleSeat, Ped> Seats = new Dictionary<VehicleSeat, Ped>();
        internal Vehicle(Model model, Vector3 position) : base(model, position) { }
        public Ped Driver => Seats.TryGetValue(VehicleSeat.Driver, out Ped driver) ? driver : null;
        /// <summary>
        /// Setting the speed here only stores it; the vehicle never moves.
        /// </summary>
        public float Speed { get; set; }
        /// <summary>
        /// Any counts as free while fewer than four seats are taken, whatever the model's seat
        /// count.
        /// </summary>
        public bool IsSeatFree(VehicleSeat seat) => seat == VehicleSeat.Any ? Seats.Count < 4 : !Seats.ContainsKey(seat);
        public override void Delete() { foreach (Ped ped in Seats.Values.ToList()) ped.LeaveVehicle(); base.Delete(); }
    }

    public sealed class Prop : Entity
    {
        internal Prop(Model model, Vector3 position) : base(model, position) { }
    }

    public sealed class Tasks
    {
        readonly Ped ped;
        internal Tasks(Ped ped) { this.ped = ped; }
        public void ClearAll() => Host.Log("task " + ped + " clear");
        public void ShootAt(Ped target) => Host.Log("task " + ped + " shoot at " + target);
        public void VehicleChase(Ped target) => Host.Log("task " + ped + " chase " + target);
        public void LeaveVehicle() => ped.LeaveVehicle();

        /// <summary>
        /// The ped is pulled out of any vehicle and placed at the target at once, instead of
        /// travelling there.
        /// </summary>
        public void GoTo(Vector3 position)
        {
            ped.LeaveVehicle();
            ped.Position = position;
            Host.Log("task " + ped + " go to " + position);
        }
    }

    public sealed class WeaponCollection
    {
        readonly Ped ped;
        internal WeaponCollection(Ped ped) { this.ped = ped; }
        /// <summary>
        /// Ammo count, equip and loaded flags are ignored here; the gift is only logged.
        /// </summary>
        public void Give(WeaponHash weapon, int ammoCount, bool equipNow, bool isAmmoLoaded) => Host.Log(ped + " given " + weapon);
    }

    public sealed class Blip
    {
        static int handles;
        readonly Entity owner;
        Vector3 position;
        BlipColor color;
        bool route;

        internal Blip(Vector3 position, Entity owner, bool create)
        {
            this.position = position;
            this.owner = owner;
            if (!create) return;
            Handle = ++handles;
            World.Blips.Add(this);
            Host.Log("create " + this + (owner != null ? " on " + owner : " at " + position));
        }

        public int Handle { get; }
        public Vector3 Position { get => owner?.Position ?? position; set { position = value; Host.Log(this + " at " + value); } }
        public BlipSprite Sprite { get; set; }
        public BlipColor Color { get => color; set { color = value; Host.Log(this + " " + value); } }
        public string Name { get; set; }
        public bool ShowRoute { get => route; set { route = value; Host.Log(this + " route " + value); } }
        public bool Exists() => World.Blips.Contains(this);

        public void Remove()
        {
            if (!World.Blips.Remove(this)) return;
            owner?.Forget(this);
            Host.Log("remove " + this);
        }

        public override string ToString() => "Blip#" + Handle;
    }

    public sealed class Camera
    {
        internal Camera() { Handle = ++Host.Handles; }
        public int Handle { get; }
        public void PointAt(Vector3 target) => Host.Log(this + " points at " + target);
        public void Destroy() => Host.Log("destroy " + this);
        public override string ToString() => "Camera#" + Handle;
    }

    public static class World
    {
        internal static readonly List<Entity> Entities = new List<Entity>();
        internal static readonly List<Blip> Blips = new List<Blip>();
        internal static readonly HashSet<int> LoadedModels = new HashSet<int>();
        static Camera rendering;

        internal static void Clear()
        {
            Entities.Clear();
            Blips.Clear();
            LoadedModels.Clear();
            rendering = null;
        }

        public static Camera RenderingCamera
        {
            get => rendering;
            set { rendering = value; Host.Log("render " + (value?.ToString() ?? "gameplay camera")); }
        }

        public static Ped[] GetAllPeds() => Entities.OfType<Ped>().ToArray();
        public static Vehicle[] GetAllVehicles() => Entities.OfType<Vehicle>().ToArray();
        public static Prop[] GetAllProps() => Entities.OfType<Prop>().ToArray();
        public static Blip[] GetActiveBlips() => Blips.ToArray();

        public static int AddRelationshipGroup(string groupName)
        {
            Host.Log("relationship group " + groupName);
            return Host.Joaat(groupName);
        }

        public static Ped CreatePed(Model model, Vector3 position) => Add(new Ped(model, position));
        public static Vehicle CreateVehicle(Model model, Vector3 position, float heading) => Add(new Vehicle(model, position) { Heading = heading });
        /// <summary>
        /// Rotation, dynamic and placeOnGround are ignored here; the prop sits exactly at the given
        /// position.
        /// </summary>
        public static Prop CreateProp(Model model, Vector3 position, Vector3 rotation, bool dynamic, bool placeOnGround) => Add(new Prop(model, position));
        public static Blip CreateBlip(Vector3 position) => new Blip(position, null, true);

        /// <summary>
        /// Rotation and field of view are ignored here; only the position is logged.
        /// </summary>
        public static Camera CreateCamera(Vector3 position, Vector3 rotation, float fov)
        {
            var camera = new Camera();
            Host.Log("create " + camera + " at " + position);
            return camera;
        }

        static T Add<T>(T entity) where T : Entity
        {
            Entities.Add(entity);
            Host.Log("create " + entity + " " + entity.Model + " at " + entity.Position);
            return entity;
        }
    }
}
