/*
 * Shows one page at a time from a set of GameObjects, starting at the first page on every enable.
 * With pagesRoll, next and previous wrap around and both buttons stay visible. Without it, the
 * buttons hide at the ends.
 */
using UnityEngine;

public class PageController : MonoBehaviour
{
	public bool pagesRoll;

	public GameObject nextButton;
	public GameObject previousButton;

	public GameObject[] pages;

	int currentPage;

	public void OnEnable()
	{
		for (int i = 0; i < pages.Length; i++)
			pages[i].SetActive(false);

		// At least one page is required; an empty array throws here.
		pages[0].SetActive(true);
		currentPage = 0;

		nextButton.SetActive(pages.Length > 1);
		// Without rolling, the first page has no previous page, so that button starts hidden.
		previousButton.SetActive(pagesRoll);
	}

	public void GoToNextPage()
	{
		if (currentPage != pages.Length - 1)
		{
			pages[currentPage].SetActive(false);
			currentPage++;
			pages[currentPage].SetActive(true);
		}
		else if (pagesRoll)
		{
			pages[currentPage].SetActive(false);
			currentPage = 0;
			pages[currentPage].SetActive(true);
		}

		if(!pagesRoll)
		{
			previousButton.SetActive(true);

			if (currentPage == pages.Length - 1)
				nextButton.SetActive(false);
		}
	}

	public void GoToPreviousPage()
	{
		if (currentPage != 0)
		{
			pages[currentPage].SetActive(false);
			currentPage--;
			pages[currentPage].SetActive(true);
		}
		else if (pagesRoll)
		{
			pages[currentPage].SetActive(false);
			currentPage = pages.Length - 1;
			pages[currentPage].SetActive(true);
		}

		if(!pagesRoll)
		{
			nextButton.SetActive(true);

			if (currentPage == 0)
				previousButton.SetActive(false);
		}
	}
}
