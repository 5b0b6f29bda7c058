/*
 * Copies each ball child's profile into a static table keyed by sibling order, then destroys the
 * object.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

    public static System.Collections.Generic.Dictionary<int, BallProfile> all = new System.Collections.Generic.Dictionary<int, BallProfile>();

    public BallProfile profile;
    private void Awake() {
        // Ids start at 1, which matches the 1 to Count loops in BallStore; if an id is already
        // present, the first profile stays and this object is still destroyed.
        profile.id = transform.GetSiblingIndex() + 1;
        if(!all.ContainsKey(profile.id)) {
            if(profile.price == 0) {
                profile.IsBuy = true;
            }
            all.Add(profile.id, profile);
        }
        GameObject.Destroy(gameObject);
    }

    public static BallProfile GetProfile(int id) {
        return all[id];
    }
}
