/*
 * Gives ball colliders to a cloth net through a fixed table of ten collider pairs, filling the
 * first pair whose first collider is empty; once all ten are used, further colliders are not
 * added.
 */
using UnityEngine;

public class NetCore : MonoBehaviour
{
    public static NetCore share;
    private ClothSphereColliderPair[] _colPair = null;
    public Cloth _net;
    void Awake() {
        share = this;
        _colPair = new ClothSphereColliderPair[10];
    }

    public void addBallCollider2Net(SphereCollider collider) {
        for (int i=0;i<10;i++) {
            if (_colPair[i].first == null) {
                _colPair[i].first = collider;
                _net.sphereColliders = _colPair;
                return;
            }
        }
    }
}
