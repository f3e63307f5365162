using UnityEngine;

public class Radar : UnityBehaviour
{
	public Material 	radarMaterial;
	
	
	// Use this for initialization
	void Start ()
	{
		// The material shares a single texture instance, refreshed every frame in Update.
		radarMaterial.mainTexture = RadarProcTexture.Instance;
	}

	// Update is called once per frame
	void Update ()
	{
		RadarProcTexture.UpdateTexture();
	}
}
