// Stand-in for Unity 4's UnityEngine API (not the engine): Camera, CameraClearFlags,
// TransparencySortMode. Real projection maths; rendering does nothing.
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public enum TransparencySortMode
    {
        Default,
        Perspective,
        Orthographic
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        public bool orthographic;
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;
        public bool useOcclusionCulling = true;
        public TransparencySortMode transparencySortMode;
        private float fixedAspect;

        public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
        public float near { get { return nearClipPlane; } set { nearClipPlane = value; } }
        public float far { get { return farClipPlane; } set { farClipPlane = value; } }

        public static Camera[] allCameras
        {
            get
            {
                return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>()
                    .Where(c => c.enabled && c.gameObject.activeInHierarchy).OrderBy(c => c.depth).ToArray();
            }
        }

        public static Camera main
        {
            get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
        }

        public static Camera mainCamera
        {
            get { return main; }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }

        public float aspect
        {
            get { return fixedAspect > 0 ? fixedAspect : pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1; }
            set { fixedAspect = value; }
        }

        public void ResetAspect()
        {
            fixedAspect = 0;
        }

        // Half the view's width and height at distance z in front of the camera.
        private Vector2 HalfSize(float z)
        {
            float h = orthographic ? orthographicSize : z * System.MathF.Tan(fieldOfView * 0.5f * System.MathF.PI / 180);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 h = HalfSize(l.z);
            return new Vector3(0.5f + l.x / (2 * h.x), 0.5f + l.y / (2 * h.y), l.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        // Copies the settings, the pose and the layer of another camera, as Unity does.
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane;
            farClipPlane = other.farClipPlane;
            orthographic = other.orthographic;
            orthographicSize = other.orthographicSize;
            rect = other.rect;
            depth = other.depth;
            cullingMask = other.cullingMask;
            clearFlags = other.clearFlags;
            targetTexture = other.targetTexture;
            useOcclusionCulling = other.useOcclusionCulling;
            transparencySortMode = other.transparencySortMode;
            fixedAspect = other.fixedAspect;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
            gameObject.layer = other.gameObject.layer;
        }

        public void RenderDontRestore() { }
        public void RenderWithShader(Shader shader, string replacementTag) { }
        public void SetReplacementShader(Shader shader, string replacementTag) { }
        public void ResetReplacementShader() { }
        /// <summary>
        /// This stub keeps no matrices, so both reset nothing; in Unity they restore the matrices
        /// computed from the camera's settings.
        /// </summary>
        public void ResetProjectionMatrix() { }
        public void ResetWorldToCameraMatrix() { }
        public void DoClear() { }
    }
}
