using UnityEngine;

/// <summary>
/// The statics hold one shared camera state; Init sets Instance to the latest awakened component.
/// </summary>
public class GameViewCamera : UnityBehaviour
{
    // This class handles translating and rotating the camera object.
    // It also handles attaching / detaching the camera object to different objects in the world.
    // When the user selects a turret the camera will be reattached to that turret's gameobject.
    
    #region OBJECTS

    /// <summary>
    /// Singelton
    /// </summary>
    public static GameViewCamera Instance { get; private set; }

    private static Transform mainCameraTransform;

    /// <summary>
    /// The Main camera transform in the scene
    /// </summary>
    public static Transform MainCameraTransform
    {
        get
        {
            if (mainCameraTransform != null)
            {
                return mainCameraTransform;
            }
            else
            {
                return null;
            }
        }
    }

    #region Rifle watch texture and camera

    // Aim is the rifle sight

    public static RenderTexture aimTexture;
    public static Material aimTextureMaterial;

    // Main camera
    private static Camera cam = null;

    /// <summary>
    /// Main camera
    /// </summary>
    public static Camera Camera
    {
        get
        {
            if (cam == null)
            {
                cam = UnityEngine.Camera.mainCamera;
            }
            return cam;
        }
    }

    /// <summary>
    /// Rifle sight render texture
    /// </summary>
    public static RenderTexture AimTexture
    {
        get
        {
            if (aimTexture == null)
            {
                // 160x100 target with a 24-bit depth buffer, created on first use and published to
                // every shader under the global name aimTexture.
                aimTexture = new RenderTexture(160, 100, 24);
                aimTexture.anisoLevel = 1;
                Shader.SetGlobalTexture("aimTexture", aimTexture);
                // Turns the aim variant on in shaders that branch on these keywords; both are set
                // so only one is active.
                Shader.EnableKeyword("AIM_TEX_ON");
                Shader.DisableKeyword("AIM_TEX_OFF");
                aimTextureMaterial = (Material)UnityEngine.Resources.Load("Models/turret/Materials/Monitor_material");

            }
            return aimTexture;
        }
    }

    // Rifle sight camera
    private static Camera aimCam = null;

    /// <summary>
    /// Rifle sight camera
    /// </summary>
    public static Camera AimCamera
    {
        get
        {
            if (aimCam == null)
            {
                // Hidden and not saved with the scene; it survives until the Menu state destroys
                // it in the game state callback.
                aimCam = new GameObject("_aimCamera", typeof(Camera)).camera;
                aimCam.hideFlags = HideFlags.HideAndDontSave;
                // Copies the main camera settings first, then overrides position, fov and target,
                // so the order matters.
                aimCam.CopyFrom(Camera);
                aimCam.transform.parent = MainCameraTransform;
                // Pushed 3 units ahead of the main camera in its local space; the narrow 2 degree
                // fov gives the magnified sight view.
                aimCam.transform.localPosition += Vector3.forward * 3;
                aimCam.fov = 2;
                aimCam.targetTexture = AimTexture;
                aimCam.useOcclusionCulling = true;
            }
            return aimCam;
        }
    }
    #endregion

    #region RayCastMethods

    //
    // RAY CAST METHODS
    //

    /// <summary>
    /// Returns the hit result of a ray cast from the Main camera transform to the ground
    /// </summary>
    public static RaycastHit ViewVectorHitGround
    {
        get
        {
            // The mask hits only the Ground layer within 1000 units; on a miss the cached value
            // from the previous hit is returned unchanged.
            Physics.Raycast(MainCameraTransform.position, MainCameraTransform.forward, out viewVectorHitGround, 1000f, 1 << (int)Assets.Scripts.Utils.Layer.Ground);
            return viewVectorHitGround;
        }
    }

    private static RaycastHit viewVectorHitGround;

    private static Quaternion lookRotation;

    private static Vector3 Vx;
    private static Vector3 Vy;
    private static Vector3 startVy;

    #endregion

    #endregion

