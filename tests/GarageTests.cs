/*
 * Tests the car-selection screen opened from the menu: browsing left and right, switching to an
 * owned car, buying the next unowned car with coins, and unlocking a car by video. Open starts a
 * fresh game, saves the owned-car list as a comma-terminated id string, sets the coin total, then
 * opens the screen and runs one frame so it is built.
 */
using UnityEngine;
using Xunit;

public class GarageTests
{
    static void Open(string owned, int money)
    {
        Game.Start();
        Game.Click("yesBtn");
        LocalDataSave.SaveData(LocalDataSave.BuyCarIds, owned);
        DataServer.Money = money;
        Game.Click("changeBtn");
        Engine.Frame();
    }

    [Fact]
    public void BrowseAndSwitchToAnOwnedCar()
    {
        Open("4,1,", 0);
        Assert.Equal("使用中", Game.Text("btnInfo"));
        Assert.Equal("性能评分：75", Game.Text("scoreLabel"));
        // On the first car the left button sits at x 100000, out of view; after one step right it
        // comes back.
        Assert.Equal(100000f, Game.Find("leftBtn").transform.localPosition.x);
        Game.Click("rightBtn");
        Assert.Equal("使用", Game.Text("btnInfo"));
        Assert.Equal("性能评分：60", Game.Text("scoreLabel"));
        Assert.NotEqual(100000f, Game.Find("leftBtn").transform.localPosition.x);
        Game.Click("changeBtn");
        Assert.Null(Game.Find("UI_ChangeCar"));
        Assert.Equal(1, DataServer.MyCarData.id);
        Assert.Equal(1, LocalDataSave.GetIntData(LocalDataSave.PlayerCarId));
        MyCar car = Drive.Enter();
        Engine.Run(0.5f);
        Assert.Equal("car_1", car.name);
        Assert.Null(car.GetComponent<Car>());
        Assert.True(car.speed > 0);
    }

    [Fact]
    public void BuyWithCoinsOnlyTheFirstUnownedCarAndOnlyWhenAffordable()
    {
        Open("4,1,", 0);
        Game.Click("rightBtn");
        Game.Click("rightBtn");
        Assert.Equal("购买", Game.Text("btnInfo"));
        // The third car costs 3000, so with no coins the confirm dialog never opens and a notice
        // about lacking coins shows instead.
        Assert.Equal("3000", Game.Text("expendMoney"));
        Game.Click("changeBtn");
        Assert.Null(Game.Find("UI_BuyCar_Confirm"));
        Assert.Contains("clewItem: 金币不足！", Game.Console("show\n"));

        Game.Click("rightBtn");
        Game.Click("mvBtn");
        // The fourth car can't be unlocked while the third is still unowned.
        Assert.Contains("clewItem: 需解锁前一辆车", Game.Console("show\n"));
        Game.Click("leftBtn");

        DataServer.Money = 5000;
        Engine.Run(1.5f);
        Game.Click("changeBtn");
        // Choosing no leaves the coins untouched; choosing yes takes 3000 of the 5000 and appends
        // id 2 to the owned list.
        Game.Click("noBtn");
        Assert.Equal(5000, DataServer.Money);
        Game.Click("changeBtn");
        Game.Click("yesBtn");
        Assert.Equal(2000, DataServer.Money);
        Assert.Null(Game.Find("UI_BuyCar_Confirm"));
        Assert.Equal("4,1,2,", LocalDataSave.GetStringData(LocalDataSave.BuyCarIds));
        Assert.Equal("使用", Game.Text("btnInfo"));
        Assert.Contains("clewItem: 购买车辆成功！", Game.Console("show\n"));
    }

    [Fact]
    public void UnlockAVideoCar()
    {
        Open("", 0);
        Game.Click("rightBtn");
        Game.Click("mvBtn");
        Engine.Frame();
        // Starting from an empty list, the video unlock saves ids 4 and 1 in that order.
        Assert.Equal("4,1,", LocalDataSave.GetStringData(LocalDataSave.BuyCarIds));
        Assert.Equal("使用", Game.Text("btnInfo"));
    }
}
