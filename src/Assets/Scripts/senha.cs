/*
 * Sets textosenha to a fixed two-line text chosen by the active scene's name, for "final" and
 * "final2" through "final6". Any other scene leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class senha : MonoBehaviour {

	private string cena;
	
	public Text textosenha;

	// Use this for initialization
	void Start () {

		Scene thisScene = SceneManager.GetActiveScene();
     	cena = thisScene.name;
		 // These tests are independent, but at most one can match because the scene has a single
		 // name.
		 if (cena=="final")
        {
			textosenha.text = "SENHA\nPES123";
        }
		if (cena == "final2")
        {
			textosenha.text = "SENHA\nBOL123";
        }
		if (cena == "final3")
        {
			textosenha.text = "SENHA\nPET123";
        }
		if (cena == "final4")
        {
			textosenha.text = "SENHA\nVAG123";
        }
		if (cena == "final5")
        {
			textosenha.text = "SENHA\nMOY123";
        }
		if (cena == "final6")
        {
			textosenha.text = "SENHA\nFAN123";
        }
	}

	// Update is called once per frame
	void Update () {

	}
}
