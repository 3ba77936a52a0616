/*
 * Holds one store entry and shows it as a car sprite, greyed out under a lock overlay when locked;
 * UI_ChangeCar reads isHas, car and carData from it.
 */
using UnityEngine;

public class UI_ChangeCar_Item : AutoLoadMonoBehaviour
{
    public UISprite u_carImg;
    public UISprite u_lock;

    public GameConfigData.CarStore carData;
    public GameConfigData.CarData car;
    public bool isHas;

    public void Init(GameConfigData.CarStore data, bool isHas, bool isLock)
    {
        if (u_carImg == null)
        {
            this.setFieldValue();
        }

        u_lock.alpha = isLock ? 1f : 0f;
        u_carImg.color = isLock ? Color.grey : Color.white;
        // CarDataList is indexed by carId - 1, so carId 3 reads element 2.
        car = DataServer.configData.CarDataList[data.carId - 1];
        this.isHas = isHas;
        u_carImg.spriteName = "car_" + data.carId;
        this.carData = data;
    }
}
