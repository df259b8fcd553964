/*
 * Builds a flight path of ring positions and keeps a small pool of visible rings stepping along
 * it. The path either runs from the origin city toward a point near the far edge of the ground in
 * the destination's direction, or ends on the destination runway. GenerateRingsPositions and
 * GenerateLandingPositions clear the old path, append takeoff, climb, agent-steered cruise and
 * approach legs, set each point's rotation, spawn the rings and compute remaining distances.
 * UpdateRings must then be called repeatedly to advance the pool or rebuild the path. A target
 * marker is placed near the path end by polling, then resized and shown or hidden on timers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class WaypointsGenerator : MonoBehaviour
{
	/// <summary>
	/// Size of the ring pool; only this many rings exist at once, and they are reused as the plane
	/// advances.
	/// </summary>
	int numberOfVisibleRings = 5;
	/// <summary>
	/// Straying distance from ring 0 that triggers regeneration; it is compared squared, so 3000
	/// means a squared distance above 9,000,000.
	/// </summary>
	float metersToRecalculateGPS = 3000;
	/// <summary>
	/// Spacing used both to split straight legs in GetPointsBetween and to sample the agent's
	/// track.
	/// </summary>
	float ringsDistance = 600;
	/// <summary>
	/// Seconds between ring checks in UpdateRings, accumulated from Time.deltaTime in
	/// updateRingsTime.
	/// </summary>
	float updateRingsDelay = 1;
	[HideInInspector]
	public TGGameManager gameManager;
	float updateRingsTime;
	float ring1Distance, ring2Distance;
	/// <summary>
	/// Index in ringsPositions of the slot ring 0 occupies; ring i sits at currentRingIndex + i.
	/// </summary>
	int currentRingIndex;
	/// <summary>
	/// Sized numberOfVisibleRings after each generation; slots stay null when the path has fewer
	/// positions than that.
	/// </summary>
	Ring[] rings;
	[HideInInspector]
	public List<RingPosition> ringsPositions;
	Transform terrainTransform;
	[HideInInspector]
	public int generateCount;
	/// <summary>
	/// Mirrors the target's active state so SetActive is only called when the state changes.
	/// </summary>
	bool targetActive = true;
	GameObject targetMissionPrefab, target;
	float distanceToAirplane;
	// Use this for initialization
	void Start ()
	{
		// Polls every 0.1 s, starting after 2.1 s, until the target marker can be placed.
		InvokeRepeating("updateTargetMission", 2.1f, 0.1f);
	}

	void updateTargetMission ()
	{
		TerrainScript terrainScript = FindObjectOfType<TerrainScript> ();
		if (terrainScript != null) {
			terrainTransform = terrainScript.gameObject.GetComponent<Transform> ();
		}
		// Waits until the terrain is found and a path exists; the target null check keeps the
		// marker single.
		if (terrainTransform != null && ringsPositions != null && target == null) {
			targetMissionPrefab = (GameObject)Resources.Load ("AircraftCreator/TargetMission/TargetMission");

			target = Instantiate (targetMissionPrefab);
			// The marker goes on the second-to-last position when there are more than four, else
			// on the last; e.g. 10 positions give index 8.
			int indexTarget = ringsPositions.Count > 4 ? 2 : 1;
			Vector3 pos = (ringsPositions [ringsPositions.Count - indexTarget]).position;
			// Only x and z are shifted by the terrain's position; the stored height is kept.
			pos.x += terrainTransform.position.x;
			pos.z += terrainTransform.position.z;
			target.transform.position = pos;
			target.transform.parent = terrainTransform;
			// Resizing and visibility polling start only now, since both read the target;
			// cancelling here stops further placements.
			InvokeRepeating ("updateTargetSize", 0.1f, 0.5f);
			InvokeRepeating ("updateTargetVisibility", 1, 5);
			CancelInvoke ("updateTargetMission");
		}
	}

	void updateTargetVisibility ()
	{
		
		// The distance is measured from the world origin; updateTargetSize reuses this cached
		// value between visibility passes.
		distanceToAirplane = Vector3.Distance (target.transform.position, Vector3.zero);
		// While grounded the marker stays hidden; in the air it is hidden within 1000 units of the
		// origin and shown beyond.
		if (gameManager.planeControl.grounded) {
			if (targetActive) {
				targetActive = false;
				target.SetActive (targetActive);
			}
		} else {

			if (distanceToAirplane < 1000) {
				if (targetActive) {
					targetActive = false;
					target.SetActive (targetActive);
				}
			
			} else {
				if (!targetActive) {
					targetActive = true;
					target.SetActive (targetActive);
				}
			}
		}

	}

	/// <summary>
	/// Steps the marker's scale toward a goal of (plane height + 100) / 100 times a distance tier,
	/// so it changes gradually instead of jumping.
	/// </summary>
	void updateTargetSize ()
	{
		float altitude = gameManager.planeControl.transform.position.y + 100;
		float increment = 0.1f;
		Vector3 newScale = target.transform.localScale;
		// Above 15000 gives 15, above 10000 gives 10, above 5000 gives 5, else 1; before the first
		// visibility pass the cached distance is still 0, so the tier is 1.
		int km = distanceToAirplane > 15000 ? 15 : (distanceToAirplane > 10000 ? 10 : (distanceToAirplane > 5000 ? 5 : 1));
		float sizeScale = (altitude / 100) * km;
		// Moves 0.1 per call, every 0.5 s, and snaps once within 0.2; e.g. plane at y 400 and
		// distance 12000 give goal 50, so a height of 49.85 becomes 49.95 and then snaps to 50.
		float newSize = (newScale.y > sizeScale ? newScale.y - increment : newScale.y + increment);
		newSize = Mathf.Abs (newSize - sizeScale) < increment * 2 ? sizeScale : newSize;	

		distanceToAirplane = (distanceToAirplane <= 0 ? 1 : distanceToAirplane);
		// Height never drops below 1, and width is set to a quarter of height.
		newSize = newSize <= 1 ? 1 : newSize;
		newScale.x = (newSize / 4);
		newScale.y = (newSize);
		target.transform.localScale = newScale;
	}

	/// <summary>
	/// Walks backwards summing segment lengths, so each position holds the path length from it to
	/// the last one; e.g. three points 600 apart get 1200, 600 and 0. Needs at least one position.
	/// </summary>
	void calculateDistance ()
	{
		float previousDistance = 0;
		ringsPositions [ringsPositions.Count - 1].distance = 0;
		for (int i = ringsPositions.Count - 2; i > -1; i--) {
			ringsPositions [i].distance = (Vector3.Distance (ringsPositions [i].position, ringsPositions [i + 1].position) + previousDistance);
			previousDistance = ringsPositions [i].distance;
		}
		updateRingText ();
	}

	void updateRingText ()
	{
		// A null rings array, as before any generation, throws inside the try and is only logged.
		var i = 0;
		try {
		
            for (i = 0; i < rings.Length; i++)
            {
			
				if(rings[i]==null){
					Debug.LogError ("ring estava nulo");
				continue;
				}
			
				// Ring i occupies slot currentRingIndex + i, so its label shows the distance from
				// the following slot; the last position never gets a label.
				int nextIndex = currentRingIndex + 1 + i;
			
				if (nextIndex < ringsPositions.Count - 1) {
					if(nextIndex<0){
						Debug.LogError ("nextindex estava menor q 0");
					continue;
					}
					if(nextIndex>= ringsPositions.Count)
					{
						Debug.LogError ("nextindex estava maior q o maximo");
					continue;
					}
					if(ringsPositions[nextIndex]==null)
					{
						Debug.LogError ("ringspositions estava null no nextindex");
					continue;
					}
					// The cast truncates to whole kilometres: 4999 units gives 4.
					int kmToshow = (int)(ringsPositions [nextIndex].distance / 1000);
					bool firstTwo = i < 2;

					// Within 5 km, when the flight returns to its origin city or
					// goToDestinationCity is set, the stored position becomes (0, -1000, 0), which
					// the pool moves to on its next shift.
					if (kmToshow <= 5) {
						if (gameManager.destinationCity == gameManager.originCity || TGGameManager.goToDestinationCity) {
							ringsPositions [nextIndex].position = new Vector3 (0, -1000, 0);
						}
					}
					// Only the first two rings are labelled, and only while more than 50 above
					// altimeterCorrection with more than 1 km left.
					firstTwo = firstTwo && rings [i].transform.position.y - TGPlaneControl.altimeterCorrection > 50;
					firstTwo = kmToshow <= 1 ? false : firstTwo; 
					RingDescriptionCanvas descriptionCanvas = rings[i].GetComponent<RingDescriptionCanvas> ();
				
					if (descriptionCanvas != null) {
						if (firstTwo) {
							descriptionCanvas.textMeshTitulo.text = "Distance to Airport";
							descriptionCanvas.textMeshValor.text = kmToshow + " km";
						} else {
							descriptionCanvas.textMeshTitulo.text = string.Empty;
							descriptionCanvas.textMeshValor.text = string.Empty;
						}
					} else {
						Debug.LogError ("descricao estava nula");

					}
				}
			
				if (i > 10) {
					break;
				}
			}
		
		} catch (Exception e) {
			Debug.LogError (e.ToString ());
			
		}
	}

	/// <summary>
	/// Finds a spawn point from the destination runway marker at flying altitude, toward the
	/// ground's edge in the origin city's direction and facing that way. The angle runs destination
	/// to origin, the reverse of GenerateOriginCityPath. City names match case-insensitively after
	/// trimming, and First throws if none matches.
	/// </summary>
	public RingPosition GetSecondCityAirplaneSpawnPosition ()
	{
		DefinitionCity originCity = MenuController.citiesDefinitions.Where (c => c.name.ToLower ().Trim () == gameManager.originCity.ToLower ().Trim ()).First ();
		DefinitionCity destinationCity = MenuController.citiesDefinitions.Where (c => c.name.ToLower ().Trim () == gameManager.destinationCity.ToLower ().Trim ()).First ();

		// City centres are bounding-box midpoints, with top and bottom as y and left and right as
		// x.
		float origin_y = (originCity.top + originCity.bottom) / 2;
		float origin_x = (originCity.left + originCity.right) / 2;

		float destination_y = (destinationCity.top + destinationCity.bottom) / 2;
		float destination_x = (destinationCity.left + destinationCity.right) / 2;


		float angle = Mathf.Atan2 (origin_y - destination_y, origin_x - destination_x) * Mathf.Rad2Deg;
		// Prefers the runway's FDMK object and falls back to its Threshold; spaces in the runway
		// name become underscores.
		gameManager.endRunwayStartThreshold = GameObject.Find ("Runway_" + TGGameManager.currentMission.destRunway.Replace (" ", "_") + "_FDMK");
		if (gameManager.endRunwayStartThreshold == null)
			gameManager.endRunwayStartThreshold = GameObject.Find ("Runway_" + TGGameManager.currentMission.destRunway.Replace (" ", "_") + "_Threshold");
		return GetCityTravelPosition (new RingPosition () {
			position = new Vector3 (gameManager.endRunwayStartThreshold.transform.position.x, TGGameManager.currentAirplane.flyingAltitude, gameManager.endRunwayStartThreshold.transform.position.z),
			rotation = gameManager.endRunwayStartThreshold.transform.rotation
		}, angle);
	}

	/// <summary>
	/// Destroys the pool from the end and resets both path and pool; failures on single rings, such
	/// as null slots, are swallowed so the rest still go. An absent or empty pool returns early and
	/// leaves ringsPositions as it is.
	/// </summary>
	void ClearRings ()
	{
		if (rings == null || rings.Length == 0)
			return;
				
		for (int i = rings.Length - 1; i > -1; i--) {
			try {
				rings [i].Destroy ();
			} catch {
				
			}
		}

		ringsPositions = new List<RingPosition> ();
		rings = new Ring[0];
	}

	/// <summary>
	/// Meant to run every frame: time accumulates until more than updateRingsDelay seconds pass,
	/// then one check runs and the timer restarts. Needs rings 0 and 1 to exist.
	/// </summary>
	public void UpdateRings ()
	{

		updateRingsTime += Time.deltaTime;
		if (updateRingsTime > updateRingsDelay) {
			ring1Distance = (gameManager.airplaneTransform.position - rings [0].myTransform.position).sqrMagnitude;
			ring2Distance = (gameManager.airplaneTransform.position - rings [1].myTransform.position).sqrMagnitude;
			// Being closer to ring 1 than to ring 0 means ring 0 was passed, so the window
			// advances one slot; squared magnitudes are enough to compare.
			if (ring2Distance < ring1Distance) {

				currentRingIndex++;
				for (int i = 0; i < rings.Length; i++) {
					if (i + currentRingIndex < ringsPositions.Count) {
						// Each ring moves by the difference between consecutive slots, so ring 0
						// lands where ring 1 stood; rings whose new slot is past the end stay
						// where they are.
						rings [i].SetPosition (ringsPositions [i + currentRingIndex - 1], ringsPositions [i + currentRingIndex]);
					}
				}
				updateRingText ();
			
			} else if (ring1Distance > metersToRecalculateGPS * metersToRecalculateGPS) {
				// Not having passed ring 0 and being more than 3000 from it rebuilds the whole
				// path from the plane's current state.
				GenerateRingsPositions ();
			}
			updateRingsTime = 0;
		}
	}

	/// <summary>
	/// Picks the landing path when origin and destination are the same city or the loaded terrain's
	/// name contains the destination name, otherwise the cross-city path; the final updateRingText
	/// sees the reset currentRingIndex.
	/// </summary>
	public void GenerateRingsPositions ()
	{
		ClearRings ();
		bool isDestinationTerrain = gameManager.terrain.name.ToLower ().Trim ().Contains (gameManager.destinationCity.ToLower ().Trim ());
		if (gameManager.destinationCity == gameManager.originCity || isDestinationTerrain) {
			GenerateLandingPath (false);
			gameManager.CreateDestinationCollider (true);
		} else {
			GenerateOriginCityPath ();
			gameManager.CreateDestinationCollider (false);
		}
			
		generateCount++;
		updateRingText ();
	}

	/// <summary>
	/// Forced landing: only the descent from the final approach point to the runway marker and the
	/// rollout are built.
	/// </summary>
	public void GenerateLandingPositions ()
	{
		ClearRings ();
		GenerateLandingPath (true);
		gameManager.CreateDestinationCollider (true);
		generateCount++;
		updateRingText ();
	}

	/// <summary>
	/// Builds the cross-city path: an optional takeoff roll, a climb to cruise, then an
	/// agent-steered track to the point GetCityTravelPosition finds toward the destination city.
	/// Each leg starts from the last point appended, so the order matters.
	/// </summary>
	void GenerateOriginCityPath ()
	{
		// Runway altitude never goes below 0.
		float currentRunwayAltitude = 0;

		AgentController agent = new AgentController (300, 2.665, TGGameManager.currentAirplane.turnRadius);

		ringsPositions = new List<RingPosition> ();


		gameManager.startRunwayStartThreshold = GameObject.Find ("Runway_" + TGGameManager.currentMission.originRunway.Replace (" ", "_") + "_Threshold");
	
		if (gameManager.startRunwayStartThreshold.transform.position.y > currentRunwayAltitude) {
			currentRunwayAltitude = gameManager.startRunwayStartThreshold.transform.position.y;
		}

		if (gameManager.planeControl.grounded) {
			
			// On the ground, the roll heads toward the first other sibling whose name contains
			// Threshold, for distanceToTakeoff units; the plane's own spot is not made a ring.
			GameObject nextRunway = null;
			Transform runways = gameManager.startRunwayStartThreshold.transform.parent;

			for (int i = 0; i < runways.childCount; i++) {
				if (runways.GetChild (i).name.Contains ("Threshold") && runways.GetChild (i).gameObject != gameManager.startRunwayStartThreshold) {
					
					nextRunway = runways.GetChild (i).gameObject;
					break;
				}
			}
			ringsPositions.AddRange (GetPointsBetween (gameManager.airplaneTransform.position, Vector3.MoveTowards(gameManager.airplaneTransform.position, nextRunway.transform.position, TGGameManager.currentAirplane.distanceToTakeoff), true));
		}
		//Altitude de seguranca após margem
		if ((currentRunwayAltitude + TGGameManager.currentAirplane.flyingAltitude) - gameManager.airplaneTransform.position.y > 0) {
			Vector3 _from = gameManager.airplaneTransform.position;
			if (ringsPositions.Count > 0) {
				_from = ringsPositions [ringsPositions.Count - 1].position;
			}

			float altitudeGrowth = (currentRunwayAltitude + TGGameManager.currentAirplane.flyingAltitude) - _from.y;
			float distanceGrowth = altitudeGrowth / Mathf.Tan (TGGameManager.currentAirplane.climbRate * Mathf.Deg2Rad);

			Vector3 _finalPoint = _from + (gameManager.airplaneTransform.rotation) * new Vector3 (0, altitudeGrowth, distanceGrowth);
			// ignoreFirst is set when the start is already the last point, so it is not added
			// twice.
			ringsPositions.AddRange (GetPointsBetween (_from, _finalPoint, !(ringsPositions.Count == 0)));
		}
			

		// Cruise legs keep the height of the last point reached.
		float currentCruiseHeight = gameManager.airplaneTransform.position.y;
		if (ringsPositions.Count > 0) {
			currentCruiseHeight = ringsPositions [ringsPositions.Count - 1].position.y;
		}

		DefinitionCity originCity = MenuController.citiesDefinitions.Where (c => c.name.ToLower ().Trim () == gameManager.originCity.ToLower ().Trim ()).First ();
		DefinitionCity destinationCity = MenuController.citiesDefinitions.Where (c => c.name.ToLower ().Trim () == gameManager.destinationCity.ToLower ().Trim ()).First ();

		float origin_y = (originCity.top + originCity.bottom) / 2;
		float origin_x = (originCity.left + originCity.right) / 2;

		float destination_y = (destinationCity.top + destinationCity.bottom) / 2;
		float destination_x = (destinationCity.left + destinationCity.right) / 2;


		// Angle runs origin to destination; GetCityTravelPosition maps city x to world x and city
		// y to world z.
		float angle = Mathf.Atan2 (destination_y - origin_y, destination_x - origin_x) * Mathf.Rad2Deg;


		// Guarantees a last point for GetCityTravelPosition and for the agent start.
		if (ringsPositions.Count == 0) {
			ringsPositions.Add (new RingPosition () {
				position = TGGameManager.airplane.transform.position,
				rotation = TGGameManager.airplane.transform.rotation
			});
		}

		RingPosition secondCityPosition = GetCityTravelPosition (ringsPositions [ringsPositions.Count - 1], angle);
		Point2d _from2d;
		if (ringsPositions.Count > 0) 
		{
			_from2d = new Point2d (ringsPositions [ringsPositions.Count - 1].position.x, ringsPositions [ringsPositions.Count - 1].position.z);
		} else {
			_from2d = new Point2d (gameManager.airplaneTransform.position.x, gameManager.airplaneTransform.position.z);
		}

		double rotation = gameManager.airplaneTransform.rotation.eulerAngles.y;
		AgentState start = new AgentState ();
		start.pos = _from2d;
		// Converts Unity yaw, clockwise from +z, into a counterclockwise angle from +x: yaw 0
		// gives 450 degrees, i.e. 90, pointing along z.
		start.theta = ((360 - rotation) + 90) * Mathf.Deg2Rad;
	
		AgentState goal = new AgentState ();
		goal.pos = new Point2d (secondCityPosition.position.x, secondCityPosition.position.z);
		goal.theta = (360 - secondCityPosition.rotation.eulerAngles.y + 90) * Mathf.Deg2Rad;
		agent.SetState (start);
		agent.SetGoal (goal);

		Vector2 lastVector = new Vector2 ((float)start.pos.first, (float)start.pos.second);

		// Steps the agent by 0.05 until Update returns false, dropping a point whenever the track
		// has moved more than ringsDistance from the last one; the goal gets a point only if
		// reached that way.
		while (agent.Update (0.05f)) {
			AgentState state = agent.GetState ();
			if (Vector2.Distance (lastVector, new Vector2 ((float)state.pos.first, (float)state.pos.second)) > ringsDistance) {
				ringsPositions.Add (new RingPosition () {
					position = new Vector3 ((float)state.pos.first, currentCruiseHeight, (float)state.pos.second)
				});
				lastVector = new Vector2 ((float)state.pos.first, (float)state.pos.second);
			}
		}

		//Correcting rotation
		for (int i = 0; i < ringsPositions.Count - 1; i++) {
			// gameManager.myTransform is used as a scratch transform: placed on each point and
			// turned with LookAt toward the next to read its rotation; the last point copies the
			// one before, and the transform is reset afterwards.
			gameManager.myTransform.position = ringsPositions [i].position;
			gameManager.myTransform.LookAt (ringsPositions [i + 1].position);
			ringsPositions [i].rotation = gameManager.myTransform.rotation;
		}
		if (ringsPositions.Count > 1) {
			ringsPositions [ringsPositions.Count - 1].rotation = ringsPositions [ringsPositions.Count - 2].rotation;
		}
		//Correct end


		gameManager.myTransform.position = Vector3.zero;

		gameManager.myTransform.rotation = Quaternion.Euler (0, 0, 0);
		// The pool starts with five empty slots; only as many rings as there are positions are
		// spawned.
		rings = new Ring[numberOfVisibleRings];

		if (terrainTransform == null) {
			terrainTransform = FindObjectOfType<TerrainScript> ().gameObject.GetComponent<Transform> ();
		}

		// Rings are parented to an existing CanvasWaypoint, or to one created from Resources under
		// the terrain.
		CanvasWaypoint canvasWaypoint = FindObjectOfType<CanvasWaypoint> ();

		if (canvasWaypoint == null) {
			GameObject canvasWaypointPrefab = (GameObject)Resources.Load ("AircraftCreator/CommonItens/CanvasWaypoint");
			GameObject canvasWaypointGo = Instantiate (canvasWaypointPrefab);
			canvasWaypointGo.transform.parent = terrainTransform.transform;
			canvasWaypointGo.transform.localPosition = Vector3.zero;
			canvasWaypointGo.transform.localEulerAngles = Vector3.zero;
			canvasWaypoint = canvasWaypointGo.GetComponent<CanvasWaypoint> ();
		}
		for (int i = 0; i < numberOfVisibleRings && i < ringsPositions.Count; i++) {

			GameObject ring = Instantiate (gameManager.ringPrefab, ringsPositions [i].position, ringsPositions [i].rotation);
			rings [i] = ring.GetComponent<Ring> ();
			rings [i].transform.parent = canvasWaypoint.transform;

		}
		// calculateDistance also labels the rings, but with the old currentRingIndex; both callers
		// label again after the reset below.
		calculateDistance ();
		currentRingIndex = 0;
	}

	/// <summary>
	/// Finds a point near the far edge of the ground below in the given direction, at the starting
	/// height above the ground there. Euler(0, -angle, 0) turns +x into (cos angle, 0, sin angle),
	/// matching the Atan2 angles. From 10000 units out at y 20000 it steps forward while downward
	/// raycasts hit, then reverses with half the step while they miss, using steps 500, -250, 125,
	/// -62.5, and stops once the step reaches 31.25.
	/// </summary>
	public RingPosition GetCityTravelPosition (RingPosition from, float angle)
	{
		RaycastHit hit;
		Vector3 pos = (from.position) + (Quaternion.Euler (0, angle * -1, 0) * new Vector3 (10000, 0, 0));
	
		// The starting height is kept as a height above ground and added to the final hit point.
		float distanceHeight = pos.y;
		pos = new Vector3 (pos.x, 20000, pos.z);
		float distancePart = 500;

		while(true){
			while (Physics.Raycast (pos, Vector3.down, out hit)) {
				pos = (pos + (Quaternion.Euler (0, angle * -1, 0) * new Vector3 (distancePart, 0, 0)));
			}
			distancePart/=-2;
			pos = (pos + (Quaternion.Euler (0, angle * -1, 0) * new Vector3 (distancePart, 0, 0)));	
			while (!Physics.Raycast (pos, Vector3.down, out hit)) {
				pos = (pos + (Quaternion.Euler (0, angle * -1, 0) * new Vector3 (distancePart, 0, 0)));
			}
			distancePart/=-2;
			pos = (pos + (Quaternion.Euler (0, angle * -1, 0) * new Vector3 (distancePart, 0, 0)));
			if(distancePart < 100)break;
		}
		// hit holds the last successful raycast, from the loop that stopped on a hit; the result
		// faces along the travel direction.
		pos = new Vector3 (pos.x, hit.point.y + distanceHeight, pos.z);
		return new RingPosition () {
			position = pos,
			rotation = Quaternion.Euler (0, angle * -1 + 90, 0)
		};
	}


	/// <summary>
	/// Builds a path ending on the destination runway. Unless forced, it first adds a takeoff roll
	/// when grounded and the start runway exists, a 1000-unit leg ahead when goToDestinationCity is
	/// set, a climb, and an agent-steered track to the final approach point. The descent to the
	/// runway marker and a rollout of distanceToTakeoff are added in every case.
	/// </summary>
	void GenerateLandingPath (bool forceLanding)
	{
		float currentRunwayAltitude = 0;

		AgentController agent = new AgentController (300, 2.665, TGGameManager.currentAirplane.turnRadius);

		ringsPositions = new List<RingPosition> ();

			
		gameManager.startRunwayStartThreshold = GameObject.Find ("Runway_" + TGGameManager.currentMission.originRunway.Replace (" ", "_") + "_Threshold");
		gameManager.endRunwayStartThreshold = GameObject.Find ("Runway_" + TGGameManager.currentMission.destRunway.Replace (" ", "_") + "_FDMK");
		if (gameManager.endRunwayStartThreshold == null)
			gameManager.endRunwayStartThreshold = GameObject.Find ("Runway_" + TGGameManager.currentMission.destRunway.Replace (" ", "_") + "_Threshold");

		if (gameManager.startRunwayStartThreshold != null) {
			if (gameManager.startRunwayStartThreshold.transform.position.y > currentRunwayAltitude) {
				currentRunwayAltitude = gameManager.startRunwayStartThreshold.transform.position.y;
			}
		}
		// Runway altitude becomes the highest of 0 and the heights of both markers.
		if (gameManager.endRunwayStartThreshold.transform.position.y > currentRunwayAltitude) {
			currentRunwayAltitude = gameManager.endRunwayStartThreshold.transform.position.y;
		}

		if (!forceLanding && gameManager.planeControl.grounded && !TGGameManager.goToDestinationCity && gameManager.startRunwayStartThreshold != null) {
			// The roll runs along the start marker's level local +x, distanceToTakeoff long.
			Vector3 runwayPosition = gameManager.airplaneTransform.position + Quaternion.Euler (0, gameManager.startRunwayStartThreshold.transform.rotation.eulerAngles.y, 0) * new Vector3 (TGGameManager.currentAirplane.distanceToTakeoff, 0, 0);
			ringsPositions.AddRange (GetPointsBetween (gameManager.airplaneTransform.position, runwayPosition, true));
		}

		if (!forceLanding && TGGameManager.goToDestinationCity) {
			Vector3 runwayPosition = gameManager.airplaneTransform.position + (gameManager.airplaneTransform.rotation) * Vector3.forward * 1000;
			ringsPositions.AddRange (GetPointsBetween (gameManager.airplaneTransform.position, Vector3.MoveTowards(gameManager.airplaneTransform.position, runwayPosition, 1000), true));
		}
		//Altitude de seguranca após margem
		if (!forceLanding && (currentRunwayAltitude + TGGameManager.currentAirplane.flyingAltitude) - gameManager.airplaneTransform.position.y > 0) {
			Vector3 _from = gameManager.airplaneTransform.position;
			if (ringsPositions.Count > 0) {
				_from = ringsPositions [ringsPositions.Count - 1].position;
			}

			float altitudeGrowth = (currentRunwayAltitude + TGGameManager.currentAirplane.flyingAltitude) - _from.y;
			float distanceGrowth = altitudeGrowth / Mathf.Tan (TGGameManager.currentAirplane.climbRate * Mathf.Deg2Rad);

			Vector3 _finalPoint = _from + (gameManager.airplaneTransform.rotation) * new Vector3 (0, altitudeGrowth, distanceGrowth);
			ringsPositions.AddRange (GetPointsBetween (_from, _finalPoint, !(ringsPositions.Count == 0)));
		}

		float currentCruiseHeight = gameManager.airplaneTransform.position.y;
		if (ringsPositions.Count > 0) {
			currentCruiseHeight = ringsPositions [ringsPositions.Count - 1].position.y;
		}

		// Computed before the agent run because its position and facing are the agent's goal.
		RingPosition destinationPosition = GetFinalApproachPosition (gameManager.endRunwayStartThreshold, currentCruiseHeight);

		if (!forceLanding) {


			Point2d _from2d;
			if (ringsPositions.Count > 0) {
				_from2d = new Point2d (ringsPositions [ringsPositions.Count - 1].position.x, ringsPositions [ringsPositions.Count - 1].position.z);
			} else {
				_from2d = new Point2d (gameManager.airplaneTransform.position.x, gameManager.airplaneTransform.position.z);
			}

			double rotation = gameManager.airplaneTransform.rotation.eulerAngles.y;
			AgentState start = new AgentState ();
			start.pos = _from2d;
		start.theta = ((360 - rotation) + 90) * Mathf.Deg2Rad;
			AgentState goal = new AgentState ();
			goal.pos = new Point2d (destinationPosition.position.x, destinationPosition.position.z);
			goal.theta = (360 - destinationPosition.rotation.eulerAngles.y + 90) * Mathf.Deg2Rad;
			agent.SetState (start);
			agent.SetGoal (goal);
			Vector2 lastVector = new Vector2 ((float)start.pos.first, (float)start.pos.second);

			while (agent.Update (0.05f)) {
				AgentState state = agent.GetState ();
				if (Vector2.Distance (lastVector, new Vector2 ((float)state.pos.first, (float)state.pos.second)) > ringsDistance) {
					ringsPositions.Add (new RingPosition () {
						position = new Vector3 ((float)state.pos.first, currentCruiseHeight, (float)state.pos.second)
					});
					lastVector = new Vector2 ((float)state.pos.first, (float)state.pos.second);
				}
			}
		}

		// ignoreFirst drops the approach point itself, so on a forced landing the path starts one
		// step after it.
		ringsPositions.AddRange (GetPointsBetween (destinationPosition.position, gameManager.endRunwayStartThreshold.transform.position, true));

		// For a level marker the rollout continues along its local +x, the direction the descent
		// was already travelling.
		Vector3 finalPosition = gameManager.endRunwayStartThreshold.transform.position + Quaternion.Euler (0, gameManager.endRunwayStartThreshold.transform.rotation.eulerAngles.y, 0) * new Vector3 (TGGameManager.currentAirplane.distanceToTakeoff, 0, 0);
		ringsPositions.AddRange (GetPointsBetween (gameManager.endRunwayStartThreshold.transform.position, finalPosition, true));
			
		//Correcting rotation
		for (int i = 0; i < ringsPositions.Count - 1; i++) {
			gameManager.myTransform.position = ringsPositions [i].position;
			gameManager.myTransform.LookAt (ringsPositions [i + 1].position);
			ringsPositions [i].rotation = gameManager.myTransform.rotation;
		}
		if (ringsPositions.Count > 1) {
			ringsPositions [ringsPositions.Count - 1].rotation = ringsPositions [ringsPositions.Count - 2].rotation;
		}
		//Correct end


		gameManager.myTransform.position = Vector3.zero;

		gameManager.myTransform.rotation = Quaternion.Euler (0, 0, 0);
		rings = new Ring[numberOfVisibleRings];

		Transform terrainTransform = FindObjectOfType<TerrainScript> ().gameObject.GetComponent<Transform> ();

		CanvasWaypoint canvasWaypoint = FindObjectOfType<CanvasWaypoint> ();

		if (canvasWaypoint == null) {
			GameObject canvasWaypointPrefab = (GameObject)Resources.Load ("AircraftCreator/CommonItens/CanvasWaypoint");
			GameObject canvasWaypointGo = Instantiate (canvasWaypointPrefab);
			canvasWaypointGo.transform.parent = terrainTransform.transform;
			canvasWaypointGo.transform.localPosition = Vector3.zero;
			canvasWaypointGo.transform.localEulerAngles = Vector3.zero;
			canvasWaypoint = canvasWaypointGo.GetComponent<CanvasWaypoint> ();
		}
		for (int i = 0; i < numberOfVisibleRings && i < ringsPositions.Count; i++) {

			GameObject ring = Instantiate (gameManager.ringPrefab, ringsPositions [i].position, ringsPositions [i].rotation);
			rings [i] = ring.GetComponent<Ring> ();
			rings [i].transform.parent = canvasWaypoint.transform;

		}
		// Same order as the cross-city path: the later updateRingText call sees the reset index.
		calculateDistance ();
		currentRingIndex = 0;
	}

	/// <summary>
	/// Returns the marker itself when it stands above currentHeight. Otherwise, for a level marker,
	/// the point sits heightDiff above it and heightDiff / tan(climbRate / 2) back along its local
	/// -x; e.g. 300 higher at climbRate 10 gives a 5 degree slope and about 3429 units. The
	/// returned facing, the marker's yaw + 90, points toward the marker.
	/// </summary>
	public RingPosition GetFinalApproachPosition (GameObject endRunwayStartThreshold, float currentHeight)
	{
		RingPosition ringPosition = new RingPosition ();
		float heightDiff = endRunwayStartThreshold.transform.position.y - currentHeight;

		if (heightDiff > 0) {
			return new RingPosition () {
				position = endRunwayStartThreshold.transform.position,
				rotation = endRunwayStartThreshold.transform.rotation
			};
		} 
			
		heightDiff *= -1;
		Vector3 finalPos = endRunwayStartThreshold.transform.position;
		Quaternion endRotation = Quaternion.Euler (endRunwayStartThreshold.transform.rotation.eulerAngles.x, endRunwayStartThreshold.transform.rotation.eulerAngles.y + 270, endRunwayStartThreshold.transform.rotation.eulerAngles.z);
	

		float distanceGrowth = heightDiff /Mathf.Tan (TGGameManager.currentAirplane.climbRate/2 *Mathf.Deg2Rad);
		Vector3 newPoint = finalPos + endRotation*new Vector3(0,heightDiff,distanceGrowth);
		ringPosition.position = newPoint;

		ringPosition.rotation = Quaternion.Euler (endRunwayStartThreshold.transform.rotation.eulerAngles.x, endRunwayStartThreshold.transform.rotation.eulerAngles.y + 90, endRunwayStartThreshold.transform.rotation.eulerAngles.z);
		return ringPosition;	
	}

	/// <summary>
	/// Splits a straight segment into equal steps of at least ringsDistance, ends included:
	/// floor(distance / 600) steps, one more point, at least two. E.g. 1500 gives two steps of 750
	/// and points at 0, 750 and 1500; ignoreFirst drops the start. Below 600 the step is infinite,
	/// so MoveTowards jumps straight to the end.
	/// </summary>
	RingPosition[] GetPointsBetween(Vector3 start, Vector3 end, bool ignoreFirst = false){
		float distanceBetweenPoints = Vector3.Distance (start, end);
		int length = (int)(distanceBetweenPoints / ringsDistance);
		float distanceIncrement = distanceBetweenPoints / length;
		length++;
		if(length<2){
			length=2;
		}
		RingPosition[] pathPositions = new RingPosition[length-(ignoreFirst?1:0)];
		Vector3 lastPosition = start;
		for (int i = 0; i < length; i++) {
                       if ((i != 0) || (i == 0 && !ignoreFirst))
                           pathPositions[i - (ignoreFirst ? 1 : 0)] = new RingPosition()
                           {
                               position = lastPosition
                           };
			lastPosition = Vector3.MoveTowards (lastPosition, (end), distanceIncrement);
			
                   }
		 
		return pathPositions;
	}
}
