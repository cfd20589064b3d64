/*
 * Moves the training scenes forward in order, and on Android returns to inicio on the back key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class next : MonoBehaviour
{

    private string cena;

    void Start()
    {
        
        Scene scene = SceneManager.GetActiveScene();
        cena = scene.name;

    }

    // Update is called once per frame
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {

            SceneManager.LoadScene("inicio");
        }
    }

    /// <summary>
    /// Loads the next scene for the current one: treino1 goes to treino2, treino2 to treino3 and
    /// treino3 to finalt. Any other scene stays put.
    /// </summary>
    public void fproximo()
    {
        if (cena == "treino1")
        {
            SceneManager.LoadScene("treino2");
        }
        if (cena == "treino2")
        {
            SceneManager.LoadScene("treino3");
        }
        if (cena == "treino3")
        {
            SceneManager.LoadScene("finalt");
        }
    }
}
