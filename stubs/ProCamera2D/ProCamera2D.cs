// Stand-in for ProCamera2D's (Luis Pedro Fonseca) Com.LuisPedroFonseca.ProCamera2D.ProCamera2D: its camera targets and an instant move; nothing follows or renders.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    public class ProCamera2D : MonoBehaviour
    {
        static ProCamera2D instance;

        public static ProCamera2D Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<ProCamera2D>();
                return instance;
            }
        }

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        void Awake() { instance = this; }

        public void RemoveCameraTarget(Transform target, float duration = 0f)
        {
            CameraTargets.RemoveAll(t => t == null || t.TargetTransform == target);
        }

        public void MoveCameraInstantlyToPosition(Vector2 cameraPos)
        {
            Vector3 p = transform.position;
            transform.position = new Vector3(cameraPos.x, cameraPos.y, p.z);
        }
    }
}