    #region SHAKE
    /// <summary>
    /// Initialization variable
    /// </summary>
    private Vector3 cameraShakeAmp; // Amplitude

    /// <summary>
    /// Initialization variable
    /// </summary>
    private float cameraShakeTimeout;

    /// <summary>
    /// Initialization variable
    /// </summary>
    private float cameraShakeTime;

    /// <summary>
    /// Initialization variable
    /// </summary>
    private float shakeFreq; // frequency

    /// <summary>
    /// Initialization variable
    /// </summary>
    private Vector3 cameraLocalPositionBeforeShake;

    /// <summary>
    /// Makes the camera shake by a certain amplitude for a duration of time with a specified frequency
    /// </summary>
    /// <param name="ShakeAmpl"></param>
    /// <param name="ShakeTime"></param>
    public static void MakeCameraShake(float ShakeAmpl = 0.05f, float ShakeTime = 0, float shakeFreq = 100)
    {
        // A new shake is ignored while one is still running, so shakes never stack.
        if (Instance != null && Instance.cameraShakeTime >= Instance.cameraShakeTimeout)
        {
            // Each axis gets a random amplitude in [-ShakeAmpl, ShakeAmpl].
            Instance.cameraShakeAmp = new Vector3(Random.Range(-ShakeAmpl, ShakeAmpl), Random.Range(-ShakeAmpl, ShakeAmpl), Random.Range(-ShakeAmpl, ShakeAmpl));
            Instance.cameraShakeTimeout = ShakeTime;
            Instance.shakeFreq = shakeFreq;
            // Zero time means a random duration between 0 and 1 second.
            if (ShakeTime == 0) Instance.cameraShakeTimeout = Random.value;
            // The rest position is recorded so the camera returns there when the shake ends.
            Instance.cameraLocalPositionBeforeShake = mainCameraTransform.localPosition;
            Instance.cameraShakeTime = 0;
        }
    }
    public static void MakeCameraShake(Vector3 ShakeAmpl, float ShakeTime = 0, float shakeFreq = 100)
    {
        // This overload also refuses to start during a tunnel switch.
        if (Instance != null && Instance.cameraShakeTime >= Instance.cameraShakeTimeout && tonnelMovementAnimationTarget == null)
        {
            Instance.cameraShakeAmp = ShakeAmpl;
            Instance.cameraShakeTimeout = ShakeTime;
            Instance.shakeFreq = shakeFreq;
            if (ShakeTime == 0) Instance.cameraShakeTimeout = Random.value;
            Instance.cameraLocalPositionBeforeShake = mainCameraTransform.localPosition;
            Instance.cameraShakeTime = 0;
        }
    }

    /// <summary>
    /// Returns the audiolistener component of the camera
    /// </summary>
    /// <returns></returns>
    public static AudioListener GetAudioListener()
    {
        AudioListener audioListener = null;
        if (Instance != null)
        {
            audioListener = Instance.GetComponent<AudioListener>();
            if (audioListener == null)
            {
                audioListener = GameViewCamera.Instance.gameObject.AddComponent<AudioListener>();
            }
        }

        return audioListener;
    }

    /// <summary>
    /// Returns the gameobject of the camera
    /// </summary>
    /// <returns></returns>
    public static GameObject GetAudioListenerObject()
    {
        GameObject obj = null;

        if (Instance != null)
        {
            AudioListener audioListener = Instance.GetComponent<AudioListener>();
            if (audioListener == null)
            {
                GameViewCamera.Instance.gameObject.AddComponent<AudioListener>();
            }
            obj = GameViewCamera.Instance.gameObject;
        }
        return obj;
    }
    #endregion

    #region MOVEMENT ANIMATION

    /// <summary>
    /// Initialization variable
    /// </summary>
    private float movementAnimationSpeed = 1;

    /// <summary>
    /// For now we only go up when entering the fly mode so we just need an offset
    /// </summary>
    private static Vector3 offsetFlyVector = new Vector3(0, 100, 0);

