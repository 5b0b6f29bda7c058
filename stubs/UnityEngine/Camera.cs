// Stand-in for Unity's Camera: a perspective camera at its transform (vertical field of view in
// degrees, aspect Screen.width / Screen.height) that turns screen points into rays and world points.
// Nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // Rays start on the near plane, this far in front of the camera.
        const float NearClip = 0.3f;

        // The first enabled camera on an active object tagged "MainCamera", or null.
        public static Camera main =>
            Engine.ActiveComponents<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        // The camera-space direction through a screen point (pixels, origin bottom left), with z = 1.
        Vector3 ViewDirection(Vector3 screen)
        {
            float w = Math.Max(1, Screen.width), h = Math.Max(1, Screen.height);
            float tanHalf = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = screen.x / w * 2f - 1f;
            float ny = screen.y / h * 2f - 1f;
            return new Vector3(nx * tanHalf * (w / h), ny * tanHalf, 1f);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 dir = transform.rotation * ViewDirection(position);
            return new Ray(transform.position + dir * NearClip, dir);
        }

        // position.z is the distance in front of the camera, along its forward axis.
        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            transform.position + transform.rotation * (ViewDirection(position) * position.z);
    }
}
