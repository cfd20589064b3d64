/*
 * Runs a sadness game scene from Affdex face results. Each results callback reads six emotion
 * scores for every detected face and shows a character sprite for the leading emotion. It also
 * counts the results in which sadness leads. Every 50 sadness-led results hide one more coin, show
 * a vaga sprite in its paired slot and lower the points label. At 300, Fase2 moves from
 * jogo5-tristeza to final6. Every 20th face result posts the scores, the patient name and the
 * scene name to two endpoints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Affdex;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class moedas : ImageResultsListener
{

    public Text textArea;
    public AudioClip sound;
    public int facelost;

    /// <summary>
    /// Counts face results in which sadness did not lead. Only the exact value 50 plays the sadness
    /// hint.
    /// </summary>
    public int error;

    /// <summary>
    /// Counts face results rather than frames and drives the posting every 20.
    /// </summary>
    public int contador;
    public string nome = String.Empty;

    public Text pontos;
    public AudioSource soundTarget;
    public AudioClip clipTarget;

    private AudioSource[] allAudioSources;

    /// <summary>
    /// Serialized, so Inspector values replace these defaults. Post uses BASE_URL and Post2 uses
    /// BASE_URL2.
    /// </summary>
    [SerializeField]
    private string BASE_URL = "https://docs.google.com/forms/d/e/FORM_ID_PLACEHOLDER/formResponse";
    [SerializeField]
    private string BASE_URL2 = "https://emotions.example/api/face_emotion3.php";

    public float Alegria;
    public float Tristeza;
    public float Desgosto;
    public float Raiva;
    public float Medo;
    public float Surpresa;

    public string Paciente;

    private Image myImageComponent;
    private Image myImageComponent2;
    /// <summary>
    /// Coins and v slots are paired by number: crossing threshold n*50 hides moeda n and puts the
    /// vaga sprite on v n.
    /// </summary>
    private Image moeda1;
    private Image moeda2;
    private Image moeda3;
    private Image moeda4;
    private Image moeda5;
    private Image moeda6;
    private Image v1;
    private Image v2;
    private Image v3;
    private Image v4;
    private Image v5;
    private Image v6;

    public Sprite imagem_alegria;
    public Sprite imagem_raiva;
    public Sprite imagem_desgosto;
    public Sprite imagem_surpresa;
    public Sprite imagem_tristeza;
    public Sprite imagem_medo;
    public Sprite imagem_neutro;
    public Sprite vaga;
    public Sprite transparencia;

    /// <summary>
    /// Active scene name from Start, sent as the emocao field and re-read by Fase2.
    /// </summary>
    private string cena;
    private string AlegriaData;
    private string TristezaData;
    private string SurpresaData;
    private string DesgostoData;
    private string MedoData;
    private string RaivaData;

    private string EmocaoData;

    public FeaturePoint[] featurePointsList;

    /// <summary>
    /// GetComponent returns the first AudioSource on this object, which is the one Start adds
    /// before soundTarget, as long as none existed before.
    /// </summary>
    AudioSource source
    {
        get { return GetComponent<AudioSource>(); }
    }
    /// <summary>
    /// Stops every active AudioSource in the loaded scenes.
    /// </summary>
    void StopAllAudio()
    {
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (AudioSource audioS in allAudioSources) { audioS.Stop(); }
    }

    /// <summary>
    /// Plays a hint clip on soundTarget by key. Only "dtristeza" is handled, loading
    /// sounds/dica-tristeza through Resources. Other keys do nothing.
    /// </summary>
    private void playSound(string ss)
    {
        switch (ss)
        {
            
            case "dtristeza":

                clipTarget = (AudioClip)Resources.Load("sounds/dica-tristeza");
                soundTarget.clip = clipTarget;
                soundTarget.loop = false;
                soundTarget.playOnAwake = false;
                soundTarget.Play();

                break;

        }
    }

    /// <summary>
    /// Posts the six emotion strings and the patient name to BASE_URL, then only waits for
    /// completion without reading the response.
    /// </summary>
    IEnumerator Post(string AlegriaData, string TristezaData, string DesgostoData, string RaivaData, string SurpresaData, string MedoData, string Paciente)
    {
        WWWForm form = new WWWForm();
        form.AddField("entry.281780547", AlegriaData);
        form.AddField("entry.1302760539", TristezaData);
        form.AddField("entry.449416885", RaivaData);
        form.AddField("entry.1957615241", MedoData);
        form.AddField("entry.984058106", DesgostoData);
        form.AddField("entry.2049552934", SurpresaData);
        form.AddField("entry.1143935789", Paciente);
        byte[] rawData = form.data;
        WWW www = new WWW(BASE_URL, rawData);
        yield return www;
    }

    /// <summary>
    /// Posts the emotion values, the scene name and the patient name to BASE_URL2. Unlike the fear
    /// scene, no expression scores are sent.
    /// </summary>
    IEnumerator Post2(string AlegriaData, string TristezaData, string DesgostoData, string RaivaData, string SurpresaData, string MedoData, string EmocaoData, string Paciente)
    {
        WWWForm form = new WWWForm();
        form.AddField("alegria", AlegriaData);
        form.AddField("tristeza", TristezaData);
        form.AddField("raiva", RaivaData);
        form.AddField("medo", MedoData);
        form.AddField("desgosto", DesgostoData);
        form.AddField("surpresa", SurpresaData);
        form.AddField("emocao", EmocaoData);
        form.AddField("paciente", Paciente);
        byte[] rawData = form.data;
        WWW www = new WWW(BASE_URL2, rawData);
        yield return www;
    }

    public override void onFaceFound(float timestamp, int faceId)
    {
        Debug.Log("Found the face");
    }


    /// <summary>
    /// The reminder sound plays on the fourth loss, then the count starts again from 0.
    /// </summary>
    public override void onFaceLost(float timestamp, int faceId)
    {
        Debug.Log("Lost the face");
        facelost = facelost + 1;
        if (facelost > 3)
        {
            source.PlayOneShot(sound);
            facelost = 0;
        }
    }

    /// <summary>
    /// Counts sadness-led results for the whole scene and is never reset, so the equality test
    /// against 300 holds on exactly one result.
    /// </summary>
    private int limiar;


    /// <summary>
    /// Runs the game logic once per detected face, so counters advance per face, not per frame. An
    /// empty dictionary only tints the text pale red.
    /// </summary>
    public override void onImageResults(Dictionary<int, Face> faces)
    {
        if (faces.Count > 0)
        {
            DebugFeatureViewer Feature=GameObject.FindObjectOfType<DebugFeatureViewer>();
            if(Feature!=null)
            {
                Feature.ShowFace(faces.Values.First());
            }
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                textArea.fontSize = 36;
            else
                textArea.fontSize = 12;

            textArea.text = faces.Values.First().ToString();
            textArea.CrossFadeColor(Color.white, 0.2f, true, false);

        }



        else
        {
            textArea.CrossFadeColor(new Color(1.0f, 0.7f, 0.7f), 0.2f, true, false);
        }

        foreach (KeyValuePair<int, Face> pair in faces)
        {
            int key = pair.Key;
            Face face = pair.Value;
            contador = contador + 1;

            
            // Each TryGetValue writes straight into a public field, so after the loop the fields
            // hold the last face's scores.
            face.Emotions.TryGetValue (Emotions.Joy, out Alegria);
            face.Emotions.TryGetValue(Emotions.Sadness, out Tristeza);
            face.Emotions.TryGetValue(Emotions.Disgust, out Desgosto);
            face.Emotions.TryGetValue(Emotions.Surprise, out Surpresa);
            face.Emotions.TryGetValue(Emotions.Anger, out Raiva);
            face.Emotions.TryGetValue(Emotions.Fear, out Medo);
            
            // Two decimals with a dot regardless of device locale, for example 0.456 becomes
            // "0.46".
            AlegriaData = Alegria.ToString("F2", CultureInfo.InvariantCulture);
            TristezaData = Tristeza.ToString("F2", CultureInfo.InvariantCulture);
            DesgostoData = Desgosto.ToString("F2", CultureInfo.InvariantCulture);
            MedoData = Medo.ToString("F2", CultureInfo.InvariantCulture);
            RaivaData = Raiva.ToString("F2", CultureInfo.InvariantCulture);
            SurpresaData = Surpresa.ToString("F2", CultureInfo.InvariantCulture);
            EmocaoData = cena;
            Paciente = nome;

            // Posts once every 20 face results, using only the current face's values.
            if (contador == 20)
            {
                StartCoroutine(Post(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, Paciente));
                StartCoroutine(Post2(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, EmocaoData, Paciente));
                contador = 0;

            }

            // True only at exactly 50. The increment to 51 keeps the hint from playing again.
            if (error == 50) 
            {

                playSound("dtristeza");
                error = error + 1;

            }


            // Sadness must beat all five other emotions strictly. A tie with any of them goes to
            // the else branch and counts as an error.
            if ((Tristeza > Raiva) && (Tristeza > Desgosto) && (Tristeza > Alegria) && (Tristeza > Surpresa)&& (Tristeza > Medo))
            {
                myImageComponent.sprite = imagem_tristeza;
                // The thresholds are cumulative: at limiar 260 the blocks for 50 to 250 all run,
                // so coins 1 to 5 are hidden and pontos shows "1".
                limiar = limiar + 1;
                if (limiar >= 50)
                {
                    moeda1.sprite = transparencia;
                    
                    pontos.text = "5";
                    
                    v1.sprite = vaga;

                }
                if (limiar >= 100)
                {
                    moeda2.sprite = transparencia;
                    pontos.text = "4";
                    
                    v2.sprite = vaga;


                }
                if (limiar >= 150)
                {
                    moeda3.sprite = transparencia;
                    pontos.text = "3";
                    
                    v3.sprite = vaga;

                }
                if (limiar >= 200)
                {
                    moeda4.sprite = transparencia;
                    pontos.text = "2";
                    
                    v4.sprite = vaga;


                }
                if (limiar >= 250)
                {
                    moeda5.sprite = transparencia;
                    pontos.text = "1";
                    
                    v5.sprite = vaga;

                }

                if (limiar >= 300)
                {
                    moeda6.sprite = transparencia;
                    pontos.text = "0";
                    
                    v6.sprite = vaga;
                    // Starts the scene change once, on the result that brings limiar to exactly
                    // 300.
                    if (limiar == 300) { StartCoroutine(Fase2()); }


                }






            }
            else
            {
                // Each block needs a strict lead over every other emotion. Ties keep the previous
                // sprite, and imagem_tristeza is never chosen here.
                if ((Desgosto > Tristeza) && (Desgosto > Raiva) && (Desgosto > Alegria) && (Desgosto > Surpresa)&& (Desgosto > Medo))
                {
                    myImageComponent.sprite = imagem_desgosto;
                }
                if ((Medo > Tristeza) && (Medo > Raiva) && (Medo > Alegria)&& (Medo > Surpresa)&& (Medo > Desgosto))
                {
                    myImageComponent.sprite = imagem_medo;
                }
                if ((Alegria > Tristeza) && (Alegria > Desgosto) && (Alegria > Raiva) && (Alegria >Surpresa)&& (Alegria >Medo))
                {
                    myImageComponent.sprite = imagem_alegria;
                }
                if ((Raiva > Tristeza) && (Raiva > Desgosto) && (Raiva > Surpresa) && (Raiva > Alegria) && (Raiva > Medo))
                {
                    myImageComponent.sprite = imagem_raiva;
                }
                if ((Surpresa > Tristeza) && (Surpresa > Desgosto) && (Surpresa > Alegria) && (Surpresa > Raiva) && (Surpresa > Medo))
                {
                    myImageComponent.sprite = imagem_surpresa;
                }

                // Counts every non-sadness result toward the hint trigger.
                error = error + 1;
            }

            featurePointsList = face.FeaturePoints;

        }




    }

    /// <summary>
    /// Logs the time, waits one second, then loads final6 only if the active scene is
    /// jogo5-tristeza.
    /// </summary>
    private IEnumerator Fase2()
    {

        print(Time.time);
        yield return new WaitForSeconds(1);

        Scene scene = SceneManager.GetActiveScene();
        cena = scene.name;
        if (cena == "jogo5-tristeza")
        {
            SceneManager.LoadScene("final6");
        }

    }



    /// <summary>
    /// The scene must contain personagem, moeda1 to moeda6, v1 to v6 and a GameManager with a game
    /// component. Otherwise Find returns null and GetComponent throws.
    /// </summary>
    void Start()
    {
        myImageComponent = GameObject.Find("personagem").GetComponent<Image>();
        moeda1 = GameObject.Find("moeda1").GetComponent<Image>();

        moeda2 = GameObject.Find("moeda2").GetComponent<Image>();

        moeda3 = GameObject.Find("moeda3").GetComponent<Image>();

        moeda4 = GameObject.Find("moeda4").GetComponent<Image>();

        moeda5 = GameObject.Find("moeda5").GetComponent<Image>();

        moeda6 = GameObject.Find("moeda6").GetComponent<Image>();

        v1 = GameObject.Find("v1").GetComponent<Image>();

        v2 = GameObject.Find("v2").GetComponent<Image>();

        v3 = GameObject.Find("v3").GetComponent<Image>();

        v4 = GameObject.Find("v4").GetComponent<Image>();

        v5 = GameObject.Find("v5").GetComponent<Image>();

        v6 = GameObject.Find("v6").GetComponent<Image>();

        Scene scene = SceneManager.GetActiveScene();
        cena = scene.name;
        nome = GameObject.Find("GameManager").GetComponent<game>().nome;

        // Added before soundTarget so the source property returns this reminder source, keeping
        // hint clips on their own AudioSource.
        gameObject.AddComponent<AudioSource>();
        source.clip = sound;
        source.playOnAwake = false;

        soundTarget = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// On Android the back key returns to inicio.
    /// </summary>
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {

            SceneManager.LoadScene("inicio");
        }



    }
}