    /// <summary>
    /// The copied zoom state cause we don't zoom while in flymode
    /// </summary>
    private static ZoomState prevZoomState = ZoomState.None;

    /// <summary>
    /// Makes the view go out a certain amount in order to select a target. It will keep the camera's position after being animated and will stop.
    /// </summary>
    public static void BeginFlyMode()
    {
        if (Instance != null && tonnelMovementAnimationTarget == null)
        {
            GameStateManager.ChangeGameState(GameState.AircraftTargetingMode);

            // Detached from the turret so the upward flight moves in world space.
            MainCameraTransform.parent = null;
            Instance.movementAnimationStartPoint = mainCameraTransform.position;
            // Always 100 units straight up from the current position.
            Instance.movementAnimationEndPoint = Instance.movementAnimationStartPoint + offsetFlyVector;
            Instance.movementAnimationDirection = Instance.movementAnimationEndPoint - Instance.movementAnimationStartPoint;

            // Faces the aircraft sector, tilted 60 degrees down to look at the ground.
            MainCameraTransform.localEulerAngles = AircraftSupportManager.GetSectorRotationEuler() + new Vector3(60, 0, 0);
            Instance.animationFlyStop = false;

            // Zoom is stored and cleared here and restored by ChangeToGroundMode.
            prevZoomState = InputManager.CurrentZoomState;
            InputManager.CurrentZoomState = ZoomState.None;
        }
    }

    // unused
    private Vector3 offsetFromSelectedTurret;

    /// <summary>
    /// Sets the camera back to ground mode, attaching it to the current turret's camera point
    /// </summary>
    public static void ChangeToGroundMode()
    {
        if (Instance != null)
        {
            GameStateManager.ChangeGameState(GameState.InGame);

            // Requires a selected turret; without one this throws.
            AttachToObject(TurretHelper.SelectedTurret.CameraPointTransform);
            InputManager.CurrentZoomState = prevZoomState;
        }
        else
        {
            Debug.LogError("Cannot BeginFlyMode cause Instance == null");
        }
    }

    /// <summary>
    /// The end point of movement animation. By default the camera moves always upwards
    /// </summary>
    private Vector3 movementAnimationEndPoint;

    /// <summary>
    /// The initial point
    /// </summary>
    private Vector3 movementAnimationStartPoint;

    /// <summary>
    /// The direction that the camera is moving towards until it reaches the end point
    /// </summary>
    private Vector3 movementAnimationDirection;

    // Flag that checks if the fly animation has stopped
    private bool animationFlyStop;

    #endregion

    /// <summary>
    /// Attaches the camera to a certain object. The camera's position will be equal to that object's position
    /// </summary>
    /// <param name="attachTo"></param>
    public static void AttachToObject(Transform attachTo)
    {
        if (Instance != null)
        {
            if (attachTo == null)
            {
                Debug.LogError("Cannot attach camera cause object to attach  == null");
                return;
            }

            // Parented with zero local offset and rotation, so the camera takes the target's exact
            // pose and follows it.
            mainCameraTransform.parent = attachTo;
            mainCameraTransform.localPosition = Vector3.zero;
            mainCameraTransform.localRotation = Quaternion.identity;
        }
        else
        {
            Debug.LogError("Cannot attach camera cause Instance == null");
        }
    }

    private static Transform tonnelMovementAnimationTarget;

    private static float tonnelMovementAnimationTime = 6;

    private static float tonnelMovementAnimationElapsedTime = 0;
    private static bool tonnelMovementAnimationStopCalled = false;

