/*
 * Builds the level's train out of car prefabs laid along x. Start runs three steps in a fixed
 * order: CalculateMinAndMax sets the car count and per-type caps from the difficulty and
 * LevelsCompleted, SetupDefaultSpawn picks which slot, if any, gets the default car, and SpawnCars
 * places a caboose, the middle cars, a pre-boss car, a boss car and a locomotive. The caboose and
 * each randomly chosen car add to ScoreManager.Instance.levelClearTime, so that total grows with
 * train length. The spawner then deactivates itself.
 */
using UnityEngine;

public class RailcarSpawn : MonoBehaviour
{
    /// <summary>
    /// Distance along x between consecutive car slots; slot i sits at xOffset * i from the spawner.
    /// </summary>
    public float xOffset = 10.4f;

    public GameObject caboose;
    public GameObject locomotive;
    public GameObject preBossCar;
    public GameObject defaultCar;
    public GameObject passengerCar;
    public GameObject boxCar;
    public GameObject woodenBoxCar;
    public GameObject coalCar;
    public GameObject logCar;
    public GameObject cargoCar;
    public GameObject pinkPassengerCar;
    public GameObject[] bossCars;

    /// <summary>
    /// Running counts of each type placed so far, compared against the matching percentage cap in
    /// SpawnRandomCar; the default car counts as a flat car.
    /// </summary>
    private int passCarCount;
    private int boxCarCount;
    private int flatCarCount;

    /// <summary>
    /// Slot index that receives the default car; 99 is larger than any slot index because
    /// numberOfCars is clamped to at most 15, so no slot matches it.
    /// </summary>
    private int defaultPosition = 2;
    /// <summary>
    /// Overwritten by CalculateMinAndMax before any use.
    /// </summary>
    private int numberOfCars = 8;

    /// <summary>
    /// Largest fraction of numberOfCars each type may fill; CalculateMinAndMax replaces these for
    /// each of the four difficulties.
    /// </summary>
    private float passCarPct = 0.6f;
    private float boxCarPct = 0.6f;
    private float flatCarPct = 0.5f;

