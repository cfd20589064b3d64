/*
 * Runs a surprise stage driven by face analysis: each face result supplies six emotion scores, and
 * the code reacts to the emotion that strictly outscores the other five. Each surprise-dominant
 * face raises limiar; every 50 steps one vagalume image is blanked, its matching v image gets the
 * vaga sprite, and the points text counts down from 5 to 0, with Fase2 loading the final scene at
 * 300. Other dominant emotions only set the character sprite and raise error, which plays a hint
 * once at 50. When the face counter reaches 20 the emotion strings go to two web forms. Start must
 * run first to resolve the Images and AudioSources.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Affdex;

public class vagalume : Affdex.ImageResultsListener
{
    public Text textArea;
    public AudioClip sound;
    /// <summary>
    /// Face-lost count; the fourth loss plays the alert and resets it to 0.
    /// </summary>
    public int facelost;
    /// <summary>
    /// Faces where surprise was not strictly dominant; bumped past 50 once the hint plays, so the
    /// hint fires a single time.
    /// </summary>
    public int error;
    /// <summary>
    /// Faces processed since the last post; each face in a batch adds one.
    /// </summary>
    public int contador;
    public Text pontos;
    public AudioSource soundTarget = null;
    public AudioClip clipTarget;
    AudioSource[] allAudioSources;
    /// <summary>
    /// Scores of the last face processed, filled by TryGetValue and compared to find the dominant
    /// emotion.
    /// </summary>
    public float Alegria;
    public float Tristeza;
    public float Desgosto;
    public float Raiva;
    public float Medo;
    public float Surpresa;
    public string Paciente;
    public string nome = string.Empty;
    Image myImageComponent;
    Image myImageComponent2;
    /// <summary>
    /// Six Images blanked with transparencia as limiar passes 50, 100, 150, 200, 250 and 300.
    /// </summary>
    Image vagalume1;
    Image vagalume2;
    Image vagalume3;
    Image vagalume4;
    Image vagalume5;
    Image vagalume6;
    /// <summary>
    /// Six Images given the vaga sprite at those same thresholds, one for each blanked vagalume
    /// image.
    /// </summary>
    Image v1;
    Image v2;
    Image v3;
    Image v4;
    Image v5;
    Image v6;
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
    /// Active scene name, read in Start and again in Fase2, sent as the emocao field.
    /// </summary>
    string cena;
    private string AlegriaData;
    private string TristezaData;
    private string SurpresaData;
    private string DesgostoData;
    private string MedoData;
    private string RaivaData;
    private string EmocaoData;

    /// <summary>
    /// Surprise-dominant face count; it is only incremented, so earlier threshold changes persist.
    /// </summary>
    int limiar;

    // variaveis docs
    [SerializeField]
    private string BASE_URL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";

    /// <summary>
    /// Looked up through GetComponent on each access, returning the first AudioSource here, which
    /// Start adds for the face-lost alert.
    /// </summary>
    private AudioSource source
    {
        get { return GetComponent<AudioSource>(); }
    }
    /// <summary>
    /// Stops every active AudioSource the scene-wide search returns.
    /// </summary>
    private void StopAllAudio()
    {
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource audioS in allAudioSources)
        {
            audioS.Stop();
        }
    }

    /// <summary>
    /// Recognises only "dsurpresa", loading its clip from Resources and playing it once on
    /// soundTarget; other keys are ignored.
    /// </summary>
    private void playSound(string ss)
    {

        switch (ss)
        {
            //som da causa emocoinal
            case "dsurpresa":
                clipTarget = Resources.Load("sounds/dica-surpresa") as AudioClip;
                soundTarget.clip = clipTarget;
                soundTarget.loop = false;
                soundTarget.playOnAwake = false;
                soundTarget.Play();
                break;
        }
    }
    /// <summary>
    /// Builds a form of the six emotion strings plus the player name under fixed opaque entry keys
    /// and POSTs it, yielding until the request finishes; the response is not read.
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

    // variaveis nossa api
    [SerializeField]
    private string BASE_URL2 = "https://emotions.example/api/face_emotion3.php";
    /// <summary>
    /// Sends the emotion strings, scene name and player name under plain field names; no expression
    /// values are included.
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

    public override void onFaceLost(float timestamp, int faceId)
    {
        Debug.Log("Lost the face");
        // Losses 1 to 3 only log; the fourth plays the alert and restarts the count.
        facelost++;
        if (facelost > 3)
        {
            source.PlayOneShot(sound);
            facelost = 0;
        }
    }
    public FeaturePoint[] featurePointsList;

    /// <summary>
    /// Updates the debug view and text from the first face, then processes every face in the batch:
    /// scores, periodic posting, the hint, then game state.
    /// </summary>
    public override void onImageResults(Dictionary<int, Face> faces)
    {
        if (faces.Count > 0)
        {
            DebugFeatureViewer dbView = FindObjectOfType<DebugFeatureViewer>();
            if (dbView != null)
            {
                dbView.ShowFace(faces.Values.First());
            }

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                textArea.fontSize = 36        //equivalent of 12 pixels.
            ;
            }
            else
            {
                textArea.fontSize = 12;
            }
            textArea.text = faces.Values.First().ToString();
            textArea.CrossFadeColor(Color.white, 0.2f, true, false);
        }
        else
        {
            // No faces: the text tints pale red and the loop below has nothing to process.
            textArea.CrossFadeColor(new Color(1.0f, 0.7f, 0.7f, 1.0f), 0.2f, true, false);
        }
        foreach (KeyValuePair<int, Face> pair in faces)
        {
            int id = pair.Key;
            Face face = pair.Value;
            // Counted per face, so several faces in view reach 20 sooner.
            contador++;



            face.Emotions.TryGetValue(Emotions.Joy, out Alegria);
            face.Emotions.TryGetValue(Emotions.Sadness, out Tristeza);
            face.Emotions.TryGetValue(Emotions.Disgust, out Desgosto);
            face.Emotions.TryGetValue(Emotions.Surprise, out Surpresa);
            face.Emotions.TryGetValue(Emotions.Anger, out Raiva);
            face.Emotions.TryGetValue(Emotions.Fear, out Medo);



            // para enviar para o form do docs
            AlegriaData = Alegria.ToString("F2", CultureInfo.InvariantCulture);
            // Two decimals with a dot separator regardless of device locale, e.g. 0.456 gives
            // "0.46".
            TristezaData = Tristeza.ToString("F2", CultureInfo.InvariantCulture);
            DesgostoData = Desgosto.ToString("F2", CultureInfo.InvariantCulture);
            MedoData = Medo.ToString("F2", CultureInfo.InvariantCulture);
            RaivaData = Raiva.ToString("F2", CultureInfo.InvariantCulture);
            SurpresaData = Surpresa.ToString("F2", CultureInfo.InvariantCulture);
            EmocaoData = cena;
            Paciente = nome;


            //20 = 1seg
            if (contador == 20)
            {
                // Both posts start concurrently from this face's strings.
                StartCoroutine(Post(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, Paciente));
                StartCoroutine(Post2(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, EmocaoData, Paciente));
                // Restarts the 20-face cycle.
                contador = 0;
            }
            //se o erro chegar a 50 a crianca nao realizou a acao esperada e ganha uma dica
            if (error == 50)
            {
                // Tested before this face's dominance check; the increment to 51 keeps the hint
                // from repeating.
                playSound("dsurpresa");
                error++;
            }

            // Surprise must strictly beat all five others; a tie at the top, e.g. all scores 0,
            // counts as a miss.
            if (Surpresa > Tristeza && Surpresa > Desgosto && Surpresa > Alegria && Surpresa > Raiva && Surpresa > Medo)
            {

                myImageComponent.sprite = imagem_surpresa;
                // Trace: at limiar 200 the blocks for 50 through 200 all run on each face, leaving
                // four vagalume images blank, v1 to v4 showing vaga, and pontos at "2" from the
                // last block that ran.
                limiar++;

                if (limiar >= 50)
                {
                    vagalume1.sprite = transparencia;
                    pontos.text = "5";
                    v1.sprite = vaga;
                }
                if (limiar >= 100)
                {
                    vagalume2.sprite = transparencia;
                    pontos.text = "4";
                    v2.sprite = vaga;
                }
                if (limiar >= 150)
                {
                    vagalume3.sprite = transparencia;
                    pontos.text = "3";
                    v3.sprite = vaga;
                }
                if (limiar >= 200)
                {
                    vagalume4.sprite = transparencia;
                    pontos.text = "2";
                    v4.sprite = vaga;
                }
                if (limiar >= 250)
                {
                    vagalume5.sprite = transparencia;
                    pontos.text = "1";
                    v5.sprite = vaga;
                }
                if (limiar >= 300)
                {
                    vagalume6.sprite = transparencia;
                    pontos.text = "0";
                    v6.sprite = vaga;
                    // The equality check starts the scene change once, even though limiar keeps
                    // rising.
                    if (limiar == 300) { StartCoroutine(Fase2()); }
                    Fase2();
                }
            }
            else
            {



                // Surprise is omitted because this branch means it was not strictly greatest; at
                // most one of these strict tests passes, and none on a tie.
                if (Desgosto > Tristeza && Desgosto > Raiva && Desgosto > Alegria && Desgosto > Surpresa && Desgosto > Medo)
                {
                    myImageComponent.sprite = imagem_desgosto;
                }
                if (Medo > Tristeza && Medo > Raiva && Medo > Alegria && Medo > Surpresa && Medo > Desgosto)
                {
                    myImageComponent.sprite = imagem_medo;
                }
                if (Alegria > Tristeza && Alegria > Desgosto && Alegria > Raiva && Alegria > Surpresa && Alegria > Medo)
                {
                    myImageComponent.sprite = imagem_alegria;
                }
                if (Raiva > Tristeza && Raiva > Desgosto && Raiva > Surpresa && Raiva > Alegria && Raiva > Medo)
                {
                    myImageComponent.sprite = imagem_raiva;
                }
                if (Tristeza > Raiva && Tristeza > Desgosto && Tristeza > Alegria && Tristeza > Surpresa && Tristeza > Medo)
                {
                    myImageComponent.sprite = imagem_tristeza;
                }
                // Counts this face as a miss even when no sprite changed.
                error++;
            }
            // Retains the last face's feature points.
            featurePointsList = face.FeaturePoints;
        }

    }
    /// <summary>
    /// After a one-second wait, re-reads the active scene into cena and loads final5 only when the
    /// scene is jogo4-surpresa.
    /// </summary>
    IEnumerator Fase2()
    {
        print(Time.time);
        yield return new WaitForSeconds(1);
        Scene sceneAtual = SceneManager.GetActiveScene();
        cena = sceneAtual.name;
        //serve para checar se esta na cena que eu quero, nao precisa desse if
        if (cena == "jogo4-surpresa")
        {
            SceneManager.LoadScene("final5");
        }


    }

    // Use this for initialization
    void Start()
    {
        // Each named object must exist, since GameObject.Find yields null for a missing name and
        // GetComponent would then throw.
        myImageComponent = GameObject.Find("personagem").GetComponent<Image>();
        vagalume1 = GameObject.Find("vagalume1").GetComponent<Image>();
        vagalume2 = GameObject.Find("vagalume2").GetComponent<Image>();
        vagalume3 = GameObject.Find("vagalume3").GetComponent<Image>();
        vagalume4 = GameObject.Find("vagalume4").GetComponent<Image>();
        vagalume5 = GameObject.Find("vagalume5").GetComponent<Image>();
        vagalume6 = GameObject.Find("vagalume6").GetComponent<Image>();
        v1 = GameObject.Find("v1").GetComponent<Image>();
        v2 = GameObject.Find("v2").GetComponent<Image>();
        v3 = GameObject.Find("v3").GetComponent<Image>();
        v4 = GameObject.Find("v4").GetComponent<Image>();
        v5 = GameObject.Find("v5").GetComponent<Image>();
        v6 = GameObject.Find("v6").GetComponent<Image>();


        Scene sceneAtual = SceneManager.GetActiveScene();
        cena = sceneAtual.name;

        // Needs a GameManager object carrying a game component.
        nome = GameObject.Find("GameManager").GetComponent<game>().nome;

        // mostrar a mensagem de alerta caso o rosto da crianca seja perdido
        gameObject.AddComponent<AudioSource>();
        // The alert source is added ahead of soundTarget, so the source property finds it first.
        source.clip = sound;
        source.playOnAwake = false;

        // o som para dar a dica a crianca
        soundTarget = gameObject.AddComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // The Android back key, read as Escape, returns to the inicio scene.
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("inicio");
        }

    }
}
