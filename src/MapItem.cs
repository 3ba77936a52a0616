/*
 * One chunk of the map. Init places its road copy at a z taken from its index and fills it with
 * pooled cars from config. Update drops cars it no longer owns and moves the rest during play, and
 * Clear returns the road and its remaining cars to ResManager's pool. Each car is listed both here
 * and in the global Car.cars, and owner marks which chunk may still move or recycle it.
 */
using System.Collections.Generic;
using UnityEngine;

//地图块：路面和其上的车辆，位置由 index 决定
public class MapItem
{
    public int index;
    private GameObject road;
    private List<Car> cars = new List<Car>();

    public void Init(int index, GameConfigData.MapData data)
    {
        this.index = index;
        // Chunks stack along z from levelMapStartIndex: with mapHeight 20, index 5 and start 3
        // give a z of 40.
        float z = (index - GameManager.Instance.gameMap.levelMapStartIndex) * DataServer.mapHeight;
        Transform groundLayer = GameManager.Instance.main.groundLayer;
        Transform unitLayer = GameManager.Instance.main.unitLayer;
        road = ResManager.Instance.GetObj("road_" + data.roadId, groundLayer, groundLayer.gameObject.layer);
        road.transform.localPosition = new Vector3(0, 0, z);
        foreach (GameConfigData.MapCar carData in data.cars)
        {
            GameObject obj = ResManager.Instance.GetObj("car_" + carData.id, unitLayer, unitLayer.gameObject.layer);
            // A pooled copy that was the player's car lost its Car script.
            Car car = obj.GetComponent<Car>();
            if (car == null)
            {
                car = obj.AddComponent<Car>();
            }
            car.id = carData.id;
            car.speed = carData.speed;
            car.owner = this;
            obj.transform.localPosition = new Vector3(carData.x, MyCar.initPlayerPos.y, z + carData.z);
            Car.cars.Add(car);
            cars.Add(car);
        }
    }

    public void Update()
    {
        // Cars smashed or taken back by Car.RemoveAllCar belong to this chunk no more.
        cars.RemoveAll((car) => car.owner != this);
        // The pruning above runs before this check, so the list stays current even while the game
        // is not in the Game state.
        if (GameManager.Instance.gameState.curState != GameState.StateType.Game)
        {
            return;
        }
        for (int i = 0; i < cars.Count; i++)
        {
            cars[i].Move();
        }
    }

    public void Clear()
    {
        ResManager.Instance.ReturnObj(road.name, road, false);
        foreach (Car car in cars)
        {
            // Recycle clears owner and removes the car from Car.cars, so only cars this chunk
            // still owns go back to the pool.
            if (car.owner == this)
            {
                car.Recycle();
            }
        }
        cars.Clear();
    }
}
