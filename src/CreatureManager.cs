/*
 * On start, picks a random number from 0 to 5 and spawns at most one of five prefabs at this
 * object's position, with no rotation.
 */
using UnityEngine;

public class CreatureManager : MonoBehaviour
{
    public GameObject Prefab1;
    public GameObject Prefab2;
    public GameObject Prefab3;
    public GameObject Prefab4;
    public GameObject Prefab5;
    int RandomNumber;

    void Start()
    {
        // The integer overload of Random.Range excludes its upper bound, so each value 0 through 5
        // has a one in six chance.
        RandomNumber = Random.Range(0, 6); // Random number between 0 and 5
        switch (RandomNumber)
        {
            // Value 0 spawns nothing, so about one start in six leaves the spot empty.
            case 0:
                // nothing
                break;
            case 1:
                // An unassigned prefab slot also yields no spawn, so with only Prefab1 set the
                // chance of a creature is one in six.
                if (Prefab1 != null)
                {
                    GameObject instantiatedPrefab = Instantiate(Prefab1, gameObject.transform.position, Quaternion.identity);
                }
                break;
            case 2:
                if (Prefab2 != null)
                {
                    GameObject instantiatedPrefab = Instantiate(Prefab2, gameObject.transform.position, Quaternion.identity);
                }
                break;
            case 3:
                if (Prefab3 != null)
                {
                    GameObject instantiatedPrefab = Instantiate(Prefab3, gameObject.transform.position, Quaternion.identity);
                }
                break;
            case 4:
                if (Prefab4 != null)
                {
                    GameObject instantiatedPrefab = Instantiate(Prefab4, gameObject.transform.position, Quaternion.identity);
                }
                break;
            case 5:
                if (Prefab5 != null)
                {
                    GameObject instantiatedPrefab = Instantiate(Prefab5, gameObject.transform.position, Quaternion.identity);
                }
                break;
            default:
                break;
        }
    }

    void Update()
    {

    }
}