    /// <summary>
    /// Starts the tunnel switch of the camera to a certain object
    /// </summary>
    /// <param name="attachTo"></param>
    public static void TonnelMoveAndAttachToObject(Transform attachTo)
    {
        if (Instance != null)
        {
            if (attachTo == null)
            {
                Debug.LogError("Cannot attach camera cause object to attach  == null");
                return;
            }

            // Any running shake is cancelled by restoring its rest position and pushing the
            // elapsed time past the timeout.
            mainCameraTransform.localPosition = Instance.cameraLocalPositionBeforeShake;
            Instance.cameraShakeTime = Instance.cameraShakeTimeout + 1;

            // While this target is set, Update runs the tunnel timer instead of the shake and new
            // shakes and fly mode are refused.
            tonnelMovementAnimationTarget = attachTo;
            tonnelMovementAnimationElapsedTime = 0;
            tonnelMovementAnimationStopCalled = false;
            Tonnel.SwitchTurrets(tonnelMovementAnimationTarget);
        }
        else
        {
            Debug.LogError("Cannot attach camera cause Instance == null");
        }
    }

    /// <summary>
    /// Callback given to Tonnel; clearing the target resumes normal shake handling.
    /// </summary>
    private static void EndSwitchAction()
    {
        tonnelMovementAnimationTarget = null;
    }

    #region  CAMERA RELATED STATIC METHODS

    /// <summary>
    /// Returns the square distance from a transform to the camera
    /// </summary>
    public static float SqrDistanceToMe(Transform tr)
    {
        return SqrDistanceToMe(tr.position);
    }

    /// <summary>
    /// Returns the square distance from the world space position of an object to the camera
    /// </summary>
    public static float SqrDistanceToMe(Vector3 point)
    {
        if (mainCameraTransform != null)
        {
            return Vector3.SqrMagnitude(mainCameraTransform.position - point);
        }
        else
        {
            // -1 signals that there is no camera, since a real squared distance is never negative.
            return -1;
        }
    }

    /// <summary>
    /// Returns the screen coordinates of a world space position
    /// </summary>
    /// <param name="WsPosition"></param>
    /// <returns></returns>
    public static Vector2 ScreenCoords(Vector3 WsPosition)
    {
        // Result is relative to the screen centre, e.g. on 1920x1080 the point (960,540) becomes
        // (0,0).
        Vector3 rv = Camera.WorldToScreenPoint(WsPosition);
        rv.x -= Screen.width * 0.5f;
        rv.y -= Screen.height * 0.5f;
        return rv;
    }

    /// <summary>
    /// Minimum and maximum field of view in degrees.
    /// </summary>
    public static Vector2 LimitFov = new Vector2(4, 60);

    /// <summary>
    /// This method sets the FOV of the camera and updates the rifle sight.
    /// </summary>
    /// <param name="zoomAmount">Value to set FOV to.</param>
    public static void SetFOV(float zoomAmount)
    {
        Camera.fov = Mathf.Clamp(zoomAmount, LimitFov.x, LimitFov.y);
        TurretCamera.SetFov();
        // The sight camera is off at x4 zoom.
        AimCamera.enabled = InputManager.CurrentZoomState != ZoomState.x4;

        GuiManager.ShowRiffleAim();
    }
    public static float SensetivityCalm()
    {
        // Maps fov to a 0..1 sensitivity with a 20 degree offset: with limits 4..60, fov 4 gives
        // 20/56 ≈ 0.36 and any fov of 40 or more gives 1.
        float fovDiff = LimitFov.y - LimitFov.x;
        return Mathf.Clamp01((Camera.fov - LimitFov.x + 20) / fovDiff);

    }

    // Resets the camera's projection matrix.
    public static void Reset()
    {
        if (Camera != null)
        {
            Camera.ResetProjectionMatrix();
            Camera.ResetReplacementShader();
            Camera.ResetWorldToCameraMatrix();
            Camera.ResetAspect();
        }
    }
    #endregion

    /// <summary>
    /// Method that handles the start of the entire camera behaviours. Called in Awake()
    /// </summary>
    private void Init()
    {
        Instance = this;
        mainCameraTransform = UnityEngine.Camera.mainCamera.transform;
        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
    }

