/*
 * Rolls spawnChance out of 100 to scatter one to maxSpawns randomly chosen barrel prefabs within
 * 3.2 units in x of the spawner, then deactivates itself. Each new barrel is compared with every
 * earlier one and deactivated if their x positions lie within 0.5 of each other.
 */
using UnityEngine;

public class CrateBarrelSpawner : MonoBehaviour
{
    public GameObject[] barrels;
    private GameObject[] spawnedBarrels;

    public int spawnChance = 50;
    public int maxSpawns = 5;

    private void Start()
    {
        spawnedBarrels = new GameObject[maxSpawns];

        // Range(0, 100) yields 0 to 99, so the default of 50 passes exactly half the draws.
        if (Random.Range(0,100) < spawnChance)
        {
            // Range excludes its upper bound, so num runs from 1 to maxSpawns.
            int num = Random.Range(0,maxSpawns) + 1;
            float xPos;

            for (int i = 0; i < num; i++)
            {
                xPos = Random.Range(-3.2f, 3.2f);
                GameObject b = Instantiate(barrels[Random.Range(0, barrels.Length)], new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation) as GameObject;
                b.transform.position = new Vector3(transform.position.x + xPos, transform.position.y, transform.position.z);

                if (i != 0)
                {
                    for (int j = 0; j < i; j++)
                    {
                        if (b.transform.position.x <= spawnedBarrels[j].transform.position.x + 0.5f)
                        {
                            if (b.transform.position.x >= spawnedBarrels[j].transform.position.x - 0.5f)
                            {
                                b.gameObject.SetActive(false);
                                break;
                            }
                        }
                    }
                }

                if (b)
                {
                    spawnedBarrels[i] = b;
                }
            }
        }
        gameObject.SetActive(false);
    }
}
