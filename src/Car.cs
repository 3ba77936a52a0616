/*
 * Moves one road car sideways each frame and wraps it across the road edges. Every live car sits
 * in the static cars list that MyCar scans for hits, and Recycle and OnDestroy take it back out.
 */
using System.Collections.Generic;
using UnityEngine;

//路上的车辆，横穿马路，超出路宽后从另一边出现
public class Car : MonoBehaviour
{
    public static List<Car> cars = new List<Car>();//路上所有车辆

    public int id;
    public float speed;//横向速度 米/秒
    public MapItem owner;//所在地图块

    public void Move()
    {
        Vector3 pos = transform.localPosition;
        pos.x += speed * Time.deltaTime;
        if (pos.x > DataServer.mapMaxX)
        {
            // Wraps by the full road width: with mapMaxX 10, an x of 10.5 becomes -9.5.
            pos.x -= DataServer.mapMaxX * 2;
        }
        else if (pos.x < -DataServer.mapMaxX)
        {
            pos.x += DataServer.mapMaxX * 2;
        }
        transform.localPosition = pos;
    }

    //回收到缓存池
    public void Recycle()
    {
        cars.Remove(this);
        owner = null;
        ResManager.Instance.ReturnObj(gameObject.name, gameObject, false);
    }

    public static void RemoveAllCar()
    {
        for (int i = cars.Count - 1; i >= 0; i--)
        {
            cars[i].Recycle();
        }
    }

    void OnDestroy()
    {
        cars.Remove(this);
    }
}
