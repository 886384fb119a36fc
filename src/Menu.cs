using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void LoadScene()
    {
        // Loads by build index, so scene order in Build Settings matters.
        SceneManager.LoadScene(1);
    }
}