    /// <summary>
    /// This callback acts depending on the game state. 
    /// </summary>
    private void GameStateManager_OnGameStateChanged()
    {
        // Re-enabled on every state change; pause and stage complete switch it off again below.
        if (!Camera.enabled)
        {
            Camera.enabled = true;
        }

        if (GameStateManager.CurrentState == GameState.AircraftTargetingMode)
        {
            AimCamera.enabled = false;
        }
        else if (GameStateManager.CurrentState == GameState.InGame)
        {
            AimCamera.enabled = (InputManager.CurrentZoomState != ZoomState.x4);
        }
        else if (GameStateManager.CurrentState == GameState.OnPause || GameStateManager.CurrentState == GameState.StageComplete)
        {
            Camera.enabled = false;
            AimCamera.enabled = false;
        }

        if (GameStateManager.CurrentState == GameState.Menu)
        {
            // Leaving to the menu releases the sight camera and texture; the getters rebuild them
            // on next access.
            Destroy(AimCamera.gameObject);
            Destroy(aimTexture);
        }
        else
        {
            AimCamera.transparencySortMode = TransparencySortMode.Orthographic;
        }
    }
    private void Awake()
    {
        Init();
    }

    private void OnDestroy()
    {
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
    }

    private void Update()
    {
        if (GameStateManager.CurrentState == GameState.InGame)
        {
            if (tonnelMovementAnimationTarget != null)
            {
                TonnelMovement();
            }
            else
            {
                ShakeCamera();
            }
        }
        else if (GameStateManager.CurrentState == GameState.AircraftTargetingMode)
        {
            if (!animationFlyStop)
            {
                AnimateFlyMode();
            }
            else
            {
                //HANDLE FORWARD/BACKWARD / RIGHT/LEFT
                var translationVector = mainCameraTransform.forward * AircraftSelectContainer.GetCameraMoveVertical()
                                    + mainCameraTransform.right * AircraftSelectContainer.GetCameraMoveHorizontal();
                // Height is zeroed so the camera only pans horizontally and keeps its fly height.
                translationVector.y = 0;
                // A move that would leave the allowed area is dropped entirely, not clipped.
                if (AircraftSupportManager.IsPointIntoBounds(mainCameraTransform.position + translationVector))
                {
                    mainCameraTransform.Translate(translationVector, Space.World);
                }
            }
        }
        if (aimTextureMaterial != null)
        {
            var animation = aimTextureMaterial.GetVector("_FrameAnimation");
            var speed = aimTextureMaterial.GetFloat("Speed");
            // Steps through a sprite sheet of x columns and y rows at Speed frames per second, e.g. a
            // 4x2 sheet at frame 5 gives z = 1/4*(5%4) = 0.25 and w = 1/2*(5/4) = 0.5.
            var state = (int)(Time.time * speed) % (int)(animation.x * animation.y);
            var x = (int)animation.x;
            var y = (int)animation.y;
            animation.z = 1.0f / x * (state % x);
            animation.w = 1.0f / y * (state / x);
            aimTextureMaterial.SetVector("_FrameAnimation", animation);
        }
    }

    private void TonnelMovement()
    {
        tonnelMovementAnimationElapsedTime += Time.deltaTime;
        // The end is requested once; the target stays set until Tonnel calls back EndSwitchAction.
        if (tonnelMovementAnimationElapsedTime >= tonnelMovementAnimationTime && tonnelMovementAnimationStopCalled==false)
        {
            Tonnel.EndSwitchTurrets(EndSwitchAction);
            tonnelMovementAnimationStopCalled = true;
        }
    }

    /// <summary>
    /// Handles camera shake - skip the calculations at the end when the camera shake is off.
    /// </summary>
    private void ShakeCamera()
    {
        if (cameraShakeTime < cameraShakeTimeout)
        {
            Vector3 cameraShakeLocalPos = mainCameraTransform.localPosition;

            // A sine at shakeFreq whose amplitude falls linearly to zero over the timeout, e.g.
            // amplitude 0.05 over 1 s is 0.025 at half time.
            cameraShakeLocalPos.x = Mathf.Sin(cameraShakeTime * shakeFreq) * ((-cameraShakeTime + cameraShakeTimeout) * (cameraShakeAmp.x / cameraShakeTimeout));
            cameraShakeLocalPos.y = Mathf.Sin(cameraShakeTime * shakeFreq) * ((-cameraShakeTime + cameraShakeTimeout) * (cameraShakeAmp.y / cameraShakeTimeout));
            cameraShakeLocalPos.z = Mathf.Sin(cameraShakeTime * shakeFreq) * ((-cameraShakeTime + cameraShakeTimeout) * (cameraShakeAmp.z / cameraShakeTimeout));

            cameraShakeTime += Time.deltaTime;
            // On the final frame the exact rest position is restored instead of the last offset.
            if (cameraShakeTime > cameraShakeTimeout)
            {
                mainCameraTransform.localPosition = cameraLocalPositionBeforeShake;
            }
            else
            {
                mainCameraTransform.localPosition = cameraShakeLocalPos;
            }
        }
    }

