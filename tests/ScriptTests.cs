/*
 * Tests for single parts of the script, each in a fresh game folder. They cover resuming from the
 * saved stage, the planning board camera, the key J binding and abort cleanup. They also cover
 * copying an outfit between peds, the static road-speed lookup and the driver speed cap. The
 * native calls are checked through Host.Calls, and private members are reached by reflection.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GTA;
using GTA.Math;
using GTA.Native;
using Xunit;
using Script = HumaneLabsHeist.HumaneLabsHeist;

public class ScriptTests
{
    [Fact]
    public void LoadResumesAtTheSavedStagesState()
    {
        // A saved stage n resumes at states[n], so stage 1 resumes at Start1 and stage 2 at
        // NotStarted2.
        string[] states = { "NotStarted", "Start1", "NotStarted2", "NotStarted3", "NotStarted4", "NotStarted5", "NotStarted6" };
        for (int stage = 0; stage <= 6; stage++) Assert.Equal(states[stage], new Heist(stage).State);
        // A stage outside 0 to 6, and a null stage where no ini is written at all, both fall back
        // to NotStarted.
        Assert.Equal("NotStarted", new Heist(9).State);
        Assert.Equal("NotStarted", new Heist(null).State);
    }

    [Fact]
    public void PlanningStepsTheCameraOverTheBoardThenSavesStage1()
    {
        var heist = new Heist(0);
        heist.Go("location");
        heist.Press();
        Assert.NotNull(World.RenderingCamera);
        // Pressing Context at the location places seven props for the board and switches to a
        // scripted camera.
        Assert.Equal(7, World.GetAllProps().Length);
        // 700 frames let the camera finish stepping over the board and give control back.
        Host.Tick(700);
        Assert.Null(World.RenderingCamera);
        Assert.Contains("HeistStage=1", heist.Saved);
        Assert.Equal("Start1", heist.State);
        Assert.Equal(heist.Point("locationBlip"), ((Blip)heist.Field("missionBlip")).Position);
    }

    [Fact]
    public void KeyJCallsTheNativeWithTrueOnlyWithTheHandbrakeHeld()
    {
        new Heist(0);
        Host.Key(Keys.J);
        // Pressing J alone must not produce this call with true.
        Assert.DoesNotContain("14350482124138379374 true", Host.Calls);
        Host.Hold(GTA.Control.VehicleHandbrake);
        Host.Key(Keys.J);
        Assert.Contains("14350482124138379374 true", Host.Calls);
    }

    [Fact]
    public void AbortRemovesBlipsAndPropsAndGivesTheCameraBack()
    {
        var heist = new Heist(0);
        heist.Go("location");
        heist.Press();
        Host.Abort();
        Assert.Empty(World.GetActiveBlips());
        Assert.Empty(World.GetAllProps());
        Assert.Null(World.RenderingCamera);
        // The abort also stops the score music through the native call recorded here.
        Assert.Contains("TRIGGER_MUSIC_EVENT \"GTA_ONLINE_STOP_SCORE\"", Host.Calls);
    }

    [Fact]
    public void OutfitIsCopiedSlotForSlot()
    {
        var heist = new Heist(0);
        Ped other = World.CreatePed(new Model("other"), Vector3.Zero);
        // Set stores the player's outfit under MP_1, and Get applies it to the other ped, so all
        // twelve slots must match afterwards.
        heist.Script.SetPedOutfitCutscene("MP_1", Heist.Player);
        heist.Script.GetPedOutfitCutscene("MP_1", other);
        for (int slot = 0; slot < 12; slot++)
        {
            Assert.Equal(Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, Heist.Player, slot), Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, other, slot));
            Assert.Equal(Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, Heist.Player, slot), Function.Call<int>(Hash.GET_PED_TEXTURE_VARIATION, other, slot));
        }
        // At least one drawable is non-zero, so the match can't come just from both peds being all
        // zeros.
        Assert.Contains(Enumerable.Range(0, 12), slot => Function.Call<int>(Hash.GET_PED_DRAWABLE_VARIATION, other, slot) != 0);
    }

    [Fact]
    public void RoadSpeedComesFromTheNearestNodesFlags()
    {
        new Heist(0);
        // With no road nodes registered, the lookup returns 5.
        Assert.Equal(5f, Script.GetRoadSpeed(Vector3.Zero));
        Host.Road(new Vector3(0f, 0f, 0f), (int)Script.PathnodeFlags.Freeway, false);
        Host.Road(new Vector3(100f, 0f, 0f), (int)Script.PathnodeFlags.Freeway, true);
        Host.Road(new Vector3(200f, 0f, 0f), (int)Script.PathnodeFlags.Slow, true);
        Host.Road(new Vector3(300f, 0f, 0f), 0, false);
        // The nearest node to x=1 is the freeway node at 0 with false, which gives 35.
        Assert.Equal(35f, Script.GetRoadSpeed(new Vector3(1f, 0f, 0f)));
        // At x=99 the nearest node is the freeway node at 100 with true, which gives 24.5, seven
        // tenths of the 35 above.
        Assert.Equal(24.5f, Script.GetRoadSpeed(new Vector3(99f, 0f, 0f)), 3);
        Assert.Equal(9f, Script.GetRoadSpeed(new Vector3(200f, 0f, 0f)));
        // A node with no flags gives 8.
        Assert.Equal(8f, Script.GetRoadSpeed(new Vector3(300f, 0f, 0f)));
    }

    [Fact]
    public void DriverSpeedActsOnlyForTheVehiclesDriver()
    {
        new Heist(0);
        Host.Road(Vector3.Zero, (int)Script.PathnodeFlags.Two, false);
        Vehicle car = World.CreateVehicle(new Model("car"), Vector3.Zero, 0f);
        Ped driver = World.CreatePed(new Model("a"), Vector3.Zero), passenger = World.CreatePed(new Model("b"), Vector3.Zero);
        driver.SetIntoVehicle(car, VehicleSeat.Driver);
        passenger.SetIntoVehicle(car, VehicleSeat.Passenger);
        MethodInfo driverSpeed = typeof(Script).GetMethod("DriverSpeed", BindingFlags.NonPublic | BindingFlags.Static);
        // The passenger is not the driver, so its driving speed stays 0.
        driverSpeed.Invoke(null, new object[] { passenger, car });
        Assert.Equal(0f, passenger.DrivingSpeed);
        driverSpeed.Invoke(null, new object[] { driver, car });
        // On a road with flag Two, the driver is given 16.
        Assert.Equal(16f, driver.DrivingSpeed);
        // Onto a slower road at 16: the cap drops to its limit.
        car.Speed = 16f;
        car.Position = new Vector3(200f, 0f, 0f);
        Host.Road(car.Position, (int)Script.PathnodeFlags.Slow, false);
        driverSpeed.Invoke(null, new object[] { driver, car });
        // The move happens at speed 16 onto a Slow road whose limit is 9, so MaxDrivingSpeed
        // becomes 9.
        Assert.Equal(9f, driver.MaxDrivingSpeed);
    }
}
