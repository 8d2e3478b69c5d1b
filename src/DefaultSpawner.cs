using UnityEngine;

public class DefaultSpawner : MonoBehaviour
{
    // References
    public GameObject[] enemies;

    // Use this for initialization
    void Start()
    {
        // first get the index of the enemy based on the number of completed levels
        int maxEnemyIndex = ScoreManager.Instance.LevelsCompleted;

        // cap the high end
        if (maxEnemyIndex > 7)
        {
            // LevelsCompleted is used directly here: 8 completed gives index 6, and 4 gives 3.
            maxEnemyIndex--;
        }

        if (maxEnemyIndex > 3)
        {
            maxEnemyIndex--;
        }

        // The index never exceeds LevelsCompleted, so this check keeps it inside the array. Past
        // the array length a random enemy is used instead.
        if (ScoreManager.Instance.LevelsCompleted < enemies.Length)
            Instantiate(enemies[maxEnemyIndex], transform.position, transform.rotation);
        else
            Instantiate(enemies[Random.Range(0, enemies.Length)], transform.position, transform.rotation);

        gameObject.SetActive(false);
    }
}
