using UnityEngine;

public class StandingEnemySpawner : MonoBehaviour
{
    public GameObject standingEnemy;    // reference

    private void Start()
    {
        Difficulty diff = ScoreManager.Instance.Difficulty;
        // Only Hard and Insane place standing enemies.
        if (diff == Difficulty.Hard || diff == Difficulty.Insane)
        {
            int rand;
            if (diff == Difficulty.Hard)        // Hard difficulty spawns a standing enemy one time in four
                rand = 4;
            else if (diff == Difficulty.Insane) // Insane difficulty spawns one half of the time
                rand = 2;
            else
            {
                rand = 1;
                print("Unknown difficulty level");
            }

            // Range(0, rand) hits 0 once in rand tries: 1 in 4 on Hard, 1 in 2 on Insane.
            if (UnityEngine.Random.Range(0, rand) == 0)
            {
                Instantiate(standingEnemy, transform.position, transform.rotation);
            }
        }
    }
}
