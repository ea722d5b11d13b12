using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GTA;
using GTA.Math;
using Xunit;
using Script = HumaneLabsHeist.HumaneLabsHeist;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the script as the stand-in host does, in a new game folder, and plays it.</summary>
public class Heist
{
    public readonly Script Script;
    public readonly List<string> Printed = new List<string>();
    readonly string ini;

    public Heist(int? stage)
    {
        Host.GameFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        ini = Path.Combine(Host.GameFolder, "scripts", "HumaneLabsRaid.ini");
        Directory.CreateDirectory(Path.GetDirectoryName(ini));
        if (stage != null) File.WriteAllText(ini, "[Setup]\nHeistStage=" + stage + "\n");
        Host.Output = Printed.Add;
        // A new load of the script starts its statics afresh, as the host's new domain does.
        typeof(Script).GetField("Speed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
        Script = (Script)Host.Start(new[] { typeof(Script) })[0];
        Host.Tick();
    }

    public static Ped Player => Game.Player.Character;
    public string State => Field("missionProgress").ToString();
    public object Field(string name) => typeof(Script).GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Script);
    public Vector3 Point(string name) => (Vector3)Field(name);
    public string Saved => File.ReadAllText(ini);

    /// <summary>Puts the player at the named point (or a position) and runs frames.</summary>
    public void Go(string point, int frames = 1) => Go(Point(point), frames);
    public void Go(Vector3 position, int frames = 1)
    {
        Host.Go(position);
        Host.Tick(frames);
    }

    public void Press()
    {
        Host.Press(GTA.Control.Context);
        Host.Tick();
    }

    public void Enter()
    {
        Host.Enter();
        Host.Tick();
    }

    public void Leave()
    {
        Host.Leave();
        Host.Tick();
    }
}
