/*
 * Lets the player preview emotion images by clicking a button. Start adds an AudioSource, caches
 * the Image named expressao and wires this object's Button to Proximo, which plays the click sound
 * and swaps the sprite according to the name of the selected UI object.
 */
using Affdex;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class treino3 : MonoBehaviour
{

    Image myImageComponent;

    //Imagens fases
    public Sprite imagem_alegria;
    public Sprite imagem_raiva;
    public Sprite imagem_desgosto;
    public Sprite imagem_surpresa;
    public Sprite imagem_tristeza;
    public Sprite imagem_medo;
    public Sprite imagem_neutro;
    string cena;

    public AudioClip sound;
    /// <summary>
    /// Both properties look up the component on every access, so a Button must already be on this
    /// object when Start runs.
    /// </summary>
    private Button button { get { return GetComponent<Button>(); } }
    private AudioSource source { get { return GetComponent<AudioSource>(); } }

    // Start is called before the first frame update
    void Start()
    {
        //de som
        gameObject.AddComponent<AudioSource>();
        source.clip = sound;
        source.playOnAwake = false;
        //fim som
        myImageComponent = GameObject.Find("expressao").GetComponent<Image>();
        button.onClick.AddListener(() => { Proximo(); });
    }

    void Proximo()
    {
        source.PlayOneShot(sound);
        // Relies on the clicked button being the EventSystem's selected object; a name matching
        // none of the six leaves the image unchanged.
        string s = EventSystem.current.currentSelectedGameObject.name;
        if (s == "alegria")
        {
            myImageComponent.sprite = imagem_alegria;
        }
        if (s == "tristeza")
        {
            myImageComponent.sprite = imagem_tristeza;
        }
        if (s == "raiva")
        {
            myImageComponent.sprite = imagem_raiva;
        }
        if (s == "medo")
        {
            myImageComponent.sprite = imagem_medo;
        }
        if (s == "desgosto")
        {
            myImageComponent.sprite = imagem_desgosto;
        }
        if (s == "surpresa")
        {
            myImageComponent.sprite = imagem_surpresa;
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
