/*
 * Spawns pooled copies of random prefabs at this object's child transforms while the main camera
 * is near them, and hides them again once they drift out of range. Start turns the children into
 * spawn points, and StartGenerate then runs the SpawnObjects coroutine. Each pass of that
 * coroutine drops far or inactive objects, picks a free point that qualifies for spawning, takes
 * an object from pollObjects through GetObject and drops it onto the ground below. pollObjects is
 * keyed by prefab index, and inactive entries in it are reused before new instances are made.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Generator : MonoBehaviour {
	/// <summary>
	/// The two delegates let GetObject create and reposition objects without knowing how;
	/// SpawnNewObject wires them to FunctionInstanceGameObect and FunctionResetGameObect.
	/// </summary>
	public delegate Transform DelegateInstanceGameObect (DataObject dataObject);
	public delegate void DelegateResetGameObect (DataObject dataObject, GameObject spawnedGameObject);

	public struct DataObject{
		public Transform prefab;
		public Vector3 position;
		public Quaternion rotation;
		public DelegateInstanceGameObect functionInstanceGameObect;
		public DelegateResetGameObect functionResetGameObect;

	}

	public Transform[] prefabs;
    public float destroyDistance;
    public bool enableOnStart;

	private List<Transform> spawnPoints = new List<Transform>();
	/// <summary>
	/// Holds the objects counted against limit; DestroyFarObjects removes entries, and the
	/// SpawnNewObject overloads and SpawnAndHideAllObjects add them.
	/// </summary>
	private List<Transform> spawnedObjects = new List<Transform>();

	public int limit = 7;
	public float spawnDistance = 80;

	private float spawnInterval = 0.5f;

	private Coroutine spawnCoroutine;

	/// <summary>
	/// From poll of object
	/// </summary>
	public Dictionary <int, List <Transform>> pollObjects = new Dictionary <int, List<Transform>>();

	/// <summary>
	/// Spawn points are gathered here, so StartGenerate called from elsewhere before Start does
	/// nothing, because it returns on an empty point list.
	/// </summary>
	protected virtual void Start () {
        if (GetComponent<MeshRenderer>() != null)
        {
            Destroy(GetComponent<MeshRenderer>());
        }

        // GetComponentsInChildren includes this transform itself and all deeper descendants, so
        // the root is removed and every nested child becomes a point.
        spawnPoints.AddRange(GetComponentsInChildren<Transform>());
		spawnPoints.Remove (transform);

		foreach (var spawnPoint in spawnPoints) {
            if (spawnPoint.GetComponent<MeshRenderer>() != null)
            {
                Destroy(spawnPoint.GetComponent<MeshRenderer>());
            }
        }

        if (enableOnStart) {
            StartGenerate();
        }
    }

    /// <summary>
    /// Example with limit 7 and 4 live objects: spawnCount is 3, each spawn is followed by a 0.1 s
    /// wait, and the pass ends with a spawnInterval wait of 0.5 s. When the count is already at
    /// limit, spawnCount is zero or less and only the interval wait runs.
    /// </summary>
    protected virtual IEnumerator SpawnObjects() {
		while (true) {
			DestroyFarObjects();

			if (spawnedObjects.Count < limit) {
				yield return null;
			}

			int spawnCount = limit - spawnedObjects.Count;

			for (int i = 0; i < spawnCount; i++) {
				Transform spawnPoint = null;

				if (GetSpawnPoint (Camera.main, spawnDistance, out spawnPoint)) {
					bool isInstance;
					Transform newObject = SpawnNewObject (spawnPoint, out isInstance);

					Vector3 newPosition = newObject.position;

					if (Align (newObject, out newPosition)) {
						newObject.position = newPosition;
					}
				} else {
					// A failed point search repeats the same slot after the 0.1 s wait, so the
					// pass does not finish until a point has been found for every slot.
					i--;
				}

				yield return new WaitForSeconds(0.1f);
			}

			yield return new WaitForSeconds(spawnInterval);
		}
	}

	/// <summary>
	/// Each RemoveAt is followed by i-- so the element that shifts into index i is not skipped. Far
	/// objects are deactivated rather than destroyed, so they stay in pollObjects for reuse.
	/// </summary>
	private void DestroyFarObjects () {
		for (int i = 0; i < spawnedObjects.Count; i++) {
			if (spawnedObjects[i] == null || !spawnedObjects[i].gameObject.activeSelf) {
				spawnedObjects.RemoveAt (i);
				i--;
			} else {
				float distance = Vector3.Distance(spawnedObjects[i].position, Camera.main.transform.position);

				if (distance > spawnDistance) {
					spawnedObjects[i].gameObject.SetActive(false);
					spawnedObjects.RemoveAt (i);
					i--;
				}
			}
		}
	}

	/// <summary>
	/// The reset delegate always runs before the object is returned, so a reused object is moved to
	/// its new spot before SetActive(true) shows it. isInstance is true only when a new instance
	/// was created.
	/// </summary>
	public Transform GetObject (int idObject, DataObject dataObject, out bool isInstance) {
		isInstance = false;

		if (pollObjects.ContainsKey (idObject)) {
			List <Transform> listTransforms = pollObjects[idObject];

			Transform firstFounded = GetNoFirstActiveObject (listTransforms);

			if (firstFounded) {
				dataObject.functionResetGameObect (dataObject, firstFounded.gameObject);
				firstFounded.gameObject.SetActive (true);

				return firstFounded;
			} else {
				Transform newTransform = dataObject.functionInstanceGameObect (dataObject);
				listTransforms.Add (newTransform);

				dataObject.functionResetGameObect (dataObject, newTransform.gameObject);

				isInstance = true;

				return newTransform;
			}
		} else {
			pollObjects[idObject] = new List <Transform>();

			Transform newTransform = dataObject.functionInstanceGameObect (dataObject);
			pollObjects[idObject].Add (newTransform);

			dataObject.functionResetGameObect (dataObject, newTransform.gameObject);
            newTransform.gameObject.SetActive(true);

			isInstance = true;

			return newTransform;
		}
	}

	/// <summary>
	/// Returns the first pooled transform whose GameObject is inactive, or null when every pooled
	/// copy is in use.
	/// </summary>
	Transform GetNoFirstActiveObject (List <Transform> listTransform) {
		foreach (Transform point in listTransform)
			if (point.gameObject && !point.gameObject.activeSelf)
				return point;
		
		return null;
	}

	Transform FunctionInstanceGameObect (DataObject dataObject) {
		return Instantiate (dataObject.prefab, dataObject.position, dataObject.rotation);
	}

	protected virtual void FunctionResetGameObect (DataObject dataObject, GameObject spawnedGameObject) {
		spawnedGameObject.transform.position = dataObject.position;
		spawnedGameObject.transform.rotation = dataObject.rotation;
	}

	/// <summary>
	/// The random prefab index doubles as the pool key, so each prefab has its own list in
	/// pollObjects. The overloads differ only in where the position and rotation come from and in
	/// whether the index is reported back.
	/// </summary>
	protected virtual Transform SpawnNewObject (Vector3 position, Quaternion rotation, out bool isInstance) {
		int idRandom = Random.Range (0, prefabs.Length);

		DataObject dataObject = new DataObject();
		dataObject.functionInstanceGameObect = new DelegateInstanceGameObect (FunctionInstanceGameObect);
		dataObject.functionResetGameObect = new DelegateResetGameObect (FunctionResetGameObect);
		dataObject.position = position;
		dataObject.prefab = prefabs[idRandom];
		dataObject.rotation = rotation;

		Transform newObject = GetObject (idRandom, dataObject, out isInstance);

		spawnedObjects.Add (newObject);

		return newObject;
	}

	protected virtual Transform SpawnNewObject (Transform point, out bool isInstance) {
		int idRandom = Random.Range (0, prefabs.Length);

		DataObject dataObject = new DataObject();
		dataObject.functionInstanceGameObect = new DelegateInstanceGameObect (FunctionInstanceGameObect);
		dataObject.functionResetGameObect = new DelegateResetGameObect (FunctionResetGameObect);
		dataObject.position = point.position;
		dataObject.prefab = prefabs[idRandom];
		dataObject.rotation = point.rotation;

		Transform newObject = GetObject (idRandom, dataObject, out isInstance);

		spawnedObjects.Add (newObject);

		return newObject;
	}

	/// <summary>
	/// Pre-warms the pools and then hides every created object: limit copies of each prefab, keyed by
	/// its index in the argument array. Because the objects end up inactive, the next
	/// DestroyFarObjects call removes them from spawnedObjects, while they stay in pollObjects.
	/// </summary>
	public void SpawnAndHideAllObjects (Transform[] prefabs)
    {
        List <GameObject> gameObjects = new List<GameObject> ();
        bool isInstance = false;
        
        foreach (Transform prefab in prefabs) {
                for (int i = 0; i < limit; i++) {

                    DataObject dataObject = new DataObject();
                    dataObject.functionInstanceGameObect = new DelegateInstanceGameObect(FunctionInstanceGameObect);
                    dataObject.functionResetGameObect = new DelegateResetGameObect(FunctionResetGameObect);
                    dataObject.position = Vector3.zero;
                    dataObject.prefab = prefab;
                    dataObject.rotation = Quaternion.identity;

                    Transform newObject = GetObject(System.Array.IndexOf(prefabs, prefab), dataObject, out isInstance);

                    spawnedObjects.Add(newObject);
                    gameObjects.Add(newObject.gameObject);
                }

        }

        foreach (GameObject gameObject in gameObjects)
            gameObject.SetActive(false);

    }

    

    protected virtual Transform SpawnNewObject (Transform point, out int id,out bool isInstance) {
		int idRandom = Random.Range (0, prefabs.Length);
        id = idRandom;

		DataObject dataObject = new DataObject();
		dataObject.functionInstanceGameObect = new DelegateInstanceGameObect (FunctionInstanceGameObect);
		dataObject.functionResetGameObect = new DelegateResetGameObect (FunctionResetGameObect);
		dataObject.position = point.position;
		dataObject.prefab = prefabs[idRandom];
		dataObject.rotation = point.rotation;

		Transform newObject = GetObject (idRandom, dataObject, out isInstance);

		spawnedObjects.Add (newObject);

		return newObject;
    }

	/// <summary>
	/// A point becomes a candidate when it is closer than spawnDistance and CheckVisibility accepts
	/// it. One candidate is drawn at random; if its space is occupied, the method returns false
	/// without trying the other candidates.
	/// </summary>
	protected bool GetSpawnPoint (Camera relativeTo, float radius, out Transform spawnPoint) {
		List<Transform> possiblePoints = new List<Transform> ();
		spawnPoint = null;

		foreach (Transform point in this.spawnPoints) {
			float distance = Vector3.Distance (relativeTo.transform.position, point.position);
			bool visibility = CheckVisibility (relativeTo, point);

			if (distance < spawnDistance && visibility)
				possiblePoints.Add (point);
		}

		if (possiblePoints.Count > 0) {
			spawnPoint = possiblePoints [Random.Range (0, possiblePoints.Count)];
			if (CheckSpaceIsFree (spawnPoint.position))
				return true;
		}

		return false;
	}

	/// <summary>
	/// The space counts as taken when any collider within a radius of 5, or the root of that
	/// collider, carries a Rigidbody. Static colliders alone do not block a spawn.
	/// </summary>
	protected bool CheckSpaceIsFree (Vector3 point) {
		Collider[] colliders = Physics.OverlapSphere (point, 5);

		if (colliders.Length == 0)
			return true;

		foreach (Collider collider in colliders) {
			if (collider.GetComponent <Rigidbody>() != null)
				return false;

			if (collider.transform.root.GetComponent <Rigidbody>() != null)
				return false;
		}

		return true;
	}

	/// <summary>
	/// Accepts points where onViewport is false, plus points where it is true and the point is
	/// either farther than half of spawnDistance or has a collider between it and the camera.
	/// Example with spawnDistance 80: a point at 30 with nothing blocking the line is rejected,
	/// while one at 50 is accepted.
	/// </summary>
	protected bool CheckVisibility (Camera cam, Transform point) {
		bool onViewport = GTAUtility.TransformInViewport (point, cam);

		return (onViewport && Vector3.Distance (cam.transform.position, point.position) > spawnDistance * 0.5f ||
				onViewport && Physics.Linecast (cam.transform.position, point.position, Physics.AllLayers, QueryTriggerInteraction.Ignore) ||
				!onViewport);
	}

	/// <summary>
	/// Casts 3 units straight down from the object; if something is hit, it reports the hit point
	/// so the object rests on that surface, and otherwise it leaves the position unchanged.
	/// </summary>
	protected bool Align (Transform t, out Vector3 newPosition) {
		RaycastHit hit;
		newPosition = t.position;

		if (Physics.Raycast (t.position, Vector3.down, out hit, 3)) {
			newPosition = hit.point;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Stops any coroutine that is already running, so calling this twice does not start two spawn
	/// loops at once.
	/// </summary>
	public virtual void StartGenerate () {
		if (spawnPoints.Count == 0)
			return;

		if (spawnCoroutine != null)
			StopCoroutine (spawnCoroutine);
		spawnCoroutine = StartCoroutine (SpawnObjects ());
	}

	public virtual void StopGenerate () {
		if (spawnCoroutine != null) {
			StopCoroutine (spawnCoroutine);
			spawnCoroutine = null;
		}
	}
}
