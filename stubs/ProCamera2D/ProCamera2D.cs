// Stand-in for ProCamera2D's (Luis Pedro Fonseca) Com.LuisPedroFonseca.ProCamera2D.ProCamera2D: the 2D camera that follows its targets.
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

        // Follows the average x,y of its targets at once (no smoothing); z stays.
        void LateUpdate()
        {
            float x = 0f, y = 0f;
            int n = 0;
            foreach (CameraTarget t in CameraTargets)
            {
                if (t == null || t.TargetTransform == null) continue;
                x += t.TargetTransform.position.x;
                y += t.TargetTransform.position.y;
                n++;
            }
            if (n > 0) MoveCameraInstantlyToPosition(new Vector2(x / n, y / n));
        }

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
