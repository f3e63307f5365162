/*
 * Returns the prefab for each unit type, loading it through Resources.Load on the first request
 * and keeping it in a static cache for later calls. The result of the load is cached whatever it
 * is. A type with no known path logs an error and is not cached, so each request for it logs
 * again. Apache loads from the helicopter folder, unlike the other types.
 */
using System.Collections.Generic;
using UnityEngine;
public class GroundUnitModelHelper {

	static Dictionary<UnitName, GameObject> LoadedModels = new Dictionary<UnitName,UnityEngine.GameObject>();

	public static GameObject GetGroundUnitModel(UnitName name) 
	{
		if (LoadedModels.ContainsKey(name)) 
			return LoadedModels[name];
		switch (name) 
		{ 
			case UnitName.Soldier:
				GameObject infantry = (GameObject)Resources.Load("Prefabs/GroundUnits/infantry");
				LoadedModels.Add(name, infantry);
				return infantry;
			case UnitName.Engineer:
				GameObject engineer = (GameObject)Resources.Load("Prefabs/GroundUnits/Engineer");
				LoadedModels.Add(name, engineer);
				return engineer;				
			case UnitName.Hummer:
				GameObject hummer = (GameObject)Resources.Load("Prefabs/GroundUnits/hummer");
				LoadedModels.Add(name, hummer);
				return hummer;
			case UnitName.LPTV7:
				GameObject lptv7 = (GameObject)Resources.Load("Prefabs/GroundUnits/LPTV7");
				LoadedModels.Add(name, lptv7);
				return lptv7;
			case UnitName.Abrams:
				GameObject abrams = (GameObject)Resources.Load("Prefabs/GroundUnits/Abrams");
				LoadedModels.Add(name, abrams);
				return abrams;
			case UnitName.M109:
				GameObject m109 = (GameObject)Resources.Load("Prefabs/GroundUnits/M109");
				LoadedModels.Add(name, m109);
				return m109;
			case UnitName.Destroyer:
				GameObject destroyer = (GameObject)Resources.Load("Prefabs/GroundUnits/destroyer");
				LoadedModels.Add(name, destroyer);
				return destroyer;
			case UnitName.Gepard:
				GameObject gepard = (GameObject)Resources.Load("Prefabs/GroundUnits/Gepard");
				LoadedModels.Add(name, gepard);
				return gepard;
			case UnitName.Giant:
				GameObject giant = (GameObject)Resources.Load("Prefabs/GroundUnits/GIANT");
				LoadedModels.Add(name, giant);
				return giant;
			case UnitName.Apache:
				GameObject apache = (GameObject)Resources.Load("Prefabs/Helicopters/Apache");
				LoadedModels.Add(name, apache);
				return apache;
            default:
				Debug.LogError("Error, given name \"" + name + "\" has no known prefabs");
				return null;
		}
	}
}
