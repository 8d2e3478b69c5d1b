/*
 * Spawns a random number of characters in a row around the spawner, each at a distinct whole-unit
 * x offset from -2 to 2 with z set to 0, then deactivates itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSpawn : MonoBehaviour
{
    public bool civilianSpawner;

    public GameObject[] characters;
    public int maxSpawns = 1;
    public int minSpawns = 1;

    private void Start()
    {
        // The int Range excludes maxSpawns unless it equals minSpawns, so the defaults of 1 and 1
        // give one spawn.
        int randomNum = Random.Range(minSpawns, maxSpawns);
        int maxEnemyIndex;

        if (!civilianSpawner)
        {
            // Enemy spawners unlock more of the array as levels are completed, skipping a step
            // past 3 and past 7; for example, 7 levels completed gives 8, then 7, then 6 choices.
            maxEnemyIndex = ScoreManager.Instance.LevelsCompleted + 1;
            if (maxEnemyIndex > 7)
            {
                maxEnemyIndex--;
            }
            if (maxEnemyIndex > 3)
            {
                maxEnemyIndex--;
            }
            if (maxEnemyIndex > characters.Length)
            {
                maxEnemyIndex = characters.Length;
            }
        }
        else
        {
            maxEnemyIndex = characters.Length;
        }
        
        List<int> xPos = new List<int>();
        for (int i = 0; i < randomNum; i++)
        {
            int num = Random.Range(0, maxEnemyIndex);
            int rand;
            do
            {
                rand = Random.Range(-2, 3);
            } while (xPos.Contains(rand));
            xPos.Add(rand);

            Instantiate(characters[num], new Vector3(transform.position.x + rand, transform.position.y, 0), transform.rotation);
        }
        gameObject.SetActive(false);
    }
}
