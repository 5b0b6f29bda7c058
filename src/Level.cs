/*
 * Registers its serialized profile in a static table keyed by sibling position plus one; if a key
 * repeats, the first entry stays. Then it destroys its own object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level : MonoBehaviour{
	
	public LevelProfile profile;
	
	public static Dictionary<int, LevelProfile> all = new Dictionary<int, LevelProfile>();
	private void Awake(){
		profile.id = transform.GetSiblingIndex() + 1;
		if(!all.ContainsKey(profile.id)){
            all.Add(profile.id, profile);
        }
		Destroy(gameObject);
	}
}
