/*
 * Handles menu navigation. Each public method loads one fixed scene by name, and open loads a game
 * scene chosen from a code read from the codigo text. Start adds an AudioSource holding the sound
 * clip, and Update returns to "inicio" on Escape in the macOS editor.
 */
using UnityEngine;
using UnityEngine.UI;
using Affdex;
using UnityEngine.SceneManagement;

public class controles : MonoBehaviour {
	string cena;
	//---------------------
	public Text codigo;
	public Text errosenha;
	/// <summary>
	/// Holds the text last read by open.
	/// </summary>
	public string senha = string.Empty;
	public AudioClip sound;


	/// <summary>
	/// Finds a component only after Start has added one.
	/// </summary>
	AudioSource source {
		get {
			return GetComponent<AudioSource>();
		}
	}
	void Start() 
	{	
		// Sets up the clip without playing it; nothing in this class plays it.
		gameObject.AddComponent<AudioSource> ();
		source.clip = sound;
		source.playOnAwake = false;

	}

	public void reconhecer(){SceneManager.LoadScene ("treino1");}
	public void expressar(){SceneManager.LoadScene ("seleciona");}
	public void talegria(){SceneManager.LoadScene ("alegria3");}
	public void ttristeza(){SceneManager.LoadScene ("tristeza3");}
	public void traiva(){SceneManager.LoadScene ("raiva3");}
	public void tmedo(){SceneManager.LoadScene ("medo3");}
	public void tdesgosto(){SceneManager.LoadScene ("desgosto3");}
	public void tsurpresa(){SceneManager.LoadScene ("surpresa3");}

	public void alegria(){SceneManager.LoadScene ("alegria");}
	public void inicio(){SceneManager.LoadScene ("inicio");}
	public void premio(){SceneManager.LoadScene ("fases");}
	public void treino(){SceneManager.LoadScene ("tseleciona");}
	public void ajuda(){SceneManager.LoadScene ("ajuda");}
	public void sobre(){SceneManager.LoadScene ("sobre");}
	public void equipe(){SceneManager.LoadScene ("equipe");}
	public void estatistica(){SceneManager.LoadScene ("stats");}
	public void ilha(){SceneManager.LoadScene ("mapa1");}

	public void mundo()
	{
		SceneManager.LoadScene ("alegria_deserto");
	}

	public void lake()
	{
		SceneManager.LoadScene ("surpresa_lake");
	}

	void Update()
	{
		// Applies only when running in the macOS editor.
		if (Application.platform == RuntimePlatform.OSXEditor && Input.GetKey(KeyCode.Escape)){
			SceneManager.LoadScene ("inicio");
		}
	}

	public void pescaria()
	{
		SceneManager.LoadScene ("jogo2-alegria");
	}
	public void baloes()
	{
		SceneManager.LoadScene ("jogo2-raiva");
	}
		
	public void ratos()
	{
		SceneManager.LoadScene ("jogo3-desgosto");
	}

	public void moedas()
	{
		SceneManager.LoadScene ("jogo5-tristeza");
	}

	public void fantasma()
	{
		SceneManager.LoadScene ("jogo6-medo");
	}
	public void vagalumes()
	{
		SceneManager.LoadScene ("jogo4-surpresa");
	}
	public void adivinhar(){
		SceneManager.LoadScene ("adivinhar");
	}
	public void open()
	{
		// Each accepted code matches only in all-lowercase or all-uppercase form. Mixed case or
		// unknown text loads no scene.
		senha = codigo.text.ToString();
		if(senha =="pes123" || senha== "PES123" ) {
			SceneManager.LoadScene ("jogo2-alegria");
		}

		if(senha =="bol123" || senha== "BOL123" ) {
			SceneManager.LoadScene ("jogo2-raiva");
		}

		if(senha =="pet123" || senha== "PET123" ) {
			SceneManager.LoadScene ("jogo3-desgosto");
		}

		if(senha =="vag123" || senha== "VAG123" ) {
			SceneManager.LoadScene ("jogo4-surpresa");
		}
		if(senha =="moy123" || senha== "MOY123" ) {
			SceneManager.LoadScene ("jogo5-tristeza");
		}
		if(senha =="fan123" || senha== "FAN123" ) {
			SceneManager.LoadScene ("jogo6-medo");
		}
	}
}
