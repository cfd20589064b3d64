/*
 * Drives a facial-expression game level: it receives per-frame face results from the Affdex
 * listener base class, shows the dominant emotion as a character sprite, and rewards sustained
 * surprise. Start must run first, because it caches the named scene Images, reads the player name
 * from the GameManager and adds the AudioSources that the other methods use. onImageResults stores
 * each face's emotion and expression scores in fields and formats them as strings. Every 20th face
 * it sends them to two web endpoints through the Post and Post2 coroutines. Frames where surprise
 * is strictly the highest score advance a counter that swaps bananas for monkeys and counts the
 * score text down. When that counter reaches 300, it starts Fase2 to change scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SceneManagement;
public class surpresamapa : Affdex.ImageResultsListener
{


    public Text textArea;
    public AudioClip sound;
    /// <summary>
    /// Count of lost-face events since the last alert; onFaceLost resets it once the alert sound
    /// plays.
    /// </summary>
    public int facelost;
    /// <summary>
    /// Counts face results where surprise was not the top emotion; reaching exactly 50 triggers the
    /// surprise hint once.
    /// </summary>
    public int error;
    /// <summary>
    /// Counts processed faces between uploads; it goes back to 0 after each send at 20.
    /// </summary>
    public int contador;
    public Text pontos;
    //musica
    public AudioSource soundTarget;
    public AudioClip clipTarget;
    AudioSource[] allAudioSources;

    /// <summary>
    /// Latest emotion scores, written by onImageResults for each face and compared to pick the
    /// dominant emotion.
    /// </summary>
    public float Alegria;
    public float Tristeza;
    public float Desgosto;
    public float Raiva;
    public float Medo;
    public float Surpresa;
    public string Paciente;

    /// <summary>
    /// Looked up on every access, so it is null until Start adds an AudioSource.
    /// </summary>
    private AudioSource source { get { return GetComponent<AudioSource>(); } }
    Image myImageComponent;
    Image myImageComponent2;
    Image banana1;
    Image banana2;
    Image banana3;
    Image banana4;
    Image banana5;
    Image banana6;
    Image macaco1;
    Image macaco2;
    Image macaco3;
    Image macaco4;
    Image macaco5;
    Image macaco6;

    //Imagens fases
    public Sprite imagem_alegria;
    public Sprite imagem_raiva;
    public Sprite imagem_desgosto;
    public Sprite imagem_surpresa;
    public Sprite imagem_tristeza;
    public Sprite imagem_medo;
    public Sprite imagem_neutro;
    public Sprite macaco;
    public Sprite transparencia;

    /// <summary>
    /// Active scene name, set in Start and again in Fase2, and uploaded as the emotion label.
    /// </summary>
    string cena;
    string AlegriaData;
    string TristezaData;
    string SurpresaData;
    string DesgostoData;
    string MedoData;
    string RaivaData;
    string EmocaoData;

    /// <summary>
    /// Player name, copied from the GameManager's game component in Start.
    /// </summary>
    public string nome = string.Empty;
    [SerializeField] private string BASE_URL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";
    //coisas novas para mandar
    [SerializeField] private string BASE_URL2 = "https://api.example/api/face_emotion3.php";
    /// <summary>
    /// Raw expression scores written for each face; the string fields below hold the same values
    /// with two decimals for upload.
    /// </summary>
    public float smile1;
    public float inerbrow1;
    public float browise1;
    public float nose1;
    public float uperlip1;
    public float lipcorner1;
    public float chinrise1;
    public float lippuker1;
    public float lippress1;
    public float lipsucks1;
    public float moutopen1;
    public float smike1;
    public float eyeclose1;
    public float atention1;
    public string smile;
    public string inerbrow;
    public string browise;
    public string nose;
    public string uperlip;
    public string lipcorner;
    public string chinrise;
    public string lippuker;
    public string lippress;
    public string lipsucks;
    public string moutopen;
    public string smike;
    public string eyeclose;
    public string atention;
    /// <summary>
    /// Number of face results in which surprise was strictly the top emotion; it is never reset
    /// here, and each multiple of 50 up to 300 unlocks one more monkey.
    /// </summary>
    int limiar;
    public Affdex.FeaturePoint[] featurePointsList;
    /// <summary>
    /// Posts the six emotion scores and the patient name as form fields to BASE_URL; yielding the
    /// WWW suspends the coroutine until the request finishes, and the reply is not read. The
    /// parameters shadow the fields of the same names.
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
    /// Same pattern as Post, but it posts to BASE_URL2 with readable field names and adds the scene
    /// name and the fourteen expression scores.
    /// </summary>
    IEnumerator Post2(string AlegriaData, string TristezaData, string DesgostoData, string RaivaData, string SurpresaData, string MedoData, string EmocaoData, string Paciente, string smile, string inerbrow, string browise, string nose, string uperlip, string lipcorner, string chinrise, string lippuker, string lippress, string moutopen, string smike, string eyeclose, string atention, string lipsucks)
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
        form.AddField("smile", smile);
        form.AddField("inerbrow", inerbrow);
        form.AddField("browise", browise);
        form.AddField("nose", nose);
        form.AddField("uperlip", uperlip);
        form.AddField("lipcorner", lipcorner);
        form.AddField("chinrise", chinrise);
        form.AddField("lippuker", lippuker);
        form.AddField("lippress", lippress);
        form.AddField("moutopen", moutopen);
        form.AddField("smike", smike);
        form.AddField("eyeclose", eyeclose);
        form.AddField("atention", atention);
        form.AddField("lipsucks", lipsucks);
        byte[] rawData = form.data;
        WWW www = new WWW(BASE_URL2, rawData);
        yield return www;

    }
    public override void onFaceFound(float timestamp, int faceId)
    {
        Debug.Log("Found the face");
    }

    /// <summary>
    /// Plays the alert on every fourth lost-face event: facelost goes 1, 2, 3, 4, the test 4 &gt; 3
    /// passes, the sound plays and the count restarts at 0.
    /// </summary>
    public override void onFaceLost(float timestamp, int faceId)
    {
        Debug.Log("Lost the face");
        facelost++;
        if (facelost > 3)
        {
            source.PlayOneShot(sound);
            facelost = 0;
        }
    }

    /// <summary>
    /// Stops every active AudioSource in the scene, not only the ones on this object, and keeps the
    /// found array in allAudioSources.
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
    /// Only the key "dsurpresa" is handled, and any other string plays nothing. The clip is loaded
    /// again from Resources on every call and played once on soundTarget.
    /// </summary>
    private void playSound(string ss)
    {
        switch (ss)
        {

            case "dsurpresa":
                clipTarget = (AudioClip)Resources.Load("sounds/dica-surpresa");
                soundTarget.clip = clipTarget;
                soundTarget.loop = false;
                soundTarget.playOnAwake = false;
                soundTarget.Play();
                break;


        }
    }
    /// <summary>
    /// Receives all faces of a frame. The debug text shows only the first face, while the loop
    /// processes every face, so with several faces the fields end up holding the last face's
    /// scores.
    /// </summary>
    public override void onImageResults(Dictionary<int, Affdex.Face> faces)
    {

        if (faces.Count > 0)
        {
            Affdex.DebugFeatureViewer viewer = GameObject.FindObjectOfType<Affdex.DebugFeatureViewer>();

            if (viewer != null)
            {
                viewer.ShowFace(faces.Values.First());
            }
            // Larger text on mobile screens; every other platform gets size 12.
            if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer))
            {
                textArea.fontSize = 36;
            }
            else
            {
                textArea.fontSize = 12;
            }

            textArea.text = faces.Values.First().ToString();
            textArea.CrossFadeColor(Color.white, 0.2f, true, false); //reset the text to fade in to white when we get a new frame
        }
        else
        {
            textArea.CrossFadeColor(new Color(1, 0.7f, 0.7f), 0.2f, true, false); //when no face is found, blend to light red
        }


        foreach (KeyValuePair<int, Affdex.Face> pair in faces)
        {

            var face = pair.Value;
            // Recupera as emoções e atribui aos seus respectivos campos!
            contador = contador + 1;

            // A key missing from the dictionary leaves the field at 0, so an undetected emotion
            // counts as zero in the comparisons below.
            face.Emotions.TryGetValue(Affdex.Emotions.Joy, out Alegria);
            face.Emotions.TryGetValue(Affdex.Emotions.Sadness, out Tristeza);
            face.Emotions.TryGetValue(Affdex.Emotions.Disgust, out Desgosto);
            face.Emotions.TryGetValue(Affdex.Emotions.Surprise, out Surpresa);
            face.Emotions.TryGetValue(Affdex.Emotions.Anger, out Raiva);
            face.Emotions.TryGetValue(Affdex.Emotions.Fear, out Medo);
            face.Expressions.TryGetValue(Affdex.Expressions.Smile, out smile1);
            face.Expressions.TryGetValue(Affdex.Expressions.InnerBrowRaise, out inerbrow1);
            face.Expressions.TryGetValue(Affdex.Expressions.InnerBrowRaise, out inerbrow1);
            face.Expressions.TryGetValue(Affdex.Expressions.BrowRaise, out browise1);
            face.Expressions.TryGetValue(Affdex.Expressions.NoseWrinkle, out nose1);
            face.Expressions.TryGetValue(Affdex.Expressions.UpperLipRaise, out uperlip1);
            face.Expressions.TryGetValue(Affdex.Expressions.LipCornerDepressor, out lipcorner1);
            face.Expressions.TryGetValue(Affdex.Expressions.ChinRaise, out chinrise1);
            face.Expressions.TryGetValue(Affdex.Expressions.LipPucker, out lippuker1);
            face.Expressions.TryGetValue(Affdex.Expressions.LipPress, out lippress1);
            face.Expressions.TryGetValue(Affdex.Expressions.MouthOpen, out moutopen1);
            face.Expressions.TryGetValue(Affdex.Expressions.Smirk, out smike1);
            face.Expressions.TryGetValue(Affdex.Expressions.EyeClosure, out eyeclose1);
            face.Expressions.TryGetValue(Affdex.Expressions.Attention, out atention1);
            face.Expressions.TryGetValue(Affdex.Expressions.LipSuck, out lipsucks1);

            // F2 with the invariant culture gives two decimals and a dot separator on any device
            // locale; for example, 3.14159 becomes "3.14".
            AlegriaData = Alegria.ToString("F2", CultureInfo.InvariantCulture);
            TristezaData = Tristeza.ToString("F2", CultureInfo.InvariantCulture);
            DesgostoData = Desgosto.ToString("F2", CultureInfo.InvariantCulture);
            MedoData = Medo.ToString("F2", CultureInfo.InvariantCulture);
            RaivaData = Raiva.ToString("F2", CultureInfo.InvariantCulture);
            SurpresaData = Surpresa.ToString("F2", CultureInfo.InvariantCulture);
            EmocaoData = cena;
            Paciente = nome;
            smile = smile1.ToString("F2", CultureInfo.InvariantCulture);
            inerbrow = inerbrow1.ToString("F2", CultureInfo.InvariantCulture);
            browise = browise1.ToString("F2", CultureInfo.InvariantCulture);
            nose = nose1.ToString("F2", CultureInfo.InvariantCulture);
            uperlip = uperlip1.ToString("F2", CultureInfo.InvariantCulture);
            lipcorner = lipcorner1.ToString("F2", CultureInfo.InvariantCulture);
            chinrise = chinrise1.ToString("F2", CultureInfo.InvariantCulture);
            lippuker = lippuker1.ToString("F2", CultureInfo.InvariantCulture);
            lippress = lippress1.ToString("F2", CultureInfo.InvariantCulture);
            lipsucks = lipsucks1.ToString("F2", CultureInfo.InvariantCulture);
            moutopen = moutopen1.ToString("F2", CultureInfo.InvariantCulture);
            smike = smike1.ToString("F2", CultureInfo.InvariantCulture);
            eyeclose = eyeclose1.ToString("F2", CultureInfo.InvariantCulture);
            atention = atention1.ToString("F2", CultureInfo.InvariantCulture);

            // Uploads on every 20th processed face and sends only that face's values; the 19 faces
            // in between are not sent.
            if (contador == 20)
            {
                StartCoroutine(Post(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, Paciente));
                StartCoroutine(Post2(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, EmocaoData, Paciente, smile, inerbrow, browise, nose, uperlip, lipcorner, chinrise, lippuker, lippress, moutopen, smike, eyeclose, atention, lipsucks));
                contador = 0;
            }

            // Fires only once: the increment moves error past 50, and later frames only raise it
            // further.
            if (error == 50)
            {
                playSound("dsurpresa");
                error = error + 1;
            }
            // All comparisons are strict, so a tie for the highest score, such as every score at
            // 0, fails here and falls to the else branch.
            if (Surpresa > Tristeza && Surpresa > Desgosto && Surpresa > Alegria && Surpresa > Raiva && Surpresa > Medo)
            {
                myImageComponent.sprite = imagem_surpresa;

                limiar = limiar + 1;
                // The thresholds are cumulative and rechecked on every surprise frame, so the
                // highest one reached sets the score text last. For example, limiar 120 passes 50
                // and 100, clears banana1 and banana2, and leaves pontos at "4".
                if (limiar >= 50)
                {
                    banana1.sprite = transparencia;
                    macaco1.sprite = macaco;
                    pontos.text = "5";
                }
                if (limiar >= 100)
                {
                    banana2.sprite = transparencia;
                    macaco2.sprite = macaco;
                    pontos.text = "4";
                }
                if (limiar >= 150)
                {
                    banana3.sprite = transparencia;
                    macaco3.sprite = macaco;
                    pontos.text = "3";
                }
                if (limiar >= 200)
                {
                    banana4.sprite = transparencia;
                    macaco4.sprite = macaco;
                    pontos.text = "2";
                }
                if (limiar >= 250)
                {
                    banana5.sprite = transparencia;
                    macaco5.sprite = macaco;
                    pontos.text = "1";
                }
                if (limiar >= 300)
                {
                    banana6.sprite = transparencia;
                    macaco6.sprite = macaco;
                    pontos.text = "0";
                    // The equality test starts the scene-change coroutine only on the frame in
                    // which limiar reaches 300.
                    if (limiar == 300) { StartCoroutine(Fase2()); }
                    Fase2();
                }
            }
            else
            {
                // Each check needs a strict maximum, so at most one sprite is set; if no emotion
                // strictly wins, the previous sprite stays.
                if (Raiva > Tristeza && Raiva > Desgosto && Raiva > Alegria && Raiva > Surpresa && Raiva > Medo)
                {
                    myImageComponent.sprite = imagem_raiva;
                }
                if (Medo > Tristeza && Medo > Raiva && Medo > Alegria && Medo > Surpresa && Medo > Desgosto)
                {
                    myImageComponent.sprite = imagem_medo;
                }
                if (Alegria > Tristeza && Alegria > Desgosto && Alegria > Surpresa && Alegria > Raiva && Alegria > Medo)
                {
                    myImageComponent.sprite = imagem_alegria;

                }
                if (Desgosto > Tristeza && Desgosto > Raiva && Desgosto > Alegria && Desgosto > Surpresa && Desgosto > Medo)
                {
                    myImageComponent.sprite = imagem_desgosto;
                }
                if (Tristeza > Raiva && Tristeza > Desgosto && Tristeza > Alegria && Tristeza > Surpresa && Tristeza > Medo)
                {
                    myImageComponent.sprite = imagem_tristeza;
                }
                // Counted once per face whenever surprise did not win, whatever sprite was shown.
                error = error + 1;
            }
            // Stores the landmark points of the face just processed in a public field.
            featurePointsList = face.FeaturePoints;
        }


    }
    /// <summary>
    /// Waits one second, refreshes cena from the active scene, and loads mapa4 only when the active
    /// scene is mapa-surpresa; Time.time is logged first.
    /// </summary>
    IEnumerator Fase2()
    {
        print(Time.time);
        yield return new WaitForSeconds(1);
        Scene scene = SceneManager.GetActiveScene();
        cena = scene.name;
        if (cena == "mapa-surpresa")
        {
            SceneManager.LoadScene("mapa4");
        }
    }
    // Start is called before the first frame update
    void Start()
    {

        // GameObject.Find returns null for a missing name and GetComponent on it then throws, so
        // the scene must contain personagem, banana1 to banana6, macaco1 to macaco6, and a
        // GameManager with a game component.
        myImageComponent = GameObject.Find("personagem").GetComponent<Image>();

        banana1 = GameObject.Find("banana1").GetComponent<Image>();
        banana2 = GameObject.Find("banana2").GetComponent<Image>();
        banana3 = GameObject.Find("banana3").GetComponent<Image>();
        banana4 = GameObject.Find("banana4").GetComponent<Image>();
        banana5 = GameObject.Find("banana5").GetComponent<Image>();
        banana6 = GameObject.Find("banana6").GetComponent<Image>();
        macaco1 = GameObject.Find("macaco1").GetComponent<Image>();
        macaco2 = GameObject.Find("macaco2").GetComponent<Image>();
        macaco3 = GameObject.Find("macaco3").GetComponent<Image>();
        macaco4 = GameObject.Find("macaco4").GetComponent<Image>();
        macaco5 = GameObject.Find("macaco5").GetComponent<Image>();
        macaco6 = GameObject.Find("macaco6").GetComponent<Image>();


        Scene scene = SceneManager.GetActiveScene();
        cena = scene.name;
        nome = GameObject.Find("GameManager").GetComponent<game>().nome;
        // Adds the AudioSource that the source property reads back with GetComponent; soundTarget
        // gets a separate AudioSource, played only by playSound.
        gameObject.AddComponent<AudioSource>();
        source.clip = sound;
        source.playOnAwake = false;
        soundTarget = gameObject.AddComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Unity reports the Android back key as Escape; holding it returns to the inicio scene.
        if ((Application.platform == RuntimePlatform.Android) && Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("inicio");
        }
    }
}
