using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Invoke("LoadMainMenu",10f);
    }
    public void LoadMainMenu()
    {
        SceneManager.LoadScene(0);
    }
}
