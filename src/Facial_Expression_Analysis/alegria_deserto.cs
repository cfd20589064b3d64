/*
 * Runs a joy-only exercise on the Affdex image listener. Each face result is read into six emotion
 * scores and fourteen expression scores, formatted as two-decimal invariant-culture strings, and
 * uploaded by two form-post coroutines on every 20th face. Every face where joy strictly beats the
 * other five advances limiar. Every 50 counts, one banana slot takes the fogueira sprite, the
 * personagem sprite moves one michel slot forward, and pontos drops one step from "5" to "0". At
 * exactly 300 counts Fase2 loads "final_egito" after one second, provided the scene is still
 * "alegria_deserto".
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Affdex;
using UnityEngine.SceneManagement;

public class alegria_deserto : ImageResultsListener
{
    public Text textArea;
    /// <summary>
    /// Player name copied from the GameManager's game component in Start; both posts send it as the
    /// patient.
    /// </summary>
    public string nome=string.Empty; 
    public AudioClip sound;
    /// <summary>
    /// Lost-face events since the last warning sound.
    /// </summary>
    public int facelost;
    /// <summary>
    /// Faces where joy was not the strict maximum; at exactly 50 the hint clip plays once and the
    /// counter moves past 50.
    /// </summary>
    public int error;
    /// <summary>
    /// Faces processed since the last upload; set back to 0 at 20.
    /// </summary>
    public int contador;
    /// <summary>
    /// Score label set to "5", "4", "3", "2", "1" and "0" as limiar passes 50, 100, 150, 200, 250
    /// and 300.
    /// </summary>
    public Text pontos;
    public AudioSource soundTarget;
    public AudioClip clipTarget;
    AudioSource[] allAudioSources;
    public float Alegria;
    public float Tristeza;
    public float Desgosto;
    public float Raiva;
    public float Medo;
    public float Surpresa;
    public string Paciente;
    /// <summary>
    /// Six slots found by name in Start. From 50 counts on, slots 1 to 5 take the fogueira sprite
    /// one by one, and slot 6 becomes transparencia at 300 instead.
    /// </summary>
    Image banana1;
    Image banana2;
    Image banana3;
    Image banana4;
    Image banana5;
    Image banana6;
    /// <summary>
    /// Character slots: at each step the current slot becomes transparencia and the next one
    /// personagem; at 300 slot 6 is cleared as well.
    /// </summary>
    Image michel1;
    Image michel2;
    Image michel3;
    Image michel4;
    Image michel5;
    Image michel6;
    public Sprite fogueira;
    public Sprite personagem;
    public Sprite transparencia;
    /// <summary>
    /// Scene name read in Start and again in Fase2, where it decides whether "final_egito" loads;
    /// Post2 sends it as the emocao field.
    /// </summary>
    private string cena;
    /// <summary>
    /// Serialized, so an Inspector value replaces this initializer.
    /// </summary>
    [SerializeField]
    private string BASE_URL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";
    [SerializeField]
    private string BASE_URL2 = "https://api.example/api/face_emotion3.php";
    /// <summary>
    /// Two-decimal invariant strings, e.g. 12.345 becomes "12.35" whatever the device locale.
    /// </summary>
    private string AlegriaData;
    private string TristezaData;
    private string SurpresaData;
    private string DesgostoData;
    private string MedoData;
    private string RaivaData;
    private string EmocaoData;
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
    /// The AudioSource that GetComponent finds first, which is the one Start adds and configures
    /// before soundTarget when the object had none before.
    /// </summary>
    AudioSource source
    {
        get { return GetComponent<AudioSource>(); }
    }

    /// <summary>
    /// Stops each AudioSource that FindObjectsOfType returns.
    /// </summary>
    void StopAllAudio()
    {
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (AudioSource audioS in allAudioSources)
        {
            audioS.Stop();
        }
    }

    /// <summary>
    /// Only "dalegria" has a case: it loads the hint clip from Resources and plays it once on
    /// soundTarget.
    /// </summary>
    void playSound(string ss)
    {

        switch (ss)
        {

            case "dalegria":

                clipTarget = (AudioClip)Resources.Load("sounds/dica-alegria");
                soundTarget.clip = clipTarget;
                soundTarget.loop = false;
                soundTarget.playOnAwake = false;
                soundTarget.Play();
                break;
        }
    }

    /// <summary>
    /// Count of faces with joy on top; it is never reset here, so each 50-count step is crossed
    /// once and the ==300 check matches once.
    /// </summary>
    int limiar;
   
    /// <summary>
    /// Posts the six emotion strings and the patient as one form to BASE_URL, then waits for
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
    /// Posts emotions, scene name, patient and fourteen expressions to BASE_URL2; arguments must
    /// follow the signature order, which ends with lipsucks.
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

    //Affdex SDK Code

    public FeaturePoint[] featurePointsList;

    //handle events
    public override void onFaceFound(float timestamp, int faceId)
    {
        Debug.Log("Found the face");
    }
    /// <summary>
    /// Plays the warning on every fourth loss: the fourth loss makes facelost 4, which exceeds 3,
    /// so the clip plays and the count resets to 0.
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
    /// Each face in the batch is processed separately, so several visible faces advance the
    /// counters several times per batch.
    /// </summary>
    public override void onImageResults(Dictionary<int, Face> faces)
    {
        if (faces.Count > 0)
        {
            var fv = FindObjectOfType<DebugFeatureViewer>();
            if (fv != null)

                fv.ShowFace(faces.Values.First());

            // Mobile text uses 36 points and other platforms use 12; an empty batch only tints the
            // label pink.
            if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
            {

                textArea.fontSize = 36;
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
            textArea.CrossFadeColor(new Color(1, 0.7f, 0.7f), 0.2f, true, false);
        }

        foreach (KeyValuePair<int, Face> pair in faces)
        {
            //get id and face object
            int id = pair.Key;
            Face face = pair.Value;
            contador++;

            face.Emotions.TryGetValue(Emotions.Joy, out Alegria);
            face.Emotions.TryGetValue(Emotions.Sadness, out Tristeza);
            face.Emotions.TryGetValue(Emotions.Disgust, out Desgosto);
            face.Emotions.TryGetValue(Emotions.Surprise, out Surpresa);
            face.Emotions.TryGetValue(Emotions.Anger, out Raiva);
            face.Emotions.TryGetValue(Emotions.Fear, out Medo);

            face.Expressions.TryGetValue(Expressions.Smile, out smile1);
            face.Expressions.TryGetValue(Expressions.InnerBrowRaise, out inerbrow1);
            face.Expressions.TryGetValue(Expressions.InnerBrowRaise, out inerbrow1);
            face.Expressions.TryGetValue(Expressions.BrowRaise, out browise1);
            face.Expressions.TryGetValue(Expressions.NoseWrinkle, out nose1);
            face.Expressions.TryGetValue(Expressions.UpperLipRaise, out uperlip1);
            face.Expressions.TryGetValue(Expressions.LipCornerDepressor, out lipcorner1);
            face.Expressions.TryGetValue(Expressions.ChinRaise, out chinrise1);
            face.Expressions.TryGetValue(Expressions.LipPucker, out lippuker1);
            face.Expressions.TryGetValue(Expressions.LipPress, out lippress1);
            face.Expressions.TryGetValue(Expressions.MouthOpen, out moutopen1);
            face.Expressions.TryGetValue(Expressions.Smirk, out smike1);
            face.Expressions.TryGetValue(Expressions.EyeClosure, out eyeclose1);
            face.Expressions.TryGetValue(Expressions.Attention, out atention1);
            face.Expressions.TryGetValue(Expressions.LipSuck, out lipsucks1);


            AlegriaData = Alegria.ToString("F2", CultureInfo.InvariantCulture);
            TristezaData = Tristeza.ToString("F2", CultureInfo.InvariantCulture);
            DesgostoData = Desgosto.ToString("F2", CultureInfo.InvariantCulture);
            MedoData = Medo.ToString("F2", CultureInfo.InvariantCulture);
            RaivaData = Raiva.ToString("F2", CultureInfo.InvariantCulture);
            SurpresaData = Surpresa.ToString("F2", CultureInfo.InvariantCulture);
            // The scene name stands in the emotion field rather than a score.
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

            // Every 20th face starts both uploads together with the current strings and sets
            // contador back to 0.
            if (contador == 20)
            {
                StartCoroutine(Post(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, Paciente));
                StartCoroutine(Post2(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, EmocaoData, Paciente, smile, inerbrow, browise, nose, uperlip, lipcorner, chinrise, lippuker, lippress, moutopen, smike, eyeclose, atention, lipsucks));
                contador = 0;
            }

            // Checked before this face's own error increment, so the hint plays on the face after
            // error reaches 50.
            if (error == 50)
            {
                playSound("dalegria");
                error++;
            }


            // Strict > means a tie for the top score counts as not joy and goes to error.
            if (Alegria > Tristeza && Alegria > Desgosto && Alegria > Surpresa && Alegria > Raiva && Alegria > Medo)
            {
                limiar++;
                // The steps are cumulative ifs, so the highest one reached decides the final
                // sprites. At limiar 120, banana1 and banana2 show fogueira, michel1 and michel2
                // are transparent, michel3 shows personagem, and pontos reads "4".
                if (limiar >= 50)
                {
                    banana1.sprite = fogueira;
                    michel1.sprite = transparencia;
                    michel2.sprite = personagem;
                    pontos.text = "5";
                }
                if (limiar >= 100)
                {
                    banana2.sprite = fogueira;
                    michel2.sprite = transparencia;
                    michel3.sprite = personagem;
                    pontos.text = "4";
                }
                if (limiar >= 150)
                {
                    banana3.sprite = fogueira;
                    michel3.sprite = transparencia;
                    michel4.sprite = personagem;
                    pontos.text = "3";
                }
                if (limiar >= 200)
                {
                    banana4.sprite = fogueira;
                    michel4.sprite = transparencia;
                    michel5.sprite = personagem;
                    pontos.text = "2";
                }
                if (limiar >= 250)
                {
                    banana5.sprite = fogueira;
                    michel5.sprite = transparencia;
                    michel6.sprite = personagem;
                    pontos.text = "1";
                }
                if (limiar >= 300)
                {
                    banana6.sprite = transparencia;
                    michel6.sprite = transparencia;
                    pontos.text = "0";
                    // Only the 300th joy face starts Fase2. Later joy faces keep reapplying the
                    // transparent sprites and "0" during the one-second wait, and a plain Fase2()
                    // call only builds an unstarted iterator.
                    if (limiar == 300) { StartCoroutine(Fase2()); }
                    Fase2();
                }
            }
            else
            {
                // Every face without joy on top counts toward the hint threshold.
                error++;

            }



            // After the loop this holds the feature points of the last face.
            featurePointsList = face.FeaturePoints;
        }
    }
    /// <summary>
    /// Waits one second of scaled time and reads the active scene name into cena. It loads
    /// "final_egito" only if that name is "alegria_deserto"; under any other name it ends without
    /// changing scene.
    /// </summary>
    IEnumerator Fase2() 
    {
        print(Time.time);
       
        yield return new WaitForSeconds(1);
        Scene currentScene = SceneManager.GetActiveScene();
        cena = currentScene.name;
        if (cena == "alegria_deserto")
        {
            SceneManager.LoadScene("final_egito");
        }
    }
    /// <summary>
    /// Finds the twelve slot Images by exact object name. A missing name makes GameObject.Find
    /// return null, and the chained GetComponent then throws.
    /// </summary>
    void Start()
    {
        banana1 = GameObject.Find("banana1").GetComponent<Image>();
        banana2 = GameObject.Find("banana2").GetComponent<Image>();
        banana3 = GameObject.Find("banana3").GetComponent<Image>();
        banana4 = GameObject.Find("banana4").GetComponent<Image>();
        banana5 = GameObject.Find("banana5").GetComponent<Image>();
        banana6 = GameObject.Find("banana6").GetComponent<Image>();
        michel1 = GameObject.Find("michel1").GetComponent<Image>();
        michel2 = GameObject.Find("michel2").GetComponent<Image>();
        michel3 = GameObject.Find("michel3").GetComponent<Image>();
        michel4 = GameObject.Find("michel4").GetComponent<Image>();
        michel5 = GameObject.Find("michel5").GetComponent<Image>();
        michel6 = GameObject.Find("michel6").GetComponent<Image>();
        Scene currentScene = SceneManager.GetActiveScene();
        cena = currentScene.name;

        nome = GameObject.Find("GameManager").GetComponent<game>().nome;

        // The first AudioSource added serves the face-lost sound through the source property; the
        // second becomes soundTarget for the hint.
        gameObject.AddComponent<AudioSource>();
        source.clip = sound;
        source.playOnAwake = false;
        soundTarget = gameObject.AddComponent<AudioSource>();

    }

    /// <summary>
    /// On Android the back button arrives as KeyCode.Escape, and pressing it loads "inicio".
    /// </summary>
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {

            if (Input.GetKey(KeyCode.Escape))
            {
                SceneManager.LoadScene("inicio");
            }
        }
        
        
    }

    
}
