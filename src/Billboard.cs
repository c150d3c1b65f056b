using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the facing is visible while editing the scene.
/// </summary>
[ExecuteInEditMode]
public class Billboard : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Turns this object toward the main camera every frame.
        transform.LookAt(Camera.main.transform);
    }
}
