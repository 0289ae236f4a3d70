/*
 * Spawns a random car prefab at one of four lane x positions whenever a randomly varying interval
 * has passed, using this object's z and rotation. Cars in lanes 0 and 1 get their y scale
 * mirrored. If the roll repeats the previous lane, nothing spawns and the timer is not reset, so
 * it rolls again next frame.
 */
using UnityEngine;

[System.Serializable]
public class spawnerScript : MonoBehaviour
{
    /// <summary>
    /// Lane x coordinates indexed by posRandomizer; they are stored as objects and cast back to
    /// float at spawn.
    /// </summary>
    public UnityScript.Lang.Array xPositions = new UnityScript.Lang.Array(new System.Object[]
    {
        -5.821619f,
        -3.29604f,
        -0.6567371f,
        1.886156f,
        1.886156f
    });
    /// <summary>
    /// Must hold at least ten prefabs, since car indexes run 0 to 9.
    /// </summary>
    public GameObject[] carsList;
    public int carRandomizer;
    public int posRandomizer;
    public float spawnRate;
    public float lastSpawn;
    public GameObject newCar;
    public int lastPos;
    public float Timer;
    public virtual void Update()
    {
        if (Time.time > spawnRate + lastSpawn)
        {
            carRandomizer = UnityEngine.Random.Range(0, 10);
            // Integer Range excludes its maximum, so lanes 0 to 3.
            posRandomizer = UnityEngine.Random.Range(0, 4);
            if (lastPos != posRandomizer)
            {
                if (posRandomizer == 2 || posRandomizer == 3)
                {
                    newCar = (GameObject)UnityEngine.Object.Instantiate(carsList[carRandomizer],
                        new Vector3(
                            (float)xPositions[posRandomizer],
                            0.150499f,
                            gameObject.transform.position.z),
                        transform.rotation);
                }
                if (posRandomizer == 0 || posRandomizer == 1)
                {
                    newCar = (GameObject)UnityEngine.Object.Instantiate(carsList[carRandomizer],
                        new Vector3(
                            (float)xPositions[posRandomizer],
                            0.150499f,
                            gameObject.transform.position.z),
                        transform.rotation);
                    var scale = newCar.transform.localScale;
                    // Mirrors the car vertically, for example a y scale of 1 becomes -1.
                    scale.y = -scale.y;
                    newCar.transform.localScale = scale;
                }
                lastSpawn = Time.time;
                // The next gap is drawn as a float between 0.25 and 3 seconds.
                spawnRate = UnityEngine.Random.Range(0.25f, 3f);
                lastPos = posRandomizer;
            }
        }
    }

    public virtual void Main()
    {
    }
}
