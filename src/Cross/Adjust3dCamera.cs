/*
 * Sizes a camera for a fixed design resolution and letterboxes it inside the screen. Reset derives
 * the orthographic size from the origin resolution and pixels per unit, copies the clip planes,
 * then passes the design aspect to Adjust. Adjust shrinks the camera's viewport rect so the design
 * ratio fits, centered, inside the screen's ratio. Reset runs on enable, on inspector edits and,
 * with the update flag set, every frame, in edit mode as well.
 */
using UnityEngine;
using System;

namespace Cross
{
    [ExecuteInEditMode]
    public class Adjust3dCamera : MonoBehaviour
    {
        [SerializeField]
        private Camera target;

        /// <summary>
        /// ピクセル / 単位 の比率
        /// </summary>
        [SerializeField]
        private float pixcelsPerUnit = 100;

        [SerializeField]
        private float orthographicSize = 0;

        public Vector2 Aspect
        {
            get
            {
                if (pixcelsPerUnit == 0 || pixcelsPerUnit == 0)
                { return Vector2.zero; }

                // With the defaults, 450x800 at 100 pixels per unit gives 4.5x8 units; Reset sets
                // orthographicSize to 4, so the result is 1.125x2, the same 9:16 ratio that Adjust
                // compares.
                return origin / this.pixcelsPerUnit / this.orthographicSize;
            }
        }

        [SerializeField]
        private Vector2 origin = new Vector2(450, 800);

        /// <summary>
        /// 毎フレーム更新するか
        /// </summary>
        [SerializeField]
        private bool update = false;

        [SerializeField]
        private float nearClipPlane = 0.01f;

        [SerializeField]
        private float farClipPlane = 1000f;

        private void OnEnable()
        {
            Reset();
        }

        private void OnValidate()
        {
            Reset();
        }

        public void Update()
        {
            if (update)
            {
                Reset();
            }
        }

        /// <summary>
        /// 2D用の初期化。
        /// </summary>
        public void Reset()
        {
            if (target == null)
            {
                target = this.gameObject.GetComponent<Camera>();
            }

            Vector2 orthoSize = origin / (pixcelsPerUnit == 0 ? 1 : pixcelsPerUnit);
            // Orthographic size is half the view height in world units: 8 units tall gives 4.
            orthographicSize = orthoSize.y * 0.5f;
            target.orthographicSize = orthographicSize;
            target.nearClipPlane = nearClipPlane;
            target.farClipPlane = farClipPlane;

            Adjust(target, Aspect.x, Aspect.y);

        }

        public static void Adjust(Camera camera, float width, float height)
        {
            if (camera == null)
            {
                Debug.Log("cameraが設定されていません。");
                return;
            }

            // The z component is the short side over the long side, so it is at most 1 in either
            // orientation.
            Func<float, float, Vector3> getAspect
                = (float w, float h) =>
                {
                    Vector3 result = Vector3.zero;

                    if (w > h)
                    {
                        result.Set(w, h, h / w);
                    }
                    else
                    {
                        result.Set(w, h, w / h);
                    }
                    return result;
                };

            Vector3 camAspect = getAspect(width, height);
            Vector3 appAspect
                = getAspect(Screen.width, Screen.height);

            Vector2 resize = Vector2.zero;


            // Example: a 1.125x2 design on a 2400x1080 screen has z 0.5625 against 0.45, so the
            // width becomes 540 * 1.125 / 2400 = 0.253 with full height.
            if (camAspect.z > appAspect.z)
            {
                if (appAspect.x > appAspect.y)
                {
                    resize.Set((appAspect.y / camAspect.y) * (camAspect.x / appAspect.x), 1f);
                }
                else
                {
                    resize.Set(1f, (appAspect.x / camAspect.x) * (camAspect.y / appAspect.y));
                }
            }
            else
            {
                if (camAspect.x > camAspect.y)
                {
                    resize.Set(1f, (appAspect.x / camAspect.x) * (camAspect.y / appAspect.y));
                }
                else if (camAspect.x < camAspect.y)
                {
                    resize.Set((appAspect.y / camAspect.y) * (camAspect.x / appAspect.x), 1f);
                }

            }

            // Each margin is half the unused fraction, so a width of 0.253 starts at x 0.373.
            camera.rect = new Rect((1f - resize.x) * 0.5f, (1f - resize.y) * 0.5f, resize.x, resize.y);
        }
    }
}
