/*
 * Button hook that loads the scene named in nextLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextButton : MonoBehaviour
{
    public string nextLevel;

    public void GoToNextLevel()
    {
        SceneManager.LoadScene(nextLevel);
    }
}
