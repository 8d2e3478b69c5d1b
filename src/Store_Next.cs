using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Causes a store button to load up the next scene
/// </summary>
public class Store_Next : MonoBehaviour
{
    /// <summary>
    /// Called from the store confirm gameObject's button.
    /// </summary>
    public void LoadNextLevel()
    {
        string levelToLoad = "Loading";
        // Players who reached levels 3, 7, 11 or 16+, or died, go to Loading; everyone else sees
        // the character intros.
        if (ScoreManager.Instance.LevelsCompleted != 3 &&
            ScoreManager.Instance.LevelsCompleted != 7 &&
            ScoreManager.Instance.LevelsCompleted != 11 &&
            ScoreManager.Instance.LevelsCompleted < 16 &&
            !ScoreManager.Instance.playerDied)
        {
            levelToLoad = "CharIntros";
        }

        // Everything is saved before the scene changes, while the current state is still
        // available.
        ScoreManager.Instance.inTheStore = false;
        ScoreManager.Instance.Save();
        ItemsInventory.instance.Save(false);
        OutfitManager.Save();
        SceneManager.LoadScene(levelToLoad);
    }
}
