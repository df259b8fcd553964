/*
 * Turns a modeled aircraft hierarchy into a working aircraft. Builder code first registers child
 * objects through the addTo methods, each of which keeps a private ArrayList and a public array
 * copy. install then runs fixed steps over those arrays: it swaps engine meshes for engine
 * prefabs, loads sounds, spawns lights and cockpit instruments, assigns materials, adds the
 * reflection probe, light manager, shadow and autopilot, and finally filters the mesh list. The
 * steps depend on each other's results, so their order matters. At play start, Start moves the
 * cockpit panel objects under a shared canvas.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Most prefabs, materials and clips come from Resources paths under "AircraftCreator". Many steps
/// assume their arrays and referenced objects hold at least the entries they index or dereference.
/// </summary>
public class TGAircraftCreator : MonoBehaviour {
	/// <summary>
	/// Clip file names loaded from "AircraftCreator/Sounds/" in sounds(). The far and stage clips
	/// go to the three hidden sound objects, and engineOff and starter go to every registered
	/// turbine.
	/// </summary>
	public string Sound_far;
	public string Sound_stage1;
	public string Sound_stage2;
	
	public string Sound_engineOff;
	public string Sound_starter;
	
	/// <summary>
	/// These hidden sound objects need an AudioSource before sounds() runs. Of all of them, only
	/// soundSeatBelt and soundExplosion are checked for null there.
	/// </summary>
	[HideInInspector]
	public GameObject soundStage1;
	[HideInInspector]
	public GameObject soundStage2;
	[HideInInspector]
	public GameObject soundFar;
	
	/// <summary>
	/// Sizes the shadow in createShadow(). For example, 10 gives a camera orthographic size of 15
	/// and a shadow manager scale of 25.
	/// </summary>
	public float eixoDistancia;
		
	/// <summary>
	/// Each list pairs with the matching Vetor array. The install steps read the arrays, and only
	/// the chrome step tests its list for null before reading the array.
	/// </summary>
	private ArrayList lstEngines;
	private ArrayList lstLights;
	private ArrayList lstTurbines;
	private ArrayList lstCockpitPanel;
	private ArrayList lstRotatingWheels;
	private ArrayList lstGlass;
	private ArrayList lstCromo;
	private ArrayList lstMeshsAvioes;
	public GameObject[] lstEnginesVetor;
	public GameObject[] lstLightsVetor;
	public GameObject[] lstTurbinesVetor;
	public GameObject[] lstCockpitPanelVetor;
	public GameObject[] lstRotatingWheelsVetor;
	public GameObject[] lstGlassVetor;
	public GameObject[] lstCromoVetor;
	public GameObject[] lstMeshsAvioesVetor;
	
	/// <summary>
	/// Passed to every light's setFlareBig in lights().
	/// </summary>
	[HideInInspector]
	public float dist;
	
	[HideInInspector]
	public GameObject soundAirframestress;
	[HideInInspector]
	public GameObject soundRoll;
	[HideInInspector]
	public GameObject soundStall;
	[HideInInspector]
	public GameObject soundWindSounds;
	[HideInInspector]
	public GameObject soundPeopleScreaming;
	[HideInInspector]
	public GameObject soundPeopleTalking;
	[HideInInspector]
	public GameObject soundExplosion;
	[HideInInspector]
	public GameObject soundSeatBelt;
	
	/// <summary>
	/// Both are prefab references: lightAircraft is loaded in lights() and engineAircraft in
	/// engines(). Each is loaded before it is instantiated.
	/// </summary>
	private GameObject lightAircraft;
	private GameObject engineAircraft;
	
	/// <summary>
	/// Chooses the engine prefab in engines(). A value matching none of the four tested types
	/// leaves engineAircraft unassigned.
	/// </summary>
	public AircraftBuilder.EngineType engineTypeSelected;
	
	public Material materialCabine;
	public Material materialAirplane;
	public Material materialWheelPilot;
	
	public GameObject cabineLow;
	
	public Material materialExtra;
	
	public Material[] cockpitLights = new Material[2];
	
	/// <summary>
	/// Creates one PainelCanvas under the parent of the first panel object, at zero local position
	/// and rotation, then re-parents every panel object under it. This requires at least one entry
	/// in lstCockpitPanelVetor.
	/// </summary>
	void Start(){
		Transform painelTransform = lstCockpitPanelVetor [0].transform.parent;
		GameObject painelCanvasPrefab = (GameObject)Resources.Load ("AircraftCreator/CommonItens/PainelCanvas");
		GameObject instance = Instantiate (painelCanvasPrefab);
		instance.transform.parent = painelTransform;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localEulerAngles = Vector3.zero;
		for(int a=0;a<lstCockpitPanelVetor.Length;a++){
			lstCockpitPanelVetor[a].transform.parent = instance.transform;
		}
	}
	
	
	/// <summary>
	/// engines() must come before sounds(), because it registers the turbines whose clips sounds()
	/// sets. meshAvioesAssociation() runs last, so setLightProbeAndManager() still sees the
	/// unfiltered mesh list.
	/// </summary>
	public void install(){
		
		engines();
		sounds();
		lights();
		cockpit();
		wheelPilotGlassMaterials();
		setLightProbeAndManager();
		createShadow();
		
		gameObject.AddComponent<TGAutoPilot>();
		meshAvioesAssociation();
		
	}
	
	/// <summary>
	/// Keeps only entries whose renderer material name contains materialAirplane's name. Entries
	/// with no renderer are dropped, and a renderer with a null material is kept. Play mode reads
	/// .material, whose instanced name carries a " (Instance)" suffix, hence the substring test.
	/// Edit mode reads sharedMaterial so no material instances are created.
	/// </summary>
	private void meshAvioesAssociation(){
		for(int a=0;a<lstMeshsAvioesVetor.Length;a++){
			GameObject obj = lstMeshsAvioesVetor[a];
			MeshRenderer mr =  obj.GetComponent<MeshRenderer>();
			SkinnedMeshRenderer skinmr = obj.GetComponent<SkinnedMeshRenderer>();
			if(mr == null && skinmr == null){
				lstMeshsAvioesVetor[a] = null;
				continue;
			}
			
			if(mr != null){
				if(Application.isPlaying){
					if(mr.material != null){
						if(mr.material.name.IndexOf(materialAirplane.name)<0){
							lstMeshsAvioesVetor[a] = null;
						}
					}
				}else{
					if(mr.sharedMaterial != null){
						if(mr.sharedMaterial.name.IndexOf(materialAirplane.name)<0){
							lstMeshsAvioesVetor[a] = null;
						}
					}
				}
			}else if(skinmr != null){
				if(Application.isPlaying){
					if(skinmr.material != null){
						if(skinmr.material.name.IndexOf(materialAirplane.name)<0){
							lstMeshsAvioesVetor[a] = null;
						}
					}
				}else{
					if(skinmr.sharedMaterial != null){
						if(skinmr.sharedMaterial.name.IndexOf(materialAirplane.name)<0){
							lstMeshsAvioesVetor[a] = null;
						}
					}
				}
			}
		}
		// Compacts the array by dropping nulls. For example, [A, null, B] becomes the list [A, B]
		// and then a new array of length 2.
		lstMeshsAvioes = new ArrayList();
		for(int a=0;a<lstMeshsAvioesVetor.Length;a++){
			if(lstMeshsAvioesVetor[a] != null){
				lstMeshsAvioes.Add(lstMeshsAvioesVetor[a]);
			}
		}
		lstMeshsAvioesVetor = new GameObject[lstMeshsAvioes.Count];
		for(int a = 0; a<lstMeshsAvioesVetor.Length;a++){
			lstMeshsAvioesVetor[a] = (GameObject)lstMeshsAvioes[a];
		}
	}
	
	/// <summary>
	/// Places a shadow prefab at the aircraft origin. Its camera and ShadowManager are sized from
	/// eixoDistancia.
	/// </summary>
	public void createShadow(){
		
		GameObject shadowPrefab = (GameObject)Resources.Load("AircraftCreator/CommonItens/AircraftShadow");
		GameObject instance = Instantiate(shadowPrefab);
		instance.transform.parent = gameObject.transform;
		instance.transform.localEulerAngles = new Vector3(0,0,0);
		instance.transform.localPosition = new Vector3(0,0,0);
		
		Camera cam = instance.GetComponentInChildren<Camera>();
		cam.orthographicSize = this.eixoDistancia * 1.5f;
		
		ShadowManager shadowManager = instance.GetComponentInChildren<ShadowManager>();
		float sca = eixoDistancia * 2.5f;
		shadowManager.transform.localScale = new Vector3(sca,sca,sca);
		
		//remove rotating wheels...
		GameObject objAircraft = GetComponentInChildren<TGDestroyAircraft>().gameObject;
		int len = objAircraft.transform.childCount;
			
		for(int a=0;a<len;a++){
			GameObject obj = objAircraft.transform.GetChild(a).gameObject;
			
			RotatingWheels rw = obj.GetComponent<RotatingWheels>();
			if(rw != null){
				// Destroy is deferred and works only in play mode, so edit mode uses
				// DestroyImmediate.
				if(Application.isPlaying)
					Destroy(rw);
				else
					DestroyImmediate(rw);
			}
				
			MeshRenderer mr = obj.GetComponent<MeshRenderer>();
			if(mr != null){
				// Setting a one-slot array first collapses a multi-material mesh to a single slot,
				// which then gets the airplane material.
				mr.materials = new Material[1];
				mr.material = materialAirplane;
			}
		}
	}
	
	/// <summary>
	/// Puts the reflection probe 10 units above the "Cog" child; if no such child exists, Find
	/// returns null and the probe is left without a parent. Cabine references are matched by
	/// trimmed, lower-cased name, and the last match wins.
	/// </summary>
	public void setLightProbeAndManager(){
		Transform parentProbe = gameObject.transform.Find("Cog");
		GameObject reflectionProbePrefab = (GameObject)Resources.Load("AircraftCreator/CommonItens/AircraftReflectionProbe");
		GameObject instance = Instantiate(reflectionProbePrefab);
		instance.transform.parent = parentProbe;
		instance.transform.localEulerAngles = Vector3.zero;
		instance.transform.localPosition = new Vector3(0,10,0);
		TGLightManager tgLight = gameObject.AddComponent<TGLightManager>();
		tgLight.materialAviao = materialAirplane;
		for(int a=0;a<lstMeshsAvioesVetor.Length;a++){
			if(lstMeshsAvioesVetor[a].name.ToLower().Trim() == "cabine"){
				tgLight.cabine = lstMeshsAvioesVetor[a];
			}
			if(lstMeshsAvioesVetor[a].name.ToLower().Trim() == "cabine_low"){
				tgLight.cabineLow = lstMeshsAvioesVetor[a];
			}
		}
	}
	
	/// <summary>
	/// Shared pattern of the addTo methods: create the list on first use, append without any
	/// duplicate check, then rebuild the whole public array from the list. Each call therefore
	/// costs time proportional to the list length.
	/// </summary>
	public void addToMeshAvioes(GameObject obj){
		if(lstMeshsAvioes == null){
			lstMeshsAvioes = new ArrayList();
		}
		lstMeshsAvioes.Add(obj);
		lstMeshsAvioesVetor = new GameObject[lstMeshsAvioes.Count];
		for(int a = 0; a<lstMeshsAvioesVetor.Length;a++){
			lstMeshsAvioesVetor[a] = (GameObject)lstMeshsAvioes[a];
		}
	}
	
	/// <summary>
	/// engines() calls this once per engine instance, and sounds() later reads the resulting array.
	/// </summary>
	public void addToTurbines(GameObject obj){
		if(lstTurbines == null){
			lstTurbines = new ArrayList();
		}
		lstTurbines.Add(obj);
		lstTurbinesVetor = new GameObject[lstTurbines.Count];
		for(int a = 0; a<lstTurbinesVetor.Length;a++){
			lstTurbinesVetor[a] = (GameObject)lstTurbines[a];
		}
	}
	
	public void addToLights(GameObject obj){
		if(lstLights == null){
			lstLights = new ArrayList();
		}
		lstLights.Add(obj);
		lstLightsVetor = new GameObject[lstLights.Count];
		for(int a = 0; a<lstLightsVetor.Length;a++){
			lstLightsVetor[a] = (GameObject)lstLights[a];
		}
	}

	public void addToEngines(GameObject obj){
		if(lstEngines == null){
			lstEngines = new ArrayList();
		}
		lstEngines.Add(obj);
		lstEnginesVetor = new GameObject[lstEngines.Count];
		for(int a = 0; a<lstEnginesVetor.Length;a++){
			lstEnginesVetor[a] = (GameObject)lstEngines[a];
		}
	}
	
	public void addToCockpitPainel(GameObject obj){
		if(lstCockpitPanel == null)
			lstCockpitPanel = new ArrayList();
		
		lstCockpitPanel.Add(obj);
		lstCockpitPanelVetor = new GameObject[lstCockpitPanel.Count];
		for(int a = 0; a<lstCockpitPanelVetor.Length;a++){
			lstCockpitPanelVetor[a] = (GameObject)lstCockpitPanel[a];
		}
	}
	
	public void addToRotatingWheels(GameObject obj){
		if(lstRotatingWheels == null){
			lstRotatingWheels = new ArrayList();
		}
		lstRotatingWheels.Add(obj);
		lstRotatingWheelsVetor = new GameObject[lstRotatingWheels.Count];
		for(int a = 0; a<lstRotatingWheelsVetor.Length;a++){
			lstRotatingWheelsVetor[a] = (GameObject)lstRotatingWheels[a];
		}
	}
	
	public void addToGlass(GameObject obj){
		if(lstGlass == null){
			lstGlass = new ArrayList();
		}
		lstGlass.Add(obj);
		lstGlassVetor = new GameObject[lstGlass.Count];
		for(int a = 0; a<lstGlassVetor.Length;a++){
			lstGlassVetor[a] = (GameObject)lstGlass[a];
		}
	}
	
	public void addToCromo(GameObject obj){
		if(lstCromo == null){
			lstCromo = new ArrayList();
		}
		lstCromo.Add(obj);
		lstCromoVetor = new GameObject[lstCromo.Count];
		for(int a = 0; a<lstCromoVetor.Length;a++){
			lstCromoVetor[a] = (GameObject)lstCromo[a];
		}
	}
	
	/// <summary>
	/// Activates cabineLow and remembers its own material. It paints it and all its descendants
	/// with materialWheelPilot (GetComponentsInChildren includes the object itself), then restores
	/// the root's material, so only descendants keep the pilot material. Afterwards, wheels, glass
	/// and chrome get their shared Resources materials.
	/// </summary>
	private void wheelPilotGlassMaterials(){
		cabineLow.SetActive(true);
		MeshRenderer mr = cabineLow.GetComponent<MeshRenderer>();
		SkinnedMeshRenderer smr = null;
		Material mat = null;
		if(mr != null){
			if(Application.isPlaying)
				mat = mr.material;
			else
				mat = mr.sharedMaterial;
		}else{
			smr = cabineLow.GetComponent<SkinnedMeshRenderer>();
			if(smr != null){
				if(Application.isPlaying)
					mat = smr.material;
				else
					mat = smr.sharedMaterial;
			}
		}
		
		MeshRenderer[] renders = cabineLow.GetComponentsInChildren<MeshRenderer>();
		for(int a=0;a<renders.Length;a++){
			renders[a].material = materialWheelPilot;
		}
		SkinnedMeshRenderer[] smrs = cabineLow.GetComponentsInChildren<SkinnedMeshRenderer>();
		for(int a=0;a<smrs.Length;a++){
			smrs[a].material = materialWheelPilot;
		}
		
		if(mr != null){
			mr.material = mat;
		}else if(smr != null){
			smr.material = mat;
		}
		
		Material matWheel = (Material)Resources.Load("AircraftCreator/CommonItens/WheelMaterial");
		for(int a = 0; a<lstRotatingWheelsVetor.Length;a++){
			GameObject obj = lstRotatingWheelsVetor[a];
			setMaterialTo(obj, matWheel);
		}
		Material glass = (Material)Resources.Load("AircraftCreator/CommonItens/Glass");
		for(int a = 0; a<lstGlassVetor.Length;a++){
			GameObject obj = lstGlassVetor[a];
			setMaterialTo(obj, glass);
		}
		if(lstCromo != null){
			Material cromo = (Material)Resources.Load("AircraftCreator/CommonItens/Cromo");
			for(int a = 0; a<lstCromoVetor.Length;a++){
				GameObject obj = lstCromoVetor[a];
				setMaterialTo(obj, cromo);
			}
		}
	}
	
	
	/// <summary>
	/// Expects obj to carry a MeshRenderer, or otherwise a SkinnedMeshRenderer. It collapses the
	/// renderer to one material slot, using instanced properties in play mode and shared ones in
	/// edit mode.
	/// </summary>
	private void setMaterialTo(GameObject obj, Material mat){
		MeshRenderer mr = obj.GetComponent<MeshRenderer>();
		if(mr == null){
			SkinnedMeshRenderer smr = obj.GetComponent<SkinnedMeshRenderer>();
			if(Application.isPlaying){
				smr.materials = new Material[1];
				smr.material = mat;
			}else{
				smr.sharedMaterials = new Material[1];
				smr.sharedMaterial = mat;
			}
		}else{
			if(Application.isPlaying){
				mr.materials = new Material[1];
				mr.material = mat;
			}else{
				mr.sharedMaterials = new Material[1];
				mr.sharedMaterial = mat;
			}
		}
	}
	
	/// <summary>
	/// Replaces each panel mesh with a UI instrument prefab, sized to the mesh's bounds.
	/// </summary>
	private void cockpit(){
		
		for(int a=0;a<lstCockpitPanelVetor.Length;a++){
			GameObject obj = lstCockpitPanelVetor[a];
			bool altimetro2 = obj.name.IndexOf(BuilderVARIABLES.BOEING_ALT_SPEED)>=0;
			bool compass2 = obj.name.IndexOf(BuilderVARIABLES.BOEING_COMPASS)>=0;
			bool digital2 = obj.name.IndexOf(BuilderVARIABLES.BOEING_DIGITAL)>=0;
			bool engine2 = obj.name.IndexOf(BuilderVARIABLES.BOEING_ENGINE)>=0;
			bool radio2 = obj.name.IndexOf(BuilderVARIABLES.BOEING_RADIO)>=0;
			
			bool altimetro = obj.name.IndexOf(BuilderVARIABLES.CSA_ALTIMETER)>=0;
			bool compass = obj.name.IndexOf(BuilderVARIABLES.CSA_COMPASS)>=0 && obj.name.IndexOf(BuilderVARIABLES.CSA_COMPASS_MINI)<0;
			bool compassMini = obj.name.IndexOf(BuilderVARIABLES.CSA_COMPASS_MINI)>=0;
			bool csaVertical = obj.name.IndexOf(BuilderVARIABLES.CSA_VERTICAL)>=0;
			bool csaInc = obj.name.IndexOf(BuilderVARIABLES.CSA_INC)>=0;
			bool csaRoll = obj.name.IndexOf(BuilderVARIABLES.CSA_ROLL)>=0;
			bool speed = obj.name.IndexOf(BuilderVARIABLES.CSA_SPEED)>=0;
			
			bool altSpeedLearjet = obj.name.IndexOf(BuilderVARIABLES.LEARJET_ALT_SPEED)>=0;
			bool learjetGpsEngine = obj.name.IndexOf(BuilderVARIABLES.LEARJET_GPS_ENGINE)>=0;
			
			// First match wins, in the order written, and any unmatched name falls back to
			// CSA_SPEED. A name containing CSA_COMPASS_MINI counts as mini even when it also
			// contains CSA_COMPASS.
			string lab = altimetro2?"BOEING_ALT_SPEED":compass2?"BOEING_COMPASS":digital2?"BOEING_DIGITAL":engine2?"BOEING_ENGINE":
				radio2?"BOEING_RADIO":altimetro?"CSA_ALTIMETER":compass?"CSA_COMPASS":compassMini?"CSA_COMPASS_MINI":
					csaVertical?"CSA_VERTICAL":csaInc?"CSA_INC":csaRoll?"CSA_ROLL":speed?"CSA_SPEED":altSpeedLearjet?"LEARJET_ALT_SPEED":
					learjetGpsEngine?"LEARJET_GPS_ENGINE":"CSA_SPEED";
			
			
			
			GameObject other = Instantiate((GameObject)Resources.Load("AircraftCreator/CommonItens/"+lab));
			
			obj.transform.localEulerAngles = new Vector3(obj.transform.localEulerAngles.x, 0, obj.transform.localEulerAngles.z);
			Transform originalParentTransform = obj.transform.parent;
			// Detaches the panel and divides its scale by scale.x so x becomes 1. For example,
			// (2,4,2) becomes (1,2,1).
			obj.transform.parent = null;
			float fator = 1f/obj.transform.localScale.x;
			obj.transform.localScale = new Vector3(obj.transform.localScale.x*fator, obj.transform.localScale.y*fator, obj.transform.localScale.z*fator);
			
			// The collider exists only to measure world bounds. It is destroyed below, together
			// with the renderer and filter, so only the instrument is left visible.
			BoxCollider col = obj.AddComponent<BoxCollider>();
			
			other.transform.SetParent(obj.transform, false);
			other.transform.localPosition = Vector3.zero;
			RectTransform rect = other.GetComponent<RectTransform>();
			// Ratio of mesh size to rect size. For example, bounds 0.5 wide over a rect 100 wide
			// gives 0.005. After normalization scale.x is 1, so the x multiplication leaves this
			// value unchanged.
			float escalaDirect = col.bounds.size.x/rect.rect.width;
			float escalaOther = col.bounds.size.y/rect.rect.height;
			// Appends the width ratio to the object's name as text.
			obj.name = obj.name+(escalaDirect);
			escalaDirect *= obj.transform.localScale.x;
			escalaOther *= obj.transform.localScale.y;
			// If the bounds are deeper in z than tall in y, height is taken from z and the canvas
			// is flipped 180 degrees on X. Otherwise y is used and the canvas is turned 180
			// degrees on Y and Z.
			if(col.bounds.size.y < col.bounds.size.z){
				
				escalaOther = col.bounds.size.z/rect.rect.height;
				escalaOther *= obj.transform.localScale.z;
				
				rect.localEulerAngles = new Vector3(180,0,0);
			}else{
				rect.localEulerAngles = new Vector3(360,180,180);
			}
			
			rect.localScale = new Vector3(escalaDirect, escalaOther, 1);
			
			
			
			PainelCockpit otherHolder = other.GetComponent<PainelCockpit>();
			otherHolder.aircraft = gameObject;
			otherHolder.isOnCockpit = true;
			
			
			// Restores the old parent and multiplies by the original scale.x. For uniform scale
			// this returns the original size, for example 2 to 1 and back to 2.
			obj.transform.parent = originalParentTransform;
			
			float fatorInv = 1/fator;
			obj.transform.localScale = new Vector3(obj.transform.localScale.x*fatorInv, obj.transform.localScale.y*fatorInv, obj.transform.localScale.z*fatorInv);
			
			MeshRenderer mr =  col.GetComponent<MeshRenderer>();
			MeshFilter mf = col.GetComponent<MeshFilter>();
			
			DestroyImmediate(col);
			DestroyImmediate(mr);
			DestroyImmediate(mf);
		}
		
	}

	/// <summary>
	/// Maps engineTypeSelected to an engine prefab, then replaces each engine mesh with an instance
	/// sized from that mesh.
	/// </summary>
	private void engines(){
		if(engineTypeSelected == AircraftBuilder.EngineType.Turbina){
			engineAircraft = (GameObject)Resources.Load("AircraftCreator/CommonItens/ENGINE_TURBINE");
		}
		if(engineTypeSelected == AircraftBuilder.EngineType.Helice){
			engineAircraft = (GameObject)Resources.Load("AircraftCreator/CommonItens/ENGINE_HELICE2");
		}
		if(engineTypeSelected == AircraftBuilder.EngineType.Helice3){
			engineAircraft = (GameObject)Resources.Load("AircraftCreator/CommonItens/ENGINE_HELICE3");
		}
		if(engineTypeSelected == AircraftBuilder.EngineType.TurbinaJato){
			engineAircraft = (GameObject)Resources.Load("AircraftCreator/CommonItens/ENGINE_JET");
		}
		
		for(int a=0;a<lstEnginesVetor.Length;a++){
			GameObject obj = lstEnginesVetor[a];
			
			Transform originalParentTransform = obj.transform.parent;
			obj.transform.parent = null;
			// The radius comes from a temporary CircleCollider2D measured at unit scale, plus 0.1
			// margin. For example, 1.4 gives a uniform instance scale of 1.5.
			obj.transform.localScale = new Vector3(1,1,1);
			CircleCollider2D cc = obj.AddComponent<CircleCollider2D>();
			float radius = cc.radius + 0.1f;
			DestroyImmediate(cc);
			
			GameObject instance = Instantiate(engineAircraft);
			TurbineManager turbineManager = instance.GetComponent<TurbineManager>();
			turbineManager.axis = new Vector3(0 , 0, 1);
			turbineManager.engineManager = GetComponent<TGEnginesManager>();
			
			// Registers the turbine so that sounds() can set its turning-off and starter clips.
			addToTurbines(turbineManager.gameObject);
			
			instance.transform.localScale = new Vector3(radius, radius, radius);
			// The engine object is unparented at unit scale here, so the instance's local scale
			// equals the radius. Re-parenting the engine object keeps its world transform, so it
			// stays at world scale 1 under its old parent.
			instance.transform.parent = obj.transform;
			
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localEulerAngles = Vector3.zero;
			obj.transform.parent = originalParentTransform;
			
			removeMeshRenderAndFilter(obj);
			
			
		}
	}
	
	/// <summary>
	/// Removes whichever of the two components exist and ignores missing ones.
	/// </summary>
	public void removeMeshRenderAndFilter(GameObject obj){
		MeshFilter mf = obj.GetComponent<MeshFilter>();
		MeshRenderer mr =  obj.GetComponent<MeshRenderer>();
		if(mf != null)
			DestroyImmediate(mf);
		if(mr != null)
			DestroyImmediate(mr);
	}
	
	
	private void createTrail( Transform trailParent, string trailName, Material matTrail){
	}
	
	/// <summary>
	/// One CanvasLight instance hangs under the first light object, so at least one light must be
	/// registered. Names are matched case-insensitively as substrings, and a single object can
	/// match several light types.
	/// </summary>
	public void lights(){
		
		GameObject lightCanvasPrefab = (GameObject)Resources.Load("AircraftCreator/CommonItens/CanvasLight");
		GameObject instance = Instantiate(lightCanvasPrefab);
		instance.transform.parent = lstLightsVetor[0].transform;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localEulerAngles = Vector3.zero;
		
		lightAircraft = (GameObject)Resources.Load("AircraftCreator/Lights/AIRCRAFT_LIGHT_OPTIMIZED");
		Material matWhite = (Material)Resources.Load("AircraftCreator/CommonItens/WhiteTrail");
		for(int a=0;a<lstLightsVetor.Length;a++){
			GameObject obj = lstLightsVetor[a];
			if(obj.name.ToLower().Trim().IndexOf(BuilderVARIABLES.LIGHT_GREEN.ToLower().Trim()) >= 0 ){
				// Green and red lights also get a strobe blink light. Both the colored light and
				// the blink project on the floor.
				GameObject lightInstanceGreen = createLight(obj, BuilderVARIABLES.LIGHT_GREEN, dist, false, true, instance.transform);
				createLight(obj, BuilderVARIABLES.LIGHT_BLINK, dist, true, true, instance.transform);
				createTrail(lightInstanceGreen.transform, "TRAIL_RIGHT", matWhite);

			}
			if(obj.name.ToLower().Trim().IndexOf(BuilderVARIABLES.LIGHT_RED.ToLower().Trim()) >= 0 ){
				GameObject lightInstance = createLight(obj, BuilderVARIABLES.LIGHT_RED, dist, false, true, instance.transform);
				createLight(obj, BuilderVARIABLES.LIGHT_BLINK, dist, true, true, instance.transform);
				createTrail(lightInstance.transform, "TRAIL_LEFT", matWhite);
			}
			if(obj.name.ToLower().Trim().IndexOf(BuilderVARIABLES.LIGHT_FAROL.ToLower().Trim()) >= 0 ){
				createLight(obj, BuilderVARIABLES.LIGHT_FAROL, dist, false, false, instance.transform);
			
			}
			if(obj.name.ToLower().Trim().IndexOf(BuilderVARIABLES.LIGHT_BLINK.ToLower().Trim()) >= 0 ){
				createLight(obj, BuilderVARIABLES.LIGHT_BLINK, dist,false, false, instance.transform);
			}
			if(obj.name.ToLower().Trim().IndexOf(BuilderVARIABLES.LIGHT_TRANSPONDER.ToLower().Trim()) >= 0 ){
				createLight(obj, BuilderVARIABLES.LIGHT_TRANSPONDER, dist,false, false, instance.transform);
			}
			if(obj.name.ToLower().Trim().IndexOf(BuilderVARIABLES.LIGHT_WHITE.ToLower().Trim()) >= 0 ){
				createLight(obj, BuilderVARIABLES.LIGHT_WHITE, dist,false, false, instance.transform);
			}
		}
		
	}
	
	/// <summary>
	/// Matches objMesh's position via setToSamePosition, then re-parents to the canvas keeping that
	/// world pose. It scales the result to 0.08 relative to the canvas.
	/// </summary>
	private GameObject createLight(GameObject objMesh, string name, float dist, bool isStrobe, bool projectOnFloor, Transform canvas){
		GameObject instance = Instantiate(lightAircraft);
		instance.name = name;
		removeChavesFromName(instance);
		instance.transform.parent = objMesh.transform;
		setToSamePosition(instance, objMesh);
		LightBlinking lightBlink = instance.GetComponentInChildren<LightBlinking>();
		if(lightBlink == null)
			lightBlink = instance.GetComponent<LightBlinking>();
		lightBlink.isStrobe = isStrobe;
		lightBlink.projectOnFloor = projectOnFloor;
		lightBlink.setFlareBig(dist);
		instance.transform.parent = canvas;
		
		instance.GetComponent<RectTransform>().localScale = new Vector3(0.08f, 0.08f, 0.08f);
		
		return instance;
	}
	
	/// <summary>
	/// Needs an AudioSource on each referenced sound object, and a FlapManager, GearManager and
	/// ReverseManager on this same object.
	/// </summary>
	public void sounds(){
		
		soundFar.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/"+Sound_far);
		soundStage1.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/"+Sound_stage1);
		soundStage2.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/"+Sound_stage2);
		
		AudioClip turningOff = (AudioClip)Resources.Load("AircraftCreator/Sounds/"+Sound_engineOff);
		AudioClip startingTurbine = (AudioClip)Resources.Load("AircraftCreator/Sounds/"+Sound_starter);
		// Only turbines registered by engines() are covered, so this loop must run after it.
		for(int a=0;a<lstTurbinesVetor.Length;a++){
			GameObject obj = lstTurbinesVetor[a];
			TurbineManager turbineManager = obj.GetComponent<TurbineManager>();
			turbineManager.turningOff.clip = turningOff;
			turbineManager.starter.clip = startingTurbine;
		}
		
		if(soundSeatBelt != null)  soundSeatBelt.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_SeatBelt");
		if(soundExplosion != null)  soundExplosion.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_Explosion");
		
		soundPeopleTalking.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_PeopleTalking");
		soundPeopleScreaming.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_PeopleScreaming");
		soundWindSounds.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_WindSounds");
		soundRoll.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_PlaneRoll");
		soundAirframestress.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/TG_AirframeStress");
		
		AudioClip flapDingSound = (AudioClip)Resources.Load("AircraftCreator/Sounds/B747_DingSound");
		
		FlapManager flapManager = GetComponent<FlapManager>();
		flapManager.flapSound.clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/B747_FlapSound"); 
		flapManager.dingSound.clip = flapDingSound;
		
		GearManager gearManager = GetComponent<GearManager>();
		gearManager.gearSound.clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/B747_GearSound");
		
		ReverseManager reverseManager = GetComponent<ReverseManager>();
		reverseManager.reverseSound.clip = (AudioClip)Resources.Load("AircraftCreator/Sounds/B747_ReverseSound");
		

	}
	
	/// <summary>
	/// Parenting to baseObj and zeroing locals copies its world position and rotation. Re-parenting
	/// to the aircraft root and zeroing the rotation then aligns rotation with the aircraft while
	/// keeping the position. Finally, the original parent is restored without moving the object.
	/// </summary>
	private void setToSamePosition(GameObject toMove, GameObject baseObj){
		Transform originalParentTransform = toMove.transform.parent;
		toMove.transform.parent = baseObj.transform;
		toMove.transform.localPosition = Vector3.zero;
		toMove.transform.localEulerAngles = Vector3.zero;
		toMove.transform.parent = transform;
		toMove.transform.localEulerAngles = Vector3.zero;
		toMove.transform.parent = originalParentTransform;
	}
	
	/// <summary>
	/// Strips all square brackets, so "[A]" becomes "A". It writes the name back to obj and also
	/// returns it.
	/// </summary>
	private string removeChavesFromName(GameObject obj){
		obj.name = obj.name.Replace("[", string.Empty);
		obj.name = obj.name.Replace("]", string.Empty);
		return obj.name;
	}
}
