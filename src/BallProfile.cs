/*
 * Serializable ball data whose ownership flag is kept in PlayerPrefs rather than in the object.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BallProfile
{
    public int id;
    public string ballID;
    public string name;
    public Sprite imageSprite;
    public Material mat;
    public float speed;
    public float grip;
    public MoneyType costType;
    public int price;

    public BallProfile GetClone()
    {
        // This is a shallow copy, so the sprite and material references are shared with the
        // source.
        return (BallProfile)this.MemberwiseClone();
    }

    public bool IsBuy
    {
        get
        {
            // The flag is keyed by name, not id, so two balls with the same name share one flag; a
            // missing key reads as false, and Parse accepts the True or False text the setter
            // writes.
            string state = PlayerPrefs.GetString("Ball_" + name, "false");
            return Boolean.Parse(state);
        }
        set
        {
            PlayerPrefs.SetString("Ball_" + name,value.ToString());
        }
    }
}
