/*
 * Debug overlay that catalogues the geometry under RootGeometryTransforms and draws immediate-mode
 * controls beside per-object or per-material statistics. Init walks each root recursively, filling
 * Geometry (object to its GeomInfo) and MaterialsGeometry (shared material to the objects drawn
 * with it). OnGUI runs Init lazily while Instance is unset, then lays out the control column and
 * the statistics column in one horizontal group. Every GUI pass recounts the visible renderers and
 * their vertices and reports what share of the catalogued objects is visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiTest: UnityBehaviour
{
    /// <summary>
    /// Set only by Init; OnGUI reads null here as meaning the catalogue has not been built yet.
    /// </summary>
    static GuiTest Instance=null;
	Vector2 scroll;
	public GameObject SnowFx;
	public Transform[] RootGeometryTransforms;	
	public Shader[] CycleReplaceShaders;
	/// <summary>
	/// Keys are every object reached from the roots, with or without a renderer; MaterialsGeometry
	/// holds only objects whose renderer has a shared material.
	/// </summary>
	Dictionary<GameObject, GeomInfo>Geometry=new Dictionary<GameObject, GeomInfo>();
	Dictionary<Material, List<GameObject>>MaterialsGeometry=new Dictionary<Material, List<GameObject>>();
    
	/// <summary>
	/// Fresh dictionaries are created before collecting because the material lists are appended to
	/// without any duplicate check, so a Reinit that reused them would list objects again.
	/// </summary>
	void Init()
	{
		Geometry=new Dictionary<GameObject, GeomInfo>();	
		MaterialsGeometry=new Dictionary<Material, List<GameObject>>();
		foreach(Transform t in RootGeometryTransforms)
		{		
			RecursivelelyCollectObjects(t, 0, ref Geometry);
		}
		Instance=this;
	}
	
	/// <summary>
	/// The object deactivates itself first, yet the rest of Start still runs, so the catalogue is
	/// built before the overlay is ever shown.
	/// </summary>
	void Start()
	{
		gameObject.SetActive(false);
		if(RootGeometryTransforms==null)
		{
			Active(gameObject,false);
		}	
		Init();
	}
	
    bool lightOn;
    /// <summary>
    /// The skin's button and toggle fonts are saved first and written back after the layout.
    /// </summary>
    void OnGUI()
    {		
		if(Instance==null)
			Init();

        Font oldFontBtn = GUI.skin.button.font;
        Font oldFontTggl = GUI.skin.toggle.font;

        GUILayout.BeginHorizontal();

        {
            ControlButtons1();
            RenderStats2();
        }

        GUILayout.EndHorizontal();

        GUI.skin.button.font = oldFontBtn;
        GUI.skin.toggle.font = oldFontTggl;        
    }
	
    /// <summary>
    /// EdgeNorm and lightOn are not read by any shown method.
    /// </summary>
    bool EdgeNorm;
    /// <summary>
    /// Fog buttons write RenderSettings.fog directly, Reinit rebuilds the catalogue, and Hide me
    /// deactivates this object, which stops OnGUI until something else reactivates it.
    /// </summary>
    void ControlButtons1()
    {
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Fog off", GUILayout.Width(100), GUILayout.Height(30)))
        {
            RenderSettings.fog = false;
        }
        if (GUILayout.Button("Fog on", GUILayout.Width(100), GUILayout.Height(30)))
        {
            RenderSettings.fog = true;
        }
        GUILayout.EndHorizontal();
		if (GUILayout.Button("Reinit ", GUILayout.Width(100), GUILayout.Height(30)))
		{
			Init();
		}
		 if (GUILayout.Button("Hide me", GUILayout.Width(100), GUILayout.Height(30)))
        {
            gameObject.SetActive(false);
        }
        GUILayout.EndVertical();
    }

	float utilization;
	int vertscount;
	/// <summary>
	/// Index into toolbarStrings: 0 shows the per-object tree, 1 (the default) shows the
	/// per-material buttons.
	/// </summary>
	int toolBarSelection=1;
	string[] toolbarStrings = new string[] { "Per object", "Per Material"};
	
	/// <summary>
	/// vertscount and activeobj are reset and recounted on every GUI pass whichever mode is
	/// selected, counting only renderers currently visible to some camera.
	/// </summary>
	void RenderStats2()
	{
		vertscount=0;
		int activeobj=0;
		int allobjects=Geometry.Keys.Count;
		
		
		GUILayout.BeginVertical();
		toolBarSelection=GUILayout.Toolbar(toolBarSelection,toolbarStrings,GUILayout.Width(500),GUILayout.Height(28));

		scroll = GUILayout.BeginScrollView(scroll, GUILayout.Width(500));
		{
			// In per-object mode each row is indented 15 pixels per depth level, so an object
			// recorded at offset 2 is indented 30.
			foreach(KeyValuePair<GameObject, GeomInfo>pair in Geometry)
			{
				
				
				
				if(toolBarSelection==0)
				{
					GUILayout.BeginHorizontal();
					GUILayout.Space(15*pair.Value.offset);
				}
				// Objects without a renderer still count toward allobjects but never toward
				// activeobj.
				if(pair.Value.renderer!=null)
				{
					bool isVisible=pair.Value.renderer.isVisible;
					if(isVisible)
					{
						activeobj++;
						vertscount+=pair.Value.vertexCount;
					}
					if(toolBarSelection==0)
					{
						// The toggle's return value is not used, so it only displays the
						// visibility.
						GUILayout.Toggle(isVisible, pair.Key.name+":"+(pair.Value.isStaticBatch?" Static":"Dynamic"));
						GUILayout.Space(5);
						if(pair.Key.activeSelf)
						{					
							if(GUILayout.Button("Off",GUILayout.Width(25)))
								Active(pair.Key,false);
						}
						else 
						{
							if(GUILayout.Button("On",GUILayout.Width(25)))
								Active(pair.Key, true);
						}					
						GUILayout.Space(5);
						// Drawn as a button purely to show the vertex count in a fixed 50-pixel
						// cell.
						GUILayout.Button(pair.Value.vertexCount.ToString(),GUILayout.Width(50));
					}
				}
				else if(toolBarSelection==0 && pair.Key!=null)
					GUILayout.Label(pair.Key.name);
				
				if(toolBarSelection==0)
				{
					GUILayout.EndHorizontal();
				}
			}

			// Each material gets an off and an on button that switch all objects listed under it.
			if(toolBarSelection==1)
			{
				
				foreach(KeyValuePair<Material, List<GameObject>>pair in MaterialsGeometry)
				{
					GUILayout.BeginHorizontal();
					if(pair.Key!=null)
					{
						if(GUILayout.Button(pair.Key.name+" off",GUILayout.Width(125)))
						{
							ActivateObj(pair.Value,false);
						}
						if(GUILayout.Button(pair.Key.name+" on",GUILayout.Width(125)))
						{
							ActivateObj(pair.Value);
						}
					}
					GUILayout.EndHorizontal();
				}
			}
		}
		

		GUILayout.EndScrollView();
		
		
		GUILayout.EndVertical();
		
		GUILayout.Box(vertscount.ToString());
		
		// Percentage of catalogued objects with a visible renderer, for example 30 of 120 gives
		// 25; with an empty catalogue the float division is 0/0 and gives NaN.
		utilization=(float)activeobj/allobjects*100f;
		
		GUILayout.Box("Utilization:"+utilization.ToString()+" %");
 	}
	
	 /// <summary>
	 /// Geometry arrives through geom, but the material grouping is written straight to the
	 /// MaterialsGeometry field.
	 /// </summary>
	 void RecursivelelyCollectObjects(Transform parent, int offset, ref Dictionary <GameObject, GeomInfo>geom)
	{
        if (!geom.ContainsKey(parent.gameObject))
        {
            // GeomInfo captures the vertex count and static-batch flag at this moment, so later
            // mesh changes show only after Reinit.
            geom.Add(parent.gameObject, new GeomInfo(parent.renderer, parent.GetComponent<MeshFilter>(), offset));          
        }

        if (parent.gameObject.renderer != null && parent.gameObject.renderer.sharedMaterial != null)
        {
            if (MaterialsGeometry.ContainsKey(parent.gameObject.renderer.sharedMaterial))
            {
                MaterialsGeometry[parent.gameObject.renderer.sharedMaterial].Add(parent.gameObject);
            }
            else 
            {
                MaterialsGeometry.Add(parent.gameObject.renderer.sharedMaterial, new List<GameObject>() { parent.gameObject });
            }
        }
        for (int i = 0; i < parent.GetChildCount(); i++)
        {
            var child = parent.GetChild(i);
            // Children with their own children are recursed first at offset+1, where they record
            // themselves; the ContainsKey checks stop double entries in Geometry.
            if (child.GetChildCount() > 0)
            {
                RecursivelelyCollectObjects(child, offset + 1, ref geom);
            }

            if (!geom.ContainsKey(child.gameObject))
            {
                geom.Add(child.gameObject, new GeomInfo(child.renderer, child.GetComponent<MeshFilter>(), offset + 1));
            }

            if (child.gameObject.renderer != null && child.gameObject.renderer.sharedMaterial != null)
            {
                if (MaterialsGeometry.ContainsKey(child.gameObject.renderer.sharedMaterial))
                {
                    MaterialsGeometry[child.gameObject.renderer.sharedMaterial].Add(child.gameObject);
                }
                else
                {
                    MaterialsGeometry.Add(child.gameObject.renderer.sharedMaterial, new List<GameObject>() { child.gameObject });
                }
            }
        }
	}
	
	 /// <summary>
	 /// Draws the hierarchy under parent as rows indented 15 pixels per level, emitting a child's
	 /// descendants before the child itself, and returns the summed vertex count of rows whose
	 /// toggle reads true.
	 /// </summary>
	 int RecursivelelyView(Transform parent, int offsetlevel)
	{
		int retVal=0;

		for(int i =0;i<parent.GetChildCount();i++)
		{
			var child=parent.GetChild(i);
			if(child.GetChildCount()>0)
			{
				retVal+=RecursivelelyView(child, offsetlevel+1);
			}
			GUILayout.BeginHorizontal();
			GUILayout.Space(offsetlevel*15);
			if(child.renderer!=null)
			{
				if(GUILayout.Toggle(child.renderer.isVisible,child.name))
				{
					retVal+=child.GetComponent<MeshFilter>().mesh.vertexCount;
				}
			}
			else
			{
				GUILayout.Label(child.name);	
			}			
			GUILayout.EndHorizontal();
		}
		return retVal;
	}
	/// <summary>
	/// Activates by default; pass false to deactivate every object in the list.
	/// </summary>
	void ActivateObj(List<GameObject>objects, bool active=true)
	{
		foreach(var obj in objects)
		{
			Active(obj, active);
		}
	}
}
/// <summary>
/// Per-object snapshot taken during collection; vertexCount stays 0 without a mesh filter or shared
/// mesh, and isStaticBatch stays false without a renderer.
/// </summary>
class GeomInfo
{
	public GeomInfo (Renderer r, MeshFilter m, int o)
	{

        renderer = r;
        meshFilter = m;
		offset=o;
		if(m!=null && meshFilter.sharedMesh!=null)
         vertexCount = meshFilter.sharedMesh.vertexCount;
		if(r!=null)
         isStaticBatch = renderer.isPartOfStaticBatch;
	}

    public Renderer renderer { get; private set; }

    public MeshFilter meshFilter { get; private set; }

    public int offset { get; private set; }

    public int vertexCount { get; private set; }

    public bool isStaticBatch { get; private set; }
}
