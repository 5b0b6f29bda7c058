/*
 * Each Task object adds its profile to the static all table under its sibling index plus one, and
 * the first profile seen for an id is kept. Outside the editor the object then destroys itself,
 * while the profile stays in the table.
 */
using UnityEngine;
using System.Collections.Generic;

public class Task : MonoBehaviour {

    public static Dictionary<int, TaskProfile> all = new Dictionary<int, TaskProfile>();

    public TaskProfile profile;

	// Use this for initialization
	void Awake () {
        profile.id = transform.GetSiblingIndex() + 1;

        if (!all.ContainsKey(profile.id))
        {
            all.Add(profile.id, profile);
        }

        if (!Application.isEditor)
        {
            Destroy(gameObject);
        }
	}
}
