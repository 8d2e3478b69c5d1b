using UnityEngine;

/// <summary>
/// One screen of the EndLevel scene; EndLevelManager hides, loads and displays them in turn.
/// </summary>
public abstract class EndLevelDisplay : MonoBehaviour
{
	public GameObject staticElements;

	public GameObject buttons;

	public float waitTime;

	protected ScoreManager score;

	protected virtual void Awake()
	{
		this.score = ScoreManager.Instance;
	}

	public abstract void LoadElements();

	public abstract void DisplayElements();

	public abstract void HideElements();
}
