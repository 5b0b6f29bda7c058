/*
 * Serializable energy offer data; GetClone makes a shallow copy that shares the sprite reference.
 */
using UnityEngine;

[System.Serializable]
public class EnergyProfile
{
    public Sprite image;
    public int id;
    public string propID;
    public MoneyType costType;
    public float price;
    public int oldCount;
    public int nowCount;

    public EnergyProfile GetClone()
    {
        return (EnergyProfile)this.MemberwiseClone();
    }
}
