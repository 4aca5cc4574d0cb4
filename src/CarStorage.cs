/*
 * Loads params/cars into two static indexes: one by name and one by car type, with each type's
 * list kept in file order. GetRandom picks uniformly from one type's list.
 */
using System.Collections.Generic;
using UnityEngine;

class CarModel
{
    public string Name;
    public string Prefab;
    public CarType Type;

    public void Load(utils.JSONNode data)
    {
        Name = data.GetKey("name", "");
        Prefab = data.GetKey("prefab", "");
        Type = data.GetEnum("type", CarType.Default);
    }
}

static class CarStorage
{
    public static Dictionary<string, CarModel> Data = new Dictionary<string, CarModel>();
    public static Dictionary<CarType, List<CarModel>> Cars = new Dictionary<CarType, List<CarModel>>();

    public static void Load()
    {
        var ar = utils.JSON.Parse(Resources.Load<TextAsset>("params/cars").text).AsArray;
        for (var i = 0; i < ar.Count; ++i)
        {
            var info = new CarModel();
            info.Load(ar[i]);
            // Assigning through the indexer lets a later duplicate name replace the earlier entry
            // instead of throwing. Cars still receives both entries.
            Data[info.Name] = info;

            if(!Cars.ContainsKey(info.Type)){Cars.Add(info.Type,new List<CarModel>());}
            Cars[info.Type].Add(info);
        }
    }

    public static CarModel GetRandom(CarType type)
    {
        // Throws KeyNotFoundException when no loaded car has this type.
        var list = Cars[type];
        return list[Random.Range(0, list.Count)];
    }
}
