// Stand-in for the Unity engine: a perspective camera (vertical field of view 60, screen 1024 x 768)
// looking along its local +z.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public int pixelWidth { get { return 1024; } }
        public int pixelHeight { get { return 768; } }

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject o in Engine.Objects())
                {
                    Camera cam = o.GetComponent<Camera>();
                    if (cam != null && cam.enabled && o.CompareTag("MainCamera") && o.activeInHierarchy)
                        return cam;
                }
                return null;
            }
        }

        private float HalfHeight { get { return Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float half = HalfHeight, aspect = pixelWidth / (float)pixelHeight;
            Vector3 local = new Vector3((position.x / pixelWidth * 2f - 1f) * half * aspect, (position.y / pixelHeight * 2f - 1f) * half, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }

        // Pixels from the bottom left; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeight, aspect = pixelWidth / (float)pixelHeight;
            return new Vector3((local.x / local.z / (half * aspect) + 1f) / 2f * pixelWidth,
                (local.y / local.z / half + 1f) / 2f * pixelHeight, local.z);
        }
    }
}