    private void AnimateFlyMode()
    {
        // Dividing by timeScale keeps the flight speed independent of slow motion; a timeScale of
        // 0 would give an infinite step.
        mainCameraTransform.Translate(movementAnimationDirection * Time.deltaTime * (1 / Time.timeScale) * movementAnimationSpeed, Space.World);
        CorrectDirection();
        // Finished only once every axis has reached or passed the end point.
        if (movementAnimationDirection == Vector3.zero)
        {
            // Snaps to the end point to remove any overshoot from the last frame.
            mainCameraTransform.position = movementAnimationEndPoint;
            movementAnimationStartPoint = movementAnimationEndPoint = movementAnimationDirection = Vector3.zero;
            movementAnimationSpeed = 1;
            animationFlyStop = true;
        }
    }

    /// <summary>
    /// Makes sure the camera doesn't go past the destination point
    /// </summary>
    private void CorrectDirection()
    {
        // Each axis stops separately once it passes the target, and every stopped axis speeds up
        // the remaining ones by one.
        if (movementAnimationDirection.x != 0)
        {

            if (mainCameraTransform.position.x > movementAnimationEndPoint.x && movementAnimationDirection.x > 0)
            {
                movementAnimationDirection.x = 0;
                movementAnimationSpeed++;
            }
            else
                if (mainCameraTransform.position.x < movementAnimationEndPoint.x && movementAnimationDirection.x < 0)
                {
                    movementAnimationDirection.x = 0;
                    movementAnimationSpeed++;
                }
        }

        if (movementAnimationDirection.y != 0)
        {

            if (mainCameraTransform.position.y > movementAnimationEndPoint.y && movementAnimationDirection.y > 0)
            {
                movementAnimationDirection.y = 0;
                movementAnimationSpeed++;
            }
            else
                if (mainCameraTransform.position.y < movementAnimationEndPoint.y && movementAnimationDirection.y < 0)
                {
                    movementAnimationDirection.y = 0;
                    movementAnimationSpeed++;
                }
        }

        if (movementAnimationDirection.z != 0)
        {

            if (mainCameraTransform.position.z > movementAnimationEndPoint.z && movementAnimationDirection.z > 0)
            {
                movementAnimationDirection.z = 0;
                movementAnimationSpeed++;
            }
            else
                if (mainCameraTransform.position.z < movementAnimationEndPoint.z && movementAnimationDirection.z < 0)
                {
                    movementAnimationDirection.z = 0;
                    movementAnimationSpeed++;
                }

        }
    }
    /// <summary>
    /// Keys 1 to 4 select sectors 0 to 3, only when that many turrets are loaded.
    /// </summary>
    private void CheckAplhanumericTurretSwithc()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            if (TurretHelper.LoadedTurretsCount > 0)
            {
                TurretHelper.SelectTurretSector(0, false);
            }
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            if (TurretHelper.LoadedTurretsCount > 1)
            {
                TurretHelper.SelectTurretSector(1, false);
            }
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            if (TurretHelper.LoadedTurretsCount > 2)
            {
                TurretHelper.SelectTurretSector(2, false);
            }
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            if (TurretHelper.LoadedTurretsCount > 3)
            {
                TurretHelper.SelectTurretSector(3, false);
            }
        }
    }
}
