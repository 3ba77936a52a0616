/*
 * Protobuf-net contracts for the config file. ConfDataList holds one list per table, and each
 * MapData describes a map chunk as a road prefab id plus the cars placed on it. The ProtoMember
 * numbers are the field tags in the serialized bytes, so changing one breaks reading an existing
 * file.
 */
using System.Collections.Generic;
using ProtoBuf;

//配置表数据结构，由 StreamingAssets/ConfDataList.bytes 反序列化得到
namespace GameConfigData
{
    [ProtoContract]
    public class ConfDataList
    {
        /// <summary>
        /// The lists start empty, so a table that is missing from the file deserializes as an empty
        /// list rather than null.
        /// </summary>
        [ProtoMember(1)] public List<ConstData> ConstDataList = new List<ConstData>();
        [ProtoMember(2)] public List<CarData> CarDataList = new List<CarData>();
        [ProtoMember(3)] public List<CarStore> CarStoreList = new List<CarStore>();
        [ProtoMember(4)] public List<Strengthen> StrengthenList = new List<Strengthen>();
        [ProtoMember(5)] public List<MapData> MapDataList = new List<MapData>();
    }

    [ProtoContract]
    public class ConstData
    {
        [ProtoMember(1)] public float value;
    }

    [ProtoContract]
    public class CarData
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public int score;//性能评分
    }

    [ProtoContract]
    public class CarStore
    {
        [ProtoMember(1)] public int carId;
        [ProtoMember(2)] public int expendType;//1 金币购买，其余看视频解锁
        [ProtoMember(3)] public int expendValue;
    }

    [ProtoContract]
    public class Strengthen
    {
        [ProtoMember(1)] public int moneyAdd;
        [ProtoMember(2)] public int angerAdd;
        [ProtoMember(3)] public int offlineAdd;
        [ProtoMember(4)] public int moneyExpends;
        [ProtoMember(5)] public int angerExpends;
        [ProtoMember(6)] public int offlineExpends;
    }

    //一个地图块：路面预制体和其上的车辆
    [ProtoContract]
    public class MapData
    {
        /// <summary>
        /// MapItem.Init loads the road prefab named "road_" followed by this id.
        /// </summary>
        [ProtoMember(1)] public int roadId;
        [ProtoMember(2)] public List<MapCar> cars = new List<MapCar>();
    }

    //地图块上的一辆车：车辆 id、块内位置和横穿马路的速度
    [ProtoContract]
    public class MapCar
    {
        [ProtoMember(1)] public int id;
        /// <summary>
        /// x is the car's lateral position; z is an offset from the start of the chunk, and
        /// MapItem.Init adds the chunk's own z to it.
        /// </summary>
        [ProtoMember(2)] public float x;
        [ProtoMember(3)] public float z;
        [ProtoMember(4)] public float speed;
    }
}
