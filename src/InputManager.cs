/*
 * Reads keyboard, mouse, touch, on-screen joystick and accelerometer input once per frame. It
 * publishes the result through static properties and getters used for camera, weapons and zoom. A
 * single persistent instance polls in Update and dispatches by the current game state, changing
 * that state on back, menu and start inputs. Touches are tracked two ways. UsedFingers holds
 * fingers already claimed by the joystick or a zoom tap. A single tracked finger supplies the
 * movement delta that the camera-move getters return on mobile.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManager : UnityBehaviour
{
	public static InputManager Instance { get; private set; }

	public static Vector2 Sensetivity
	{
		get { return sensetivity; }
		set { sensetivity = value; }
	}

	public static float Smoothing { get; set; }
	public static bool IsFiringMainWeapon { get; private set; }

	public static bool IsFiringSecondaryWeapon { get; private set; }

	public static bool IsFiringAlternativeWeapon { get; private set; }

	public static bool IsMenuPressed { get; private set; }

	public static bool IsSelectTurretPressed { get; private set; }

	public static bool IsBackPressed
	{
		get { return Input.GetKeyDown(KeyCode.Escape) || ButtonBack.IsPressed; }
	}

	public static bool IsMenuBackPressed
	{
		get { return Input.GetKey(KeyCode.M) || ButtonBackToMenu.IsPressed; }
	}

	public static bool IsAccelerometrInput
	{
		get
		{
			return isAccelerometrInput;
		}
		set
		{
			isAccelerometrInput = value;
			// Changing the control mode also recalibrates the accelerometer through Calibrate.
			Calibrate();
		}
	}

	#region ZoomStates

	/// <summary>
	/// Field-of-view values indexed by the zoom state's integer value, so ZoomState values must
	/// stay within 0 to 2; the low-res set narrows further.
	/// </summary>
	private static readonly float[] ZoomPositionsIPad = new[] { 55f, 36f, 16f };
	private static readonly float[] ZoomPositionsLowRes = new[] { 55f, 16f, 5f };
	private static ZoomState currentZoomState = ZoomState.None;

	public static ZoomState CurrentZoomState
	{
		get { return currentZoomState; }
		set
		{
			// While Tonnel.IsInTonnel is true, the state and the camera are both left unchanged.
			if (Tonnel.IsInTonnel)
			{
				return;
			}
			currentZoomState = value;

			// Small screens and the IWS2000 weapon use the low-res set; every other case uses the
			// iPad set.
			if (IsSmallScreen)
			{
				GameViewCamera.SetFOV(ZoomPositionsLowRes[(int)currentZoomState]);
			}
			else if (TurretHelper.SelectedTurret != null
				&& TurretHelper.SelectedTurret.CurrentWeapon != null
				&& TurretHelper.SelectedTurret.CurrentWeapon.WeaponType == PlayersWeapons.IWS2000)
			{
				GameViewCamera.SetFOV(ZoomPositionsLowRes[(int)currentZoomState]);
			}
			else
			{
				GameViewCamera.SetFOV(ZoomPositionsIPad[(int)currentZoomState]);
			}
		}
	}

	#endregion

	public static bool IsSmallScreen
	{
		// True for dense short screens or any height under 500, e.g. 326 dpi at 640 high, or 480
		// high at any dpi.
		get { return (Screen.dpi > 200 && Screen.height < 800) || Screen.height < 500; }
	}




	/// <summary>
	/// Both rotation getters return zero before an instance exists or outside InGame. Otherwise
	/// they scale the speed set by UpdateHandlingControls by sensitivity and the camera's calm
	/// factor.
	/// </summary>
	public static float GetCameraRotationUp()
	{
		var result = 0f;
		if (Instance != null)
		{
			if (GameStateManager.CurrentState == GameState.InGame)
			{
				result = Instance.mouseSpeedPixelsPerSecond.x
						 * Sensetivity.x
						 * GameViewCamera.SensetivityCalm();
			}
		}
		return result;
	}

	public static float GetCameraRotationRight()
	{
		var result = 0f;
		if (Instance != null)
		{
			if (GameStateManager.CurrentState == GameState.InGame)
			{
				result = Instance.mouseSpeedPixelsPerSecond.y
					 * Sensetivity.y
					 * GameViewCamera.SensetivityCalm();
			}
		}
		return result;
	}

	public static float GetCameraMoveVertical()
	{
		// On mobile this is the last pixel delta of the tracked finger, zero when no finger is
		// down.
		if (Version.IsMobileOs)
		{
			return anyTouchDelta.y;
		}
		return Input.GetAxis("Vertical");
	}

	public static float GetCameraMoveHorizontal()
	{
		if (Version.IsMobileOs)
		{
			return anyTouchDelta.x;
		}
		return Input.GetAxis("Horizontal");
	}


	public static float GetMenuCameraMoveVertical()
	{
		if (Version.IsMobileOs)
		{
			return anyTouchDelta.y;
		}

		// On desktop the menu camera moves only while a mouse button is held, with the vertical
		// axis inverted.
		if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
		{
			return -Input.GetAxis("Vertical");
		}
		return 0f;
	}

	public static float GetMenuCameraMoveHorizontal()
	{
		if (Version.IsMobileOs)
		{
			return anyTouchDelta.x;
		}

		if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
		{
			return Input.GetAxis("Horizontal");
		}
		return 0f;
	}

	public static float GetMenuCameraMoveForward()
	{
		Debug.Log("GetMenuCameraMoveForward() not implemented");
		return 0;
	}

	public static Vector3 GetScreenPoint()
	{
		if (Version.IsMobileOs && Input.touchCount > 0)
		{
			return Input.touches[0].position;
		}
		return Input.mousePosition;
	}

	/// <summary>
	/// On mobile, reuses a scene object named Joystick if it carries the component; otherwise
	/// instantiates the prefab under the GUI manager with its local pose taken from the prefab. On
	/// desktop any such scene object is destroyed.
	/// </summary>
	public static void InitJoystick()
	{
		var joystickObject = GameObject.Find("Joystick");
		if (joystickObject != null)
		{
			if (Version.IsMobileOs)
			{
				var joystick = joystickObject.GetComponent<Joystick>();
				if (joystick != null)
				{
					InputManager.joystick = joystick;
					return;
				}
			}
			else
			{
				Destroy(joystickObject);
				return;
			}
		}

		if (Version.IsMobileOs)
		{
			joystick = InstantiateAttach<Joystick>(GuiManager.Instance.Transform,
												   (GameObject)Resources.Load("Prefabs/UI/Mobile/Joystick"),
												   Vector3.zero,
												   Quaternion.identity,
												   true);
		}
	}

	public static void Calibrate()
	{
		AccelerometerControl.Calibrate();
	}




	private Vector2 mouseSpeedPixelsPerSecond;
	private static Joystick joystick;
	private static Vector2 sensetivity = new Vector2(0.2f, 0.2f);

	private static List<int> UsedFingers = new List<int>();
	private static bool isAccelerometrInput = false;


	/// <summary>
	/// Keeps the first instance as the singleton, and later instances destroy their own game
	/// object. The kept one survives scene loads, is registered with GameContent and listens for
	/// state changes until Release runs in OnDestroy.
	/// </summary>
	private void Init(bool force = false)
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		if (Instance != null && force)
		{
			Instance.Release();
			Destroy(Instance.gameObject);
		}

		Instance = this;

		GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
		DontDestroyOnLoad(gameObject);

		GameContent.RegisterManager(Instance);
	}

	private void Release()
	{
		GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
	}

	private void GameStateManager_OnGameStateChanged()
	{
		if (GameStateManager.CurrentState == GameState.InGame)
		{
			if (joystick != null)
				joystick.Visible = !IsAccelerometrInput;
		}
		else
		{
			// Leaving play clears the firing flags so no weapon keeps firing in pause or menus,
			// and hides the joystick; in play it shows only without tilt control.
			IsFiringAlternativeWeapon = IsFiringMainWeapon = IsFiringSecondaryWeapon = false;
			if (joystick != null)
				joystick.Visible = false;
		}

		IsSelectTurretPressed = false;
	}

	private void Awake()
	{
		Init();
	}

	private void NextZoomState()
	{
		// Steps through the enum using the integer value as the index, wrapping from the last
		// value to the first.
		ZoomState[] zoomStates = (ZoomState[])System.Enum.GetValues(typeof(ZoomState));

		int currentZoomStateId = (int)CurrentZoomState + 1;

		if (currentZoomStateId >= zoomStates.Length)
		{
			currentZoomStateId = 0;
		}

		CurrentZoomState = zoomStates[currentZoomStateId];
	}

	private void Update()
	{
		// Finger bookkeeping runs every frame in every state, before the state handlers read it.
		UpdateUsedFingers();
		UpdateTouchesDelta();

		if (GameStateManager.CurrentState == GameState.InGame)
		{
			UpdateHandlingControls();

			UpdateFiringControls();

			UpdateWeaponChangeControls();

			UpdateZoomControls();

			if (IsBackPressed)
			{
				GameStateManager.ChangeGameState(GameState.OnPause);
			}
		}
		else if (GameStateManager.CurrentState == GameState.OnPause)
		{
			UpdatePauseControls();
		}
		else if (GameStateManager.CurrentState == GameState.Menu)
		{
		}
		else if (GameStateManager.CurrentState == GameState.WaitingUserForStartLevel)
		{
			if (Input.anyKey || IsBackPressed)
			{
				// Starting the level recalibrates the accelerometer first.
				Calibrate();
				GameStateManager.ChangeGameState(GameState.InGame);
			}
		}
		else if (GameStateManager.CurrentState == GameState.AircraftTargetingMode)
		{
			if (IsBackPressed)
			{
				GameViewCamera.ChangeToGroundMode();
			}
		}
		else if (GameStateManager.CurrentState == GameState.SwitchingWeapons)
		{
			if (IsBackPressed)
			{
				GameStateManager.ChangeGameState(GameState.InGame);
			}
		}
		else if (GameStateManager.CurrentState == GameState.StageComplete)
		{
			if (IsMenuBackPressed)
			{
				GameStateManager.ChangeGameState(GameState.LevelStartingLoad);
				Application.LoadLevel(0);
			}
		}


		else if (GameStateManager.CurrentState == GameState.UnknownState)
		{
			Debug.LogWarning("GameState unknown. Some error occurred maybe");
		}

		// With no touches the tracked finger and its delta are cleared, so the camera-move getters
		// return zero.
		if (Input.touchCount < 1)
		{
			anyTouchFingerId = -1;
			anyTouchDelta = Vector2.zero;
		}
	}

	private void UpdateUsedFingers()
	{
		// Drops from UsedFingers the ids no longer on the screen, so such a finger can claim a
		// zoom tap again.
		var usingFingers = new List<int>(Input.touchCount);

		foreach (var touch in Input.touches)
		{
			usingFingers.Add(touch.fingerId);
		}

		for (int i = 0; i < UsedFingers.Count; i++)
		{
			if (usingFingers.Contains(UsedFingers[i]))
				continue;

			UsedFingers.RemoveAt(i);
		}
	}

	private void UpdateZoomControls()
	{
		if (Version.IsMobileOs)
		{
			foreach (Touch touch in Input.touches)
			{
				if (UsedFingers.Contains(touch.fingerId))
				{
					continue;
				}
				// Only the first unclaimed touch is examined. A single tap within 80 pixels of the
				// screen centre (compared squared, 6400) advances the zoom and claims the finger
				// so holding it does not zoom again.
				if (touch.tapCount == 1
					&& GuiManager.SqrOffsetFromScreenCenter(touch.position) < 80 * 80)
				{
					UsedFingers.Add(touch.fingerId);
					NextZoomState();
					break;
				}
				break;
			}
		}
		else if (Input.GetMouseButtonUp(1))
		{
			NextZoomState();
		}
	}

	private static int anyTouchFingerId = -1;
	private static Vector2 anyTouchDelta;

	private void UpdateTouchesDelta()
	{
		// A tracked finger that has lifted is released, so a finger still on the screen is adopted
		// below.
		if (!System.Array.Exists(Input.touches, touch => touch.fingerId == anyTouchFingerId))
		{
			anyTouchFingerId = -1;
		}
		for (int i = 0; i < Input.touchCount; i++)
		{
			var t = Input.GetTouch(i);
			// A newly adopted finger reports zero delta on its first frame; movement is reported
			// from the next frame.
			if (anyTouchFingerId == -1)
			{
				anyTouchFingerId = t.fingerId;
				anyTouchDelta = Vector3.zero;
			}
			else if (anyTouchFingerId == t.fingerId)
			{
				anyTouchDelta = t.deltaPosition;
				break;
			}
		}
	}

	private void UpdateHandlingControls()
	{
		if (Version.IsMobileOs)
		{
			if (IsAccelerometrInput)
			{
				mouseSpeedPixelsPerSecond = AccelerometerControl.GetAxises();
			}
			else
			{
				// Requires InitJoystick to have set joystick. Output is scaled by 0.3 and squared,
				// keeping its sign times the sensitivity's sign, for finer control near centre:
				// full deflection 1 gives 0.09, and -0.5 gives -0.0225.
				mouseSpeedPixelsPerSecond = new Vector2(joystick.Horizontal, joystick.Vertical) * 0.3f;
				mouseSpeedPixelsPerSecond.x *= mouseSpeedPixelsPerSecond.x * Mathf.Sign(mouseSpeedPixelsPerSecond.x) * Mathf.Sign(Sensetivity.x);
				mouseSpeedPixelsPerSecond.y *= mouseSpeedPixelsPerSecond.y * Mathf.Sign(mouseSpeedPixelsPerSecond.y) * Mathf.Sign(Sensetivity.y);

				if (joystick.FingerID >= 0)
				{
					// The joystick's finger is claimed so touches on it are not taken as zoom
					// taps.
					UsedFingers.Add(joystick.FingerID);
				}
			}
		}
		else
		{
			mouseSpeedPixelsPerSecond = new Vector2(Input.GetAxis("Horizontal"), -Input.GetAxis("Vertical"));
		}
	}

	private void UpdateFiringControls()
	{
		if (Version.IsMobileOs)
		{
			// Main fire is blocked while Tonnel.IsInTonnel is true; on mobile the secondary and
			// alternative flags are not updated here.
			IsFiringMainWeapon = !Tonnel.IsInTonnel && ButtonFire.isPressed;
		}
		else
		{
			IsFiringMainWeapon = Input.GetMouseButton(0) && !Tonnel.IsInTonnel;
			IsFiringSecondaryWeapon = Input.GetMouseButton(1);
			IsFiringAlternativeWeapon = Input.GetMouseButton(2);
		}
	}

	private void UpdatePauseControls()
	{
		if (IsMenuBackPressed)
		{
			GameStateManager.ChangeGameState(GameState.LevelStartingLoad);
			Application.LoadLevel(0);
		}
		// Back resumes play only when GuiManager reports no navigation queue.
		if (IsBackPressed
			&& !GuiManager.HaveNavigationQueue())
		{
			GameStateManager.ChangeGameState(GameState.InGame);
		}

	}

	private void UpdateWeaponChangeControls()
	{
		if (Input.GetKeyDown(KeyCode.Z))
		{
			WeaponManager.NextWeapon();
		}
		if (Input.GetKeyDown(KeyCode.X))
		{
			WeaponManager.PreviousWeapon();
		}
	}


	private void OnDestroy()
	{
		Release();
	}




}
