/*
 * Each public method loads one fixed scene. The dica methods open scenes treino4 to treino9, and
 * the back methods return to the scene named after the matching emotion.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class dicasv : MonoBehaviour
{
    public void alegriadica()
{
SceneManager.LoadScene("treino4");
}

public void raivadica()
{
SceneManager.LoadScene("treino5");
}

public void surpresadica()
{
SceneManager.LoadScene("treino6");
}

public void desgostodica()
{
SceneManager.LoadScene("treino7");
}

public void tristezadica()
{
SceneManager.LoadScene("treino8");
}

public void medodica()
{
SceneManager.LoadScene("treino9");
}

/// <summary>
/// Each back method is the return path for the dica method of the same emotion.
/// </summary>
public void backalegria()
{
SceneManager.LoadScene("alegria");
}

public void backraiva()
{
SceneManager.LoadScene("raiva");
}

public void backsurpresa()
{
SceneManager.LoadScene("surpresa");
}

public void backdesgosto()
{
SceneManager.LoadScene("desgosto");
}

public void backtristeza()
{
SceneManager.LoadScene("tristeza");
}

public void backmedo()
{
SceneManager.LoadScene("medo");
}

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