    void Start()
    {
        // Must run first, because SetupDefaultSpawn draws from numberOfCars and SpawnCars relies
        // on both the count and the caps.
        CalculateMinAndMax();
        SetupDefaultSpawn();
        SpawnCars();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// This method uses the difficulty level and number of completed levels to determine 
    /// how many cars are going to spawn on this level.
    /// </summary>
    private void CalculateMinAndMax()
    {
        // These defaults stay only if the difficulty matches none of the cases below.
        int minCars = 8;
        int maxCars = 15;
        switch (ScoreManager.Instance.Difficulty)
        {
            case Difficulty.Easy:
                minCars = 5;
                maxCars = 11;
                passCarPct = 0.6f;
                boxCarPct = 0.5f;
                flatCarPct = 0.2f;
                break;
            case Difficulty.Normal:
                minCars = 7;
                maxCars = 13;
                passCarPct = 0.6f;
                boxCarPct = 0.5f;
                flatCarPct = 0.3f;
                break;
            case Difficulty.Hard:
                minCars = 9;
                maxCars = 15;
                passCarPct = 0.5f;
                boxCarPct = 0.5f;
                flatCarPct = 0.4f;
                break;
            case Difficulty.Insane:
                minCars = 9;
                maxCars = 15;
                passCarPct = 0.4f;
                boxCarPct = 0.4f;
                flatCarPct = 0.5f;
                break;

        }

        // The count grows by one per completed level, from the difficulty's minimum up to its
        // maximum; for example, Normal with 3 levels completed gives 7 + 3 = 10, and with 10
        // completed gives 17, clamped to 13.
        numberOfCars = Mathf.Clamp(minCars + ScoreManager.Instance.LevelsCompleted, minCars, maxCars);
    }

    /// <summary>
    /// This method determines the position of the default car before the main loop.
    /// On rounds 4, 8 and from round 12 on no default car is placed; otherwise it
    /// goes at a random position along the train.
    /// </summary>
    private void SetupDefaultSpawn()
    {
        // One-based round number, so round 4 means three levels completed.
        int roundNum = ScoreManager.Instance.LevelsCompleted + 1;
        if (roundNum == 4 || roundNum == 8 || roundNum >= 12)
        {
            defaultPosition = 99;
        }
        else
        {
            // The upper bound is exclusive, so the slot is always one of 0 to numberOfCars - 1.
            defaultPosition = UnityEngine.Random.Range(0, numberOfCars);
        }
    }

    /// <summary>
    /// This method actually instantiates the car enviroments and passes them into 
    /// the spawnRandomCar method for randomization.
    /// </summary>
    private void SpawnCars()
    {
        // The caboose sits 7.5 units behind slot 0 and adds a fixed 22.5 to the clear time.
        Instantiate(caboose, new Vector3(transform.position.x - 7.5f, transform.position.y + 0.07468361f, 0f), transform.rotation);
        ScoreManager.Instance.levelClearTime += 22.5f;

        for (int i = 0; i < numberOfCars; i++)
        {
            if (i == defaultPosition)
            {
                // The default car takes one place under the flat-car cap but adds nothing to the
                // clear time.
                Instantiate(defaultCar, new Vector3(transform.position.x + (xOffset * i), transform.position.y - 0.3287831f, 0), Quaternion.identity);
                flatCarCount++;
            }
            else
            {
                SpawnRandomCar(i);
            }
        }

        // The last three pieces continue past the final slot: the pre-boss car at slot
        // numberOfCars, the boss one slot further, and the locomotive at numberOfCars + 1.8; with
        // 10 cars and xOffset 10.4 they sit at 104, 114.4 and 122.72.
        Instantiate(preBossCar, new Vector3(transform.position.x + (xOffset * numberOfCars), transform.position.y, 0), Quaternion.identity);
        // Bosses cycle through bossCars by LevelsCompleted; with four boss cars and 5 levels
        // completed, index 5 % 4 = 1 is used.
        Instantiate(bossCars[ScoreManager.Instance.LevelsCompleted % bossCars.Length], new Vector3(transform.position.x + (xOffset * (numberOfCars + 1)), transform.position.y - 0.935731f, 0), Quaternion.identity);
        Instantiate(locomotive, new Vector3(transform.position.x + (xOffset * (numberOfCars + 1.8f)), transform.position.y - 0.1688966f, 0), Quaternion.identity);
    }

    /// <summary>
    /// This method will actually instatiate a random car environment.  
    /// It will also make sure that there are not too many of one particular 
    /// car on the level.
    /// </summary>
    /// <param name="offsetMultiplier">Offset multiplier.</param>
    private void SpawnRandomCar(int offsetMultiplier)
    {
        // Starting type 0, 1 or 2 (passenger, box, flat); a type whose cap is full hands over to
        // the next, and flat wraps back to passenger, so the loop ends as soon as any type still
        // has room.
        int randomNum = UnityEngine.Random.Range(0, 3);
        bool generationComplete = false;
        float spawnHeight = 0f;
        Vector3 spawnPlace;
        GameObject tempCar = passengerCar;


        while (!generationComplete)
        {
            switch (randomNum)
            {
                case 0:
                    // Adding 1f makes the division floating point; on Easy with 5 cars and a cap
                    // of 0.6, the third passenger car gives 3 / 5 = 0.6 and passes, while a fourth
                    // gives 0.8 and is refused.
                    if ((((passCarCount + 1f) / numberOfCars) <= passCarPct))
                    {
                        passCarCount++;
                        generationComplete = true;
                        // Each height is a vertical offset from the spawner's y for that prefab.
                        spawnHeight = -0.3218334f;
                        tempCar = passengerCar;
                        ScoreManager.Instance.levelClearTime += 12.5f;
                    }
                    else
                    {
                        randomNum++;
                    }
                    break;

                case 1:
                    if ((((boxCarCount + 1f) / numberOfCars) <= boxCarPct))
                    {
                        boxCarCount++;
                        generationComplete = true;

                        ScoreManager.Instance.levelClearTime += 12f;

                        // Draws 0 to 2, so one box car in three is wooden and two in three are the
                        // regular box car.
                        int subRandomNum = UnityEngine.Random.Range(0, 3);
                        switch (subRandomNum)
                        {
                            case 0:
                                spawnHeight = 0;
                                tempCar = woodenBoxCar;
                                break;
                            default:
                                spawnHeight = -0.04558685f;
                                tempCar = boxCar;
                                break;
                        }
                    }
                    else
                    {
                        randomNum++;
                    }

                    break;

                case 2:
                    if ((((flatCarCount + 1f) / numberOfCars) <= flatCarPct))
                    {
                        flatCarCount++;
                        generationComplete = true;

                        // Flat cars add 5 on Easy and Normal and 7 on Hard and Insane.
                        ScoreManager.Instance.levelClearTime += ((ScoreManager.Instance.Difficulty == Difficulty.Easy ||
                            ScoreManager.Instance.Difficulty == Difficulty.Normal) ? 5.0f : 7.0f);

                        // Draws 0 to 3, giving each of the four flat-car variants an equal chance.
                        int subRandomNum = UnityEngine.Random.Range(0, 4);
                        switch (subRandomNum)
                        {
                            case 0:
                                spawnHeight = -0.3287831f;
                                tempCar = pinkPassengerCar;
                                break;
                            case 1:
                                spawnHeight = 0.09201553f;
                                tempCar = coalCar;
                                break;
                            case 2:
                                spawnHeight = 0.1645643f;
                                tempCar = cargoCar;
                                break;
                            case 3:
                                spawnHeight = -0.1034988f;
                                tempCar = logCar;
                                break;
                        }
                    }
                    else
                    {
                        randomNum = 0;
                    }
                    break;
            }
        }

        // after we've picked the train car
        spawnPlace = new Vector3(transform.position.x + (xOffset * offsetMultiplier), transform.position.y + spawnHeight, 0);
        // The car goes at its slot's x with the chosen height; its rotation is identity rather
        // than the spawner's.
        Instantiate(tempCar, spawnPlace, Quaternion.identity);
    }
}
