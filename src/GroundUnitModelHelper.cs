using System.Collections.Generic;
using UnityEngine;
public class GroundUnitModelHelper {

	static Dictionary<UnitName, GameObject> LoadedModels = new Dictionary<UnitName,UnityEngine.GameObject>();

	public static GameObject GetGroundUnitModel(UnitName name) 
	{
		// Caches results, including null loads, so each prefab is loaded at most once per run.
		if (LoadedModels.ContainsKey(name)) 
			return LoadedModels[name];
		switch (name) 
		{ 
			case UnitName.Soldier:
				GameObject res = (GameObject)Resources.Load("Prefabs/GroundUnits/infantry");
				LoadedModels.Add(name, res);
				return res;
			case UnitName.Engineer:
				GameObject res1 = (GameObject)Resources.Load("Prefabs/GroundUnits/Engineer");
				LoadedModels.Add(name, res1);
				return res1;				
			case UnitName.Hummer:
				GameObject res2 = (GameObject)Resources.Load("Prefabs/GroundUnits/hummer");
				LoadedModels.Add(name, res2);
				return res2;
			case UnitName.LPTV7:
				GameObject res3 = (GameObject)Resources.Load("Prefabs/GroundUnits/LPTV7");
				LoadedModels.Add(name, res3);
				return res3;
			case UnitName.Abrams:
				GameObject res5 = (GameObject)Resources.Load("Prefabs/GroundUnits/Abrams");
				LoadedModels.Add(name, res5);
				return res5;
			case UnitName.M109:
				GameObject res6 = (GameObject)Resources.Load("Prefabs/GroundUnits/M109");
				LoadedModels.Add(name, res6);
				return res6;
			case UnitName.Destroyer:
				GameObject res7 = (GameObject)Resources.Load("Prefabs/GroundUnits/destroyer");
				LoadedModels.Add(name, res7);
				return res7;
			case UnitName.Gepard:
				GameObject res9 = (GameObject)Resources.Load("Prefabs/GroundUnits/Gepard");
				LoadedModels.Add(name, res9);
				return res9;
			case UnitName.Giant:
				GameObject res11 = (GameObject)Resources.Load("Prefabs/GroundUnits/GIANT");
				LoadedModels.Add(name, res11);
				return res11;
			case UnitName.Apache:
				// Apache is the only unit loaded from the Helicopters folder rather than
				// GroundUnits.
				GameObject res13 = (GameObject)Resources.Load("Prefabs/Helicopters/Apache");
				LoadedModels.Add(name, res13);
				return res13;
            default:
				// Unknown names are logged and return null without being cached, so they are
				// retried and logged again on every call.
				Debug.LogError("Error, given name \"" + name + "\" has no known prefabs");
				return null;
		}
	}
}
