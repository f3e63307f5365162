/*
 * Keeps a static registry of the turrets placed under a level's parent transform and handles which
 * one the player controls. Initialize fills the registry, selects sector 0 and subscribes to game
 * state changes, and the registry is cleared when a new level starts loading. Selecting a turret
 * hands the current weapon over with FastSwitchTurret, moves or attaches the camera to the new
 * turret's camera point, and calls Init on it. Lookups by sector return the first turret that
 * matches.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turret helpers.
/// </summary>
public class TurretHelper
{
	private static Turret selectedTurret;
	private static List<Turret> loadedTurrets = new List<Turret>();
	

	public static int LoadedTurretsCount
	{
		get { return loadedTurrets.Count; }
	}

	public static Turret SelectedTurret
	{
		get { return selectedTurret;  }
		private set
		{
			// Once a turret was selected, the camera moves through a tunnel to the new turret; the
			// first selection attaches the camera directly.
			if( selectedTurret != value )
			{
				if( selectedTurret != null )
				{
					if (selectedTurret.CurrentWeapon != null)
					{
						value.FastSwitchTurret(selectedTurret);
					}
					selectedTurret.IsSelected = false;
					GameViewCamera.TonnelMoveAndAttachToObject(value.CameraPointTransform);	
				}
				else
				{
					GameViewCamera.AttachToObject(value.CameraPointTransform);	
				}
				
				selectedTurret = value;
				selectedTurret.IsSelected = true;

				selectedTurret.Init();
			}
		}
	}

	public static bool TurretsWereLoaded
	{
		get { return loadedTurrets != null && loadedTurrets.Count > 0; }
	}

	/// <summary>
	/// Initialize turrets in a level.
	/// </summary>
	/// <param name="parentPlaces">Parent transform for turrets.</param>
	public static void Initialize( Transform parentPlaces )
	{
		loadedTurrets.Clear();
		InitPlacedTurrets(parentPlaces);

		// Init runs in InitPlacedTurrets, again when sector 0 is selected, and once more here, so
		// it must tolerate repeated calls.
		ReInitTurrets();
		
		// to be sure there is no double subscription
		GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
		GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
	}
	
	
	public static void ReInitTurrets()
	{
		foreach (Turret turret in loadedTurrets)
		{
			turret.Init();
		}
	}

	/// <summary>
	/// Selects turret having its sector + 1 equals to current turret sector.
	/// </summary>
	/// <param name="curSector">Current sector.</param>
	public static void SelectNextSectorTurret( int curSector )
	{
		// The achievement hook fires before the search, so it runs even when no next turret
		// exists; from sector 1 the search looks for sector 2.
		AchievementHelper.OnSetTurret();
		foreach( Turret turret in loadedTurrets )
		{
			if( turret.Sector == curSector + 1)
			{
				SelectedTurret = turret;
				return;
			}
		}
		Debug.LogError( "Can't select next turret. doesn't found turret with sector \"" + (curSector+1) + "\"" );
	}

	/// <summary>
	/// Selects turret having given sector.
	/// </summary>
	/// <param name="sector">Searched sector.</param>
	public static void SelectTurretSector( int sector, bool fast = false)
	{
		// A negative sector is clamped to 0.
		if( sector < 0 )
			sector = 0;
		
		foreach( Turret turret in loadedTurrets )
		{
			if( turret.Sector == sector)
			{
				// The fast path performs the same switch as the SelectedTurret setter but always
				// attaches the camera directly, without the tunnel move.
				if (fast)
				{
					if (selectedTurret != turret)
					{
						if (selectedTurret != null)
						{
							if (selectedTurret.CurrentWeapon != null)
							{
								turret.FastSwitchTurret(selectedTurret);
							}

							selectedTurret.IsSelected = false;
						}
							GameViewCamera.AttachToObject(turret.CameraPointTransform);
						selectedTurret = turret;
						selectedTurret.IsSelected = true;
						
						selectedTurret.Init();
					}
				}
				else
				{
					SelectedTurret = turret;
				}
				return;
			}
		}
		Debug.LogError( "Can't select turret sector \"" + sector + "\". Sector doesn't exist" );
	}

	/// <summary>
	/// Gets turret with given sector.
	/// </summary>
	/// <returns>The turret of sector.</returns>
	/// <param name="sector">Sector.</param>
	public static Turret GetTurretOfSector( int sector )
	{
		foreach( Turret turret in loadedTurrets )
		{
			if( turret.Sector == sector)
			{
				return turret;
			}
		}
		return null;
	}
	
	public static Dictionary<int, ObjectiveForEnemy> GetTurretsObjectives()
	{
		if( loadedTurrets.Count > 0)
		{
			Dictionary<int, ObjectiveForEnemy> result = new Dictionary<int, ObjectiveForEnemy>(loadedTurrets.Count);
			foreach (Turret turret in loadedTurrets) 
			{
				// Dictionary.Add throws if two turrets share a sector.
				result.Add(turret.Sector, turret.ThisObjectiveObject);
			}

			return result;
		}
		return null;
	}

	public static List<Turret> GetLoadedTurrets()
	{
		// Returns the live list, so changes by a caller also change the registry.
		return loadedTurrets;
	}

	/// <summary>
	/// Inits the placed turrets.
	/// </summary>
	/// <param name="parentPlaces">Parent places.</param>
	private static void InitPlacedTurrets( Transform parentPlaces )
	{
		if( parentPlaces == null )
		{
			Debug.LogError( "ERROR: Turrets places transform == null" );
			return;
		}
		for( int i = 0; i < parentPlaces.childCount; i++ )
		{
			Turret turret = parentPlaces.GetChild( i ).GetComponent<Turret>();
			if( turret != null )
			{
				turret.Init();
				loadedTurrets.Add( turret );
			}
		}
		if( loadedTurrets.Count > 0 )
		{
			SelectTurretSector( 0 );
		}
	}
	
	/// <summary>
	/// Handles the game state changed event.
	/// </summary>
	private static void GameStateManager_OnGameStateChanged()
	{
		// Clearing on LevelStartingLoad leaves no turrets from the old level registered.
		if( GameStateManager.CurrentState == GameState.LevelStartingLoad )
		{
			loadedTurrets.Clear();
		}
	}
}
