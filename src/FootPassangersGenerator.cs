/*
 * Keeps a limited number of pedestrians alive around the main camera. It spawns them at child
 * spawn points the camera cannot see and destroys them once they are farther than spawnDistance.
 * Start collects the spawn points, and StartGenerate then runs the SpawnObjects coroutine. Each
 * pass of that coroutine culls distant pedestrians, then fills up to limit with GetSpawnPoint,
 * SpawnNewObject and Align. New pedestrians are announced through NPCEventMaster and receive a
 * FootPassagerDeadController. The free-space check reads CharLife.charls and the car controller
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FootPassangersGenerator : MonoBehaviour
{
    public float destroyDistance;
    private float spawnInterval = 0.5f;
    public bool enableOnStart;

    private List<Transform> spawnPoints = new List<Transform>();

    private List<Transform> spawnedObjects = new List<Transform>();
    public int limit = 7;
    public float spawnDistance = 80f;
    private List<Transform> pointsToSpawn = new List<Transform>();
    private Coroutine spawnRoutine;

    protected virtual void Start()
    {
        if (GetComponent<MeshRenderer>() != null)
        {
            Destroy(GetComponent<MeshRenderer>());
        }
        // GetComponentsInChildren returns active descendants at any depth and includes this
        // object, which is why it is removed next.
        spawnPoints.AddRange(GetComponentsInChildren<Transform>());
        spawnPoints.Remove(transform);
        foreach (Transform spawnPoint in spawnPoints)
        {
            if (spawnPoint.GetComponent<MeshRenderer>() != null)
            {
                Destroy(spawnPoint.GetComponent<MeshRenderer>());
            }
        }
        if (enableOnStart)
        {
            StartGenerate();
        }
    }

    protected virtual IEnumerator SpawnObjects()
    {

        while (true)
        {
            DestroyFarObjects();
            if (spawnedObjects.Count < limit)
            {
                yield return null;
            }
            // If the count already meets the limit, this is zero or negative and nothing is
            // spawned in this pass.
            int spawnCount = limit - spawnedObjects.Count;
            Camera mainCamera = Camera.main;
            for (int i = 0; i < spawnCount; i++)
            {
                // The camera position is read for every attempt, so a long batch of retries measures
                // visibility from where the camera is now.
                Vector3 cameraPosition = mainCamera.transform.position;
                Transform spawnPoint = null;    
                if (GetSpawnPoint(mainCamera, spawnDistance, out spawnPoint, cameraPosition))
                {
                    Transform pedestrian = SpawnNewObject(spawnPoint);

                    if (NPCEventMaster.Instance.OnNPCSpawned != null)
                        NPCEventMaster.Instance.OnNPCSpawned(pedestrian.GetComponent<CharLife>());


                    pedestrian.gameObject.AddComponent<FootPassagerDeadController>();

                    Vector3 newPosition = pedestrian.position;
                    if (Align(pedestrian, out newPosition))
                    {
                        pedestrian.position = newPosition;
                    }
                }
                else
                {
                    // A failed attempt is repeated instead of counted. Every attempt still waits
                    // 0.1 seconds, so the batch keeps retrying until it has filled the limit.
                    i--;
                }
                yield return new WaitForSeconds(0.1f);
            }
            // After each batch the coroutine waits spawnInterval, 0.5 seconds, before culling and
            // refilling again.
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    private void DestroyFarObjects()
    {
        // After each RemoveAt, stepping i back keeps the index on the element that shifted into
        // place.
        for (int i = 0; i < spawnedObjects.Count; i++)
        {
            // Catches pedestrians destroyed elsewhere, for example by dying.
            if (spawnedObjects[i] == null)
            {

                    spawnedObjects.RemoveAt(i);
                i--;
            }
            else
            if (Vector3.Distance(spawnedObjects[i].position, Camera.main.transform.position) > spawnDistance)
            {
                if (spawnedObjects[i] != null)
                {
                    Destroy(spawnedObjects[i].gameObject);
                }
                spawnedObjects.RemoveAt(i);
                i--;
            }
        }
    }

    protected virtual Transform SpawnNewObject(Vector3 position, Quaternion rotation)
    {
        Transform prefab = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers);
        Transform instatiated = Instantiate(prefab, position, rotation);
        spawnedObjects.Add(instatiated);
        return instatiated;
    }

    protected virtual Transform SpawnNewObject(Transform point)
    {
        Transform prefab = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers);
        Transform instatiated = Instantiate(prefab, point.position, point.rotation);
        spawnedObjects.Add(instatiated);
        return instatiated;
    }

    protected bool GetSpawnPoint(Camera relativeTo, float radius, out Transform spawnPoint, Vector3 cameraPosition)
    {
        pointsToSpawn.Clear();
        spawnPoint = null;
        int spawnPointsCount = spawnPoints.Count;
        for (int i = 0; i < spawnPointsCount; i++)
        {
            // Squared distances skip the square root. With spawnDistance 80, a point qualifies
            // when it lies within 6400 squared units.
            if (
                (spawnPoints[i].position - relativeTo.transform.position).sqrMagnitude < spawnDistance * spawnDistance
                && CheckVisibility(relativeTo, spawnPoints[i], cameraPosition)
                )
            {
                pointsToSpawn.Add(spawnPoints[i]);
            }
        }

        if (pointsToSpawn.Count > 0)
        {
            // One candidate is picked at random. If it is occupied, the call fails without trying
            // the others, and the caller retries.
            spawnPoint = pointsToSpawn[UnityEngine.Random.Range(0, pointsToSpawn.Count)];
            if (CheckSpaceIsFree(spawnPoint.position))
            {
                return true;
            }
        }
        return false;
    }

    protected bool CheckSpaceIsFree(Vector3 targetPoint)
    {
        // The point is rejected when either the car check or the character check returns true,
        // each within 5 units.
        bool isActiveCarThere = GTAUtility.CheckSpaceIsTaken(targetPoint, 5f, RCC_CarControllerV3.listCarControllers);
        if (isActiveCarThere)
        {
            return false;
        }

        bool isActiveNpcThere = GTAUtility.CheckSpaceIsTaken(targetPoint, 5f, CharLife.charls);
        if (isActiveNpcThere)
        {
            return false;
        }

        return true;

    }

    protected bool CheckVisibility(Camera cam, Transform point, Vector3 cameraPosition)
    {
        // A point outside the viewport is accepted straight away.
        bool isVisible = GTAUtility.TransformInViewport(point, cam);
        if (!isVisible)
        {
            return true;
        }

        Vector3 distVector = point.position - cameraPosition;
        // A visible point is still accepted when it lies farther than half of spawnDistance from
        // the camera, for example beyond 40 units when spawnDistance is 80.
        bool farFromCamera = distVector.sqrMagnitude > (spawnDistance * 0.5f) * (spawnDistance * 0.5f);
        if (isVisible &&  farFromCamera)
        {
            return true;
        }

        // Otherwise the point is accepted only if some non-trigger collider on any layer blocks
        // the line of sight to it.
        bool isCovered = Physics.Linecast(cameraPosition, point.position, Physics.AllLayers, QueryTriggerInteraction.Ignore);
        
        if (isVisible &&  isCovered)
        {
            return true;
        }
        return false;
    }


    protected bool Align(Transform t, out Vector3 newPosition)
    {
        newPosition = t.position;
        RaycastHit hit;
        // The pedestrian is snapped to the first surface found within 3 units below it. If nothing
        // is hit, it keeps its position.
        if (Physics.Raycast(t.position, Vector3.down, out hit, 3))
        {
            newPosition = hit.point;
            return true;
        }
        return false;
    }

    public virtual void StartGenerate()
    {
        // Spawn points are gathered in Start, so a call made before Start does nothing.
        if (spawnPoints.Count == 0)
        {
            return;
        }
        if (spawnRoutine != null)
        {
            // Stopping any running coroutine ensures that only one spawn loop ever runs.
            StopCoroutine(spawnRoutine);
        }
        spawnRoutine = StartCoroutine(SpawnObjects());
    }

    public virtual void StopGenerate()
    {
        if (spawnRoutine != null)
        {
            StopCoroutine(spawnRoutine);
            spawnRoutine = null;
        }
    }
}
