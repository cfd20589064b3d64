/*
 * Scene-selection script: each of the seven public fase methods loads one fixed scene by name, for
 * use as UI button handlers. On Android, the back key returns to inicio.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class mapa : MonoBehaviour {
   
    public void fase1()
    {
        SceneManager.LoadScene("mapa-alegria");
    }
    public void fase2()
    {
        SceneManager.LoadScene("mapa-raiva");
    }
    public void fase3()
    {
        SceneManager.LoadScene("mapa-surpresa");
    }
    public void fase4()
    {
        SceneManager.LoadScene("mapa-desgosto");
    }
    public void fase5()
    {
        SceneManager.LoadScene("mapa-tristeza");
    }
    public void fase6()
    {
        SceneManager.LoadScene("mapa-medo");
    }
    public void fase7()
    {
        SceneManager.LoadScene("alegria_deserto");
    }
    // Use this for initialization
    void Start () {
	
	}

   
    // Update is called once per frame
    void Update()
    {
        // Unity maps the Android back button to KeyCode.Escape.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                SceneManager.LoadScene("inicio");
            }
        }
    }
}
