/*
 * Spawns pooled explosion objects at a hit position, parents them here, and keeps them in
 * explodeCubesList so they can be released one by one or all at once. The three Explode methods
 * share one pattern: spawn at the given x and y with z fixed at 210, set the scale, start the
 * effect on the ExplodeCube component, then record the object. RemoveCube only drops the list
 * entry, while DestroyAllExplodeCubes also cancels pending work and recycles each object.
 */
using UnityEngine;
using System.Collections.Generic;
using QUADETRA;
using QUADETRAUtils = QUADETRA.QUADETRAUtils;

public class ExplosionManager : QUADETRAUtils.SingletonGO<ExplosionManager>
{
    // Explode Cube Manager
    public List<GameObject> explodeCubesList;

    private void Awake()
    {
        // Created in Awake so the list exists before any explosion is recorded.
        explodeCubesList = new List<GameObject>();
    }

    // Create Explode Cube where this cube was destroyed
    public void ExplodeCubeAtPosition(Vector3 worldPos, Vector3 explosionScale, 
        Quaternion explosionRotation, Color32 explosionColor)
    {
        // Spawned with no rotation; explosionRotation is handed to DoExplodeCube instead.
        GameObject explodeCube = ObjectPool.instance.startupPools[62].prefab.
            Spawn(new Vector3(worldPos.x, worldPos.y, 210f), Quaternion.identity);

        explodeCube.transform.SetParent(this.transform);
        explodeCube.transform.localScale = explosionScale;

        explodeCube.GetComponent<ExplodeCube>().DoExplodeCube(explosionColor, explosionRotation);

        explodeCubesList.Add(explodeCube);
    }

    // Create Explode Wall where this wall was destroyed
    public void ExplodeWallAtPosition(Vector3 worldPos, Vector3 explosionScale, Color32 explosionColor)
    {
        GameObject explodeCube = ObjectPool.instance.startupPools[62].prefab.
            Spawn(new Vector3(worldPos.x, worldPos.y, 210f), Quaternion.identity);

        explodeCube.transform.SetParent(this.transform);
        explodeCube.transform.localScale = explosionScale;

        explodeCube.GetComponent<ExplodeCube>().DoExplodeWall(explosionColor);

        explodeCubesList.Add(explodeCube);
    }

    // Create Explode Wall for the Init Cube when destroyed
    public void ExplodeInitCubeAtPosition(Vector3 worldPos, Quaternion explosionRotation)
    {
        GameObject explodeCube = ObjectPool.instance.startupPools[67].prefab.
            Spawn(new Vector3(worldPos.x, worldPos.y, 210f), Quaternion.identity);

        explodeCube.transform.SetParent(this.transform);
        // The init cube explosion always uses unit scale, unlike the other two methods.
        explodeCube.transform.localScale = new Vector3(1f, 1f, 1f);

        explodeCube.GetComponent<ExplodeCube>().DoExplodeInitCube();

        explodeCubesList.Add(explodeCube);
    }

    // Destroy Explode Cube from list
    public void RemoveCube(GameObject cube)
    {
        // Finds the first entry equal to cube; if there is none, index is -1 and nothing changes.
        // The object itself is not recycled here.
        int index = explodeCubesList.FindIndex(x =>
        {
            if (x == cube)
                return true;
            else
                return false;
        });

        if (index >= 0)
            explodeCubesList.RemoveAt(index);
    }

    // Clear list and cancel cubes invokes
    public void DestroyAllExplodeCubes()
    {
        foreach (GameObject explodeCube in explodeCubesList)
        {
            // Pending invokes are cancelled before each object is recycled, and the list is
            // cleared only after the loop, since changing it inside foreach would throw.
            explodeCube.GetComponent<ExplodeCube>().CancelCubeInvoke();
            explodeCube.Recycle();
             
        }

        explodeCubesList.Clear();
    }
}
