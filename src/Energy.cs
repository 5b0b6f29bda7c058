/*
 * Copies each energy child's profile into a static table keyed by sibling order starting at 1,
 * then destroys the object; a duplicate id keeps the first profile.
 */
using UnityEngine;
using System.Collections.Generic;

public class Energy : MonoBehaviour
{
    public static Dictionary<int, EnergyProfile> all = new Dictionary<int, EnergyProfile>();
    public EnergyProfile profile;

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
