/*
 * Pools copies of one prefab under a container. Start creates the first copies inactive, and Get
 * activates a free copy or, if the pool is dynamic, grows it. A copy returns to the pool just by
 * being deactivated.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PooleableBehaviour : MonoBehaviour
{
    [SerializeField]
    private GameObject objectToBePooled;
    [SerializeField]
    private int initialObjectCount = 10;
    [SerializeField]
    private Transform container;
    [SerializeField]
    private bool isDynamic = true;

    private List<GameObject> objects = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < initialObjectCount; i++)
        {
            GameObject go = InstantiateObject();
            go.SetActive(false);
            objects.Add(go);
        }
    }

    private GameObject InstantiateObject()
    {
        // Integer Random.Range excludes its upper bound, so each copy gets a whole-degree yaw from
        // 0 to 269.
        return Instantiate(objectToBePooled, Vector3.zero, Quaternion.Euler(0,Random.Range(0,270),0), container);
    }

    public GameObject Get()
    {
        GameObject go = objects.Where(obj => !obj.activeSelf).FirstOrDefault();
        // Objects created here join the list, so they are reused later.
        if (go == null && isDynamic)
        {
            go = InstantiateObject();
            objects.Add(go);
            go.SetActive(true);
        }
        else if (go != null)
        {
            go.SetActive(true);
        }
        // Null when every copy is active and isDynamic is false.
        return go;
    }

}
