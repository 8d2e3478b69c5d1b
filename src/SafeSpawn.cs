/*
 * On every level after the first, rolls a chance to place one random safe 4.15 units to the left
 * or right of the spawner, then deactivates the spawner.
 */
using UnityEngine;
using System;

public class SafeSpawn : MonoBehaviour
{
    // References
    public GameObject[] safes;

    public float spawnChance = 0.06f;  // Percentage

    private void Start()
    {
        if (ScoreManager.Instance.LevelsCompleted != 0)
        {
            // bound is a percentage; 0.06 gives 6, and since Range(0, 100) yields 0 to 99 and the
            // test includes 6, seven values out of 100 pass.
            float bound = 100 * spawnChance;
            if (UnityEngine.Random.Range(0, 100) <= bound)
            {
                int randomNum = UnityEngine.Random.Range(0, safes.Length);
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    Instantiate(safes[randomNum], new Vector3(transform.position.x + 4.15f, transform.position.y, transform.position.z), transform.rotation);
                }
                else
                {
                    Instantiate(safes[randomNum], new Vector3(transform.position.x - 4.15f, transform.position.y, transform.position.z), transform.rotation);
                }
            }
        }
        gameObject.SetActive(false);
    }
}
