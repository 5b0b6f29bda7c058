/*
 * Serializable purchase pack data; GetClone makes a shallow copy that shares the sprite reference.
 */
using UnityEngine;

[System.Serializable]
public class PurchaseProfile
{
    public Sprite image;
    public int id;
    public string purchaseID;
    public MoneyType type;
    public float price;
    public int oldCount;
    public int nowCount;

    public PurchaseProfile GetClone()
    {
        return (PurchaseProfile)this.MemberwiseClone();
    }
}
