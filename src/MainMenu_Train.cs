/*
 * Moves the menu train right at a constant speed and spawns a pooled smoke puff at smokeSpawn
 * every smokeInterval seconds. When the caboose reaches the stop marker, the train jumps back so
 * its own x equals the start marker, and all pooled smoke is disabled.
 */
using UnityEngine;

public class MainMenu_Train : MonoBehaviour
{
    public float speed = 0.2f;
    public float smokeInterval = 0.2f;

    public Transform smokeSpawn;
    public ObjectPool smokePool;

    public Transform caboose;
    public Transform start;
    public Transform stop;

    float nextSmoke;

    void Update()
    {
        transform.Translate(Vector2.right * speed * Time.deltaTime);

        if (Time.time >= nextSmoke)
        {
            smokePool.GetActivePooledObjectAtPosition(smokeSpawn.position);
            nextSmoke = Time.time + smokeInterval;
        }

        if (caboose.position.x >= stop.position.x)
        {
            // Only x is reset; y and z keep their current values.
            transform.position = new Vector3(start.position.x,
                                            transform.position.y,
                                            transform.position.z);

            smokePool.DisablePooledObjects();
        }
    }
}
