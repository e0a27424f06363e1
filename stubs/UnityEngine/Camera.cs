// Stand-in for UnityEngine.Camera (plain, for running the scripts off-device): a perspective camera that only turns
// screen points into rays.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Perspective only; rays start at the camera's position, where Unity's start on the near clip
    /// plane.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.scene)
                    if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
            float x = (position.x / Screen.width * 2 - 1) * tan * aspect, y = (position.y / Screen.height * 2 - 1) * tan;
            return new Ray(transform.position, transform.forward + transform.right * x + transform.up * y);
        }
    }
}
