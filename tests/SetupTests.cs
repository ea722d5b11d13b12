/*
 * Tests that play the setup missions, stages 1 to 5. Each one loads its stage from the save, walks
 * the player through the named points with Go, Enter, Leave and Press, and runs frames. It then
 * checks that the next stage was written to the ini. One extra test puts the script straight into
 * the console hack to check how the progress bar behaves when Context is held and released.
 */
using System.Linq;
using GTA;
using Xunit;
using Script = HumaneLabsHeist.HumaneLabsHeist;

public class SetupTests
{
    [Fact]
    public void Setup1KeyCodesPlaysToItsEnd()
    {
        var heist = new Heist(1);
        heist.Go("locationBlip", 150);
        // 150 frames at the blip pass before the mission title text is drawn.
        Assert.Contains("ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME \"Setup keyCodes\"", Host.Calls);
        heist.Go("KeyCodeSite");
        // Twenty enemies are spawned at the key code site, and each one has a blip.
        Assert.Equal(20, World.GetAllPeds().Count(p => p.RelationshipGroup == Script.enemiesTeam && p.CurrentBlip.Exists()));
        Host.Kill();
        Host.Tick(2);
        Assert.Contains("HeistStage=2", heist.Saved);
        Assert.Equal("NotStarted2", heist.State);
    }

    [Fact]
    public void Setup2InsurgentsPlaysToItsEnd()
    {
        var heist = new Heist(2);
        heist.Go("locationBlip");
        heist.Go("InsurgentYard");
        heist.Enter();
        // A freeway node under the yard makes the chase driver's speed 35, the same value
        // GetRoadSpeed gives for a freeway.
        Host.Road(heist.Point("InsurgentYard"), (int)Script.PathnodeFlags.Freeway, false);
        Host.Tick(2);
        Assert.Equal(35f, ((Vehicle)heist.Field("ChaseIns1")).Driver.DrivingSpeed);
        // Heading 90 faces west, so the chasers start east of the Insurgent, behind it.
        Assert.Equal(90f, ((Vehicle)heist.Field("Insurgent1")).Heading);
        // The first chaser starts 12 units east of the yard point.
        Assert.True(((Vehicle)heist.Field("ChaseIns1")).Position.DistanceTo(heist.Point("InsurgentYard") + new GTA.Math.Vector3(12f, 0f, 0f)) < 0.01f);
        heist.Go("InsurgentDrop");
        heist.Leave();
        Host.Tick(101);
        Assert.Contains("HeistStage=3", heist.Saved);
        Assert.Equal("NotStarted3", heist.State);
    }

    [Fact]
    public void Setup3EMPPlaysToItsEnd()
    {
        var heist = new Heist(3);
        heist.Go("locationBlip");
        heist.Go("CarrierDeck", 2);
        Assert.Contains("REQUEST_IPL \"hei_carrier\"", Host.Calls);
        // Boarding the carrier loads its IPL and spawns seventeen enemies.
        Assert.Equal(17, World.GetAllPeds().Count(p => p.RelationshipGroup == Script.enemiesTeam));
        Host.Kill();
        heist.Go("CarrierBreaker");
        heist.Press();
        heist.Go("CarrierConsole");
        Host.Hold(GTA.Control.Context);
        // At the 0.005 per frame seen in the console test below, 202 held frames take the bar past
        // full, 202 times 0.005 being 1.01.
        Host.Tick(202);
        Host.Release(GTA.Control.Context);
        Assert.Contains("DRAW_SPRITE \"timerbars\", \"all_white_bg\", 0.92, 0.9, 0.04, 0.03, 0, 255, 255, 255, 255, 0", Host.Calls);
        Assert.True((bool)heist.Field("barperchalf"));
        // The player goes 20 units north of the deck to board the aircraft, which then reaches the
        // airfield.
        heist.Go(heist.Point("CarrierDeck") + new GTA.Math.Vector3(0f, 20f, 0f));
        heist.Enter();
        heist.Go("Airfield");
        Assert.Contains("HeistStage=4", heist.Saved);
    }

    [Fact]
    public void ReleasingContextAtTheConsoleStopsTheBarWhereItIs()
    {
        var heist = new Heist(3);
        var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        // The missionState nested enum is private, so it is found and parsed by reflection to jump
        // straight to ConsoleHack.
        typeof(Script).GetField("missionProgress", flags).SetValue(heist.Script, System.Enum.Parse(typeof(Script).GetNestedType("missionState", flags), "ConsoleHack"));
        Host.Hold(GTA.Control.Context);
        Host.Tick(40);
        Host.Release(GTA.Control.Context);
        float held = (float)heist.Field("barperc");
        Host.Tick(40);
        Assert.Equal(held, (float)heist.Field("barperc"));
        Host.Hold(GTA.Control.Context);
        Host.Tick(1);
        Assert.True((float)heist.Field("barperc") > held);
        // Forty held frames fill the bar to 0.2, releasing Context freezes it there, and one more
        // held frame moves it again.
        Assert.Equal(0.2f, held, 3);
    }

    [Fact]
    public void Setup4ValkyriePlaysToItsEnd()
    {
        var heist = new Heist(4);
        heist.Go("locationBlip");
        // 100 units north of the base no guard fires, but at the base itself the guards shoot.
        heist.Go(heist.Point("MilitaryBase") + new GTA.Math.Vector3(0f, 100f, 0f), 2);
        Assert.DoesNotContain(heist.Printed, line => line.Contains("shoot at"));
        heist.Go("MilitaryBase");
        Assert.Contains(heist.Printed, line => line.Contains("shoot at"));
        heist.Enter();
        heist.Go("Helipad");
        Assert.Contains("HeistStage=5", heist.Saved);
    }

    [Fact]
    public void Setup5DeliverEMPPlaysToItsEnd()
    {
        var heist = new Heist(5);
        heist.Go("locationBlip", 2);
        heist.Enter();
        heist.Go("EMPDrop");
        heist.Leave();
        // Five frames after leaving at the drop, the cutscene ped wears the player's drawables in
        // all twelve slots, and after 100 more the save reaches stage 6.
        Host.Tick(5);
        Ped cutscenePed = (Ped)heist.Field("CutscenePed1");
        for (int slot = 0; slot < 12; slot++)
            Assert.Equal(GTA.Native.Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, Heist.Player, slot),
                GTA.Native.Function.Call<int>(GTA.Native.Hash.GET_PED_DRAWABLE_VARIATION, cutscenePed, slot));
        Host.Tick(100);
        Assert.Contains("HeistStage=6", heist.Saved);
    }
}
