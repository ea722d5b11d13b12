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
        Assert.Contains("ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME \"Setup keyCodes\"", Host.Calls);
        heist.Go("KeyCodeSite");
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
        Host.Road(heist.Point("InsurgentYard"), (int)Script.PathnodeFlags.Freeway, false);
        Host.Tick(2);
        Assert.Equal(35f, ((Vehicle)heist.Field("ChaseIns1")).Driver.DrivingSpeed);
        heist.Go("InsurgentDrop");
        heist.Leave();
        Host.Tick(101);
        Assert.Contains("HeistStage=3", heist.Saved);
        Assert.Equal("NotStarted3", heist.State);
    }
}
