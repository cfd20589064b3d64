/*
 * Holds the player name across scenes. Start keeps gameManager alive through scene loads and adds
 * a silent AudioSource, OnGUI empties nome whenever inicio is active, and LoadGame opens alegria.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class game : MonoBehaviour
{
   
   public GameObject gameManager;
   private string cena;
   public AudioClip sound;

   public string nome = string.Empty;
   
   private AudioSource source
   {
      get
      {
         return GetComponent<AudioSource>();
      }
   }
   private void Start()
   {
       DontDestroyOnLoad(gameManager);
       gameObject.AddComponent<AudioSource>();
       source.clip = sound;
       source.playOnAwake = false;
   }

   private void Update() 
   {
   }

   /// <summary>
   /// OnGUI can run several times per frame, so the reset repeats for as long as inicio is the
   /// active scene.
   /// </summary>
   void OnGUI() 
   {
       Scene scene = SceneManager.GetActiveScene(); 
        cena = scene.name;
        if (cena == "inicio"){
            nome =  string.Empty;
        }
    }

    
    
   public void LoadGame()
   {
      SceneManager.LoadScene("alegria");
   }
 }
