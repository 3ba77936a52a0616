/*
 * Tests rules of shared systems: the ResManager pool, timed effects, traffic cars after a restart,
 * wrapping across the road, reopening an open view, and the saved uid. Each test starts a fresh
 * game, and the restart test sets isWudi and raises playerMaxSpeed before driving.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void PoolGivesBackReturnedCopiesAndSkipsDestroyedOnes()
    {
        GameMain main = Game.Start();
        GameObject first = ResManager.Instance.GetObj("EFX_shouyi", main.unitLayer, 7);
        Assert.Equal("EFX_shouyi", first.name);
        ResManager.Instance.ReturnObj("EFX_shouyi", first, false);
        // A returned copy is kept inactive and handed out again with the new parent and layer.
        Assert.False(first.activeSelf);
        Assert.Same(first, ResManager.Instance.GetObj("EFX_shouyi", main.groundLayer, 7));
        Assert.True(first.activeSelf && first.transform.parent == main.groundLayer && first.layer == 7);
        ResManager.Instance.ReturnObj("EFX_shouyi", first, false);
        Object.Destroy(first);
        // Once a pooled copy is destroyed it is no longer handed out, so GetObj makes a new one.
        Assert.NotSame(first, ResManager.Instance.GetObj("EFX_shouyi", main.unitLayer, 0));
    }

    [Fact]
    public void EffectsRemoveThemselvesAfterTheirTime()
    {
        GameMain main = Game.Start();
        EffectPlay effect = EffectPlay.PlayEffect("EFX_shouyi", 0.5f, main.unitLayer, new Vector3(1, 2, 0), Vector3.one * 2);
        Assert.Equal(new Vector3(1, 2, 0), effect.transform.localPosition);
        Assert.Equal(Vector3.one * 2, effect.transform.localScale);
        // After 0.6 seconds the effect's 0.5-second time has passed and it is inactive.
        Engine.Run(0.6f);
        Assert.False(effect.gameObject.activeSelf);
    }

    [Fact]
    public void RestartLeavesEachTrafficCarInOneChunk()
    {
        GameMain main = Game.Start();
        main.isWudi = true;
        GameConst.playerMaxSpeed = 2;
        // A run that ends within its first chunks, then one that ends far along.
        foreach (float seconds in new[] { 0.5f, 10f })
        {
            Drive.Enter();
            Engine.Run(seconds);
            Game.Manager.ChangeGameState(GameState.StateType.GameOver);
            Game.Click("reStartBtn");
            Engine.Run(0.5f);
            // No car may be listed twice, each must be active with an owner, and the total must
            // equal the cars of the first five map chunks.
            Assert.Equal(Car.cars.Count, Car.cars.Distinct().Count());
            Assert.All(Car.cars, (car) => Assert.True(car.gameObject.activeSelf && car.owner != null));
            int cars = Enumerable.Range(0, 5).Sum((i) => DataServer.configData.MapDataList[i].cars.Count);
            Assert.Equal(cars, Car.cars.Count);
        }
    }

    [Fact]
    public void TrafficWrapsAcrossTheRoad()
    {
        Game.Start();
        Car car = Car.cars[0];
        car.speed = 50;
        car.transform.localPosition = new Vector3(DataServer.mapMaxX - 0.5f, 0, 0);
        car.Move();
        // The car starts half a unit inside the right edge at speed 50. One Move carries it past
        // mapMaxX, and it reappears half a unit inside the left edge, checked to three decimal
        // places.
        Assert.Equal(-DataServer.mapMaxX + 0.5f, car.transform.localPosition.x, 3);
    }

    [Fact]
    public void AnOpenViewIsReturnedAsItIs()
    {
        Game.Start();
        UI_Base menu = UIManager.ShowUI("UI/UI_LoginUI");
        // Showing a view that is already open returns the same instance, and after Close a new one
        // is made.
        Assert.Same(menu, UIManager.ShowUI("UI/UI_LoginUI"));
        menu.Close();
        Assert.NotSame(menu, UIManager.ShowUI("UI/UI_LoginUI"));
    }

    [Fact]
    public void TheUidIsKeptAndAnUnreachableServerLeavesTheRowsBlank()
    {
        string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cargame-" + System.Guid.NewGuid().ToString("N"));
        Game.Start(dir);
        string uid = HttpClient.uid;
        // Starting again from the same folder keeps the uid, so it lives in the saved data.
        GameMain main = Game.Start(dir);
        Assert.Equal(uid, HttpClient.uid);
        // With an address that can't be reached the request fails and the rows stay blank.
        main.httpClient.url = "http://127.0.0.1:1/";
        Game.Click("rankBtn");
        Engine.Frame();
        Assert.Equal("", Game.Find("row1").transform.Find("nameLable").GetComponent<UILabel>().text);
    }
}
