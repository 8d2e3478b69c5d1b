/*
 * With a spawnChance percent chance, places one to maxSpawns randomly chosen tree prefabs within
 * 2.5 units in x of the spawner, sets each one's height by its prefab, and then deactivates the
 * spawner. A piece landing within 0.5 units in x of an earlier one is deactivated rather than
 * moved.
 */
using UnityEngine;
using System;

public class TreeSpawner : MonoBehaviour
{
    public GameObject[] trees;
    private GameObject[] spawnedTrees;

    public int spawnChance = 20;
    public int maxSpawns = 3;

    private void Start()
    {
        // Sized for the largest possible batch, so slot i always exists.
        spawnedTrees = new GameObject[maxSpawns];

        if (UnityEngine.Random.Range(0, 100) < spawnChance)
        {
            int num = UnityEngine.Random.Range(0, maxSpawns) + 1;

            float xPos, yPos;
            for (int i = 0; i < num; i++)
            {
                xPos = UnityEngine.Random.Range(-2.5f, 2.5f);
				GameObject t = Instantiate(trees[UnityEngine.Random.Range(0, trees.Length)], new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation) as GameObject;
                // Unity names an instance after its prefab plus "(Clone)", so the name identifies
                // which prefab was drawn and which height offset it needs.
                switch (t.name)
                {
                    case "Tree(Clone)":
                        yPos = -0.1756745f;
                        break;
                    case "ShortTree(Clone)":
                        yPos = -0.3648626f;
                        break;
                    case "Bush(Clone)":
                        yPos = -0.335593f;
                        break;
                    default:
                        // An unrecognized prefab is logged and left at the spawner's height.
                        print("Invalid tree attempted to spawn.      " + t.name);
                        yPos = 0;
                        break;
                }
                t.transform.position = new Vector3(transform.position.x + xPos, transform.position.y + yPos, transform.position.z);

                if (i != 0)
                {
                    for (int j = 0; j < i; j++)
                    {
                        if (t.transform.position.x <= spawnedTrees[j].transform.position.x + 0.5f)
                        {
                            if (t.transform.position.x >= spawnedTrees[j].transform.position.x - 0.5f)
                            {
                                t.gameObject.SetActive(false);
                                break;
                            }
                        }
                    }
                }

                // A deactivated tree still passes this test, so it is stored and later trees are
                // also compared with it.
                if (t)
                {
                    spawnedTrees[i] = t;
                }
            }
        }

        gameObject.SetActive(false);
    }
}
