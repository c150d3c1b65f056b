using System.Collections;
using UnityEngine;

// Remove the pozzle after a couple of seconds
public class DecalDestroyer : MonoBehaviour
{
    public float lifeTime = 5.0f;

    /// <summary>
    /// Start runs as a coroutine: waits lifeTime seconds, then destroys the object.
    /// </summary>
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(lifeTime);
        Destroy(gameObject);
    }
}
