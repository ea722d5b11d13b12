/*
 * Tests for the finale, started from a save at stage 6. IntoTheLab plays from the pickup, through
 * the helicopter ride and the keycard reader, into the lab, and each test goes on from there. One
 * test plays to the end and checks that the save drops back to stage 0. The other aborts and
 * checks that the crew and all blips go, while the six enemies stay and are released.
 */
using System.Linq;
using GTA;
using Xunit;
using Script = HumaneLabsHeist.HumaneLabsHeist;

public class FinaleTests
{
    /// <summary>Plays the finale into the lab, where its guards stand.</summary>
    static Heist IntoTheLab()
    {
        var heist = new Heist(6);
        heist.Go("locationBlip", 2);
        // Two frames at the blip are enough for three crew peds to be seated in Valkyrie2.
        Assert.Equal(3, World.GetAllPeds().Count(p => p != Heist.Player && p.IsInVehicle((Vehicle)heist.Field("Valkyrie2"))));
        heist.Enter();
        heist.Go("LabsLandingPad");
        heist.Leave();
        // Three frames after landing and leaving the helicopter let the state reach Raid2.
        Host.Tick(3);
        Assert.Equal("Raid2", heist.State);
        Assert.Contains(heist.Field("Michael") + " played ped_a_enter", heist.Printed);
        heist.Go("SecondReader");
        heist.Press();
        heist.Go("Lab");
        return heist;
    }

    [Fact]
    public void FinalePlaysToItsEndAndTheHeistCanBePlayedAgain()
    {
        var heist = IntoTheLab();
        Host.Kill();
        Host.Tick(2);
        heist.Go("LabsExit");
        heist.Go("Shore");
        heist.Go("Water");
        Host.Go(heist.Point("DinghySpot"));
        heist.Enter();
        // 205 frames give both closing animations time to play before the checks.
        Host.Tick(205);
        Assert.True((bool)heist.Field("PlayedFinalAnim") && (bool)heist.Field("PlayedExitAnim"));
        Assert.Contains("HeistStage=0", heist.Saved);
        Assert.Equal("NotStarted", heist.State);
    }

    [Fact]
    public void AbortInTheFinaleRemovesTheCrewAndTheEnemies()
    {
        var heist = IntoTheLab();
        var enemies = World.GetAllPeds().Where(p => p.RelationshipGroup == Script.enemiesTeam).ToList();
        var blips = World.GetAllPeds().Where(p => p != Heist.Player).Select(p => p.CurrentBlip).ToList();
        Assert.Equal(6, enemies.Count);
        // Nine of the non-player peds carry a live blip before the abort, and none does after it.
        Assert.Equal(9, blips.Count(b => b.Exists()));
        Host.Abort();
        Assert.DoesNotContain(blips, b => b.Exists());
        // After the abort only the player and the enemies remain, in that order, so the crew has
        // been removed while the enemies are left in the world.
        Assert.Equal(enemies.Prepend(Heist.Player), World.GetAllPeds());
        Assert.All(enemies, p => Assert.Contains("release " + p, heist.Printed));
    }
}
