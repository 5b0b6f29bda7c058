/*
 * Copies each purchase child's profile into a static table keyed by sibling order from 1, then
 * destroys the object; a duplicate id keeps the first profile.
 */
using UnityEngine;
using System.Collections.Generic;

public class Purchase : MonoBehaviour
{
    public static Dictionary<int, PurchaseProfile> all = new Dictionary<int, PurchaseProfile>();
    public PurchaseProfile profile;

    private void Awake()
    {
        profile.id = transform.GetSiblingIndex() + 1;
        if (!all.ContainsKey(profile.id))
        {
            all.Add(profile.id, profile);
        }
        Destroy(gameObject);
    }    
}
