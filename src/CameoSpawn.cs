/*
 * Spawns one randomly chosen cameo prefab at this transform, then deactivates the spawner.
 */
using UnityEngine;

public class CameoSpawn : MonoBehaviour
{
    // References
    public GameObject[] cameos;

    private void Start()
    {
        Instantiate(cameos[Random.Range(0, cameos.Length)], transform.position, transform.rotation);
        gameObject.SetActive(false);
    }
}
