/*
 * Runs a joy-matching round driven by the Affdex tracker, which calls onImageResults with each
 * frame's faces. For every face, it copies six emotion scores and fourteen expression scores into
 * fields and formats them as two-decimal strings. Every 20th face, it posts those strings, the
 * scene name and nome to two endpoints. Faces where joy strictly beats every other emotion raise
 * limiar, which fills banana icons and counts pontos down from 5 to 0; at 250 such faces, Fase2
 * loads the final scene. Other faces show the leading emotion's sprite and feed the error counter,
 * which plays one audio clip. Start must run first to find scene objects and add the audio
 * sources.
 */
using UnityEngine;
using UnityEngine.UI;
using Affdex;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System;
using UnityEngine.SceneManagement;

public class jogo7_alegria : ImageResultsListener
{
    /// <summary>
    /// Shows the first tracked face's text dump; its font size and tint are reset on every results
    /// callback that has a face.
    /// </summary>
    public Text textArea;
    public AudioClip sound;
    /// <summary>
    /// Counts face-lost events and drops back to 0 each time the fourth one plays the alert sound.
    /// </summary>
    public int facelost = 0;
    /// <summary>
    /// Counts faces where joy was not the strict maximum; nothing in this class resets it, so it
    /// passes 50 once per scene load.
    /// </summary>
    public int error = 0;
    /// <summary>
    /// Counts processed faces rather than callbacks, and wraps to 0 each time it reaches 20 and a
    /// post pair is started.
    /// </summary>
    public int contador = 0;
    public Text pontos;

    /// <summary>
    /// Replaced in Start by a second AudioSource added to this object, so the clip from playSound
    /// plays on a different source than the face-lost sound.
    /// </summary>
    public AudioSource soundTarget;
    public AudioClip clipTarget;
    private AudioSource[] allAudioSources;

    public float Alegria;
    public float Tristeza;
    public float Desgosto;
    public float Raiva;
    public float Medo;
    public float Surpresa;
    public string Paciente;
    /// <summary>
    /// Calls GetComponent on every access, which returns the first AudioSource on the object, so
    /// this is the one Start adds first unless the object already carried one.
    /// </summary>
    private AudioSource source { get { return GetComponent<AudioSource>(); } }
    private Image myImageComponent;
    private Image myImageComponent2;
    private Image banana1;
    private Image banana2;
    private Image banana3;
    private Image banana4;
    private Image banana5;
    private Image banana6;
    public Sprite imagem_alegria;
    public Sprite imagem_raiva;
    public Sprite imagem_desgosto;
    public Sprite imagem_surpresa;
    public Sprite imagem_tristeza;
    public Sprite imagem_medo;
    public Sprite imagem_neutro;
    public Sprite transparencia;
    public Sprite ponto;
    /// <summary>
    /// Active scene name; it is set in Start, sent as the emocao field, and re-read by Fase2 before
    /// it decides whether to load another scene.
    /// </summary>
    private string cena;
    /// <summary>
    /// Copied from the GameManager's game component in Start and sent as the paciente field of both
    /// posts.
    /// </summary>
    public string nome = String.Empty;
    /// <summary>
    /// Because the field is serialized, a URL saved in the Inspector replaces this initializer.
    /// </summary>
    [SerializeField]
    private string BASE_URL = "https://docs.google.com/forms/d/e/GOOGLE_FORM_ID/formResponse";
    /// <summary>
    /// Receives the full record from Post2; as with BASE_URL, an Inspector value takes precedence
    /// over the initializer.
    /// </summary>
    [SerializeField]
    private string BASE_URL2 = "https://emotions.example/api/face_emotion3.php";
    /// <summary>
    /// Two-decimal, invariant-culture text of the emotion scores, rebuilt for every face so a post
    /// always carries the current face's values.
    /// </summary>
    private string AlegriaData;
    private string TristezaData;
    private string SurpresaData;
    private string DesgostoData;
    private string MedoData;
    private string RaivaData;
    private string EmocaoData;
    /// <summary>
    /// Raw expression scores written by TryGetValue; each has a same-named string field below
    /// holding its formatted text.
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
    /// Running count of faces where joy was the strict maximum; it is only ever increased, so
    /// progress never falls back on other expressions.
    /// </summary>
    private int limiar = 0;
    /// <summary>
    /// Stops every AudioSource that FindObjectsOfType returns, which covers active objects in all
    /// loaded scenes, not just this one.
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
    /// Maps a key to a clip loaded from a Resources folder and plays it on soundTarget. Only
    /// dalegria has a case, so any other key does nothing; if Resources.Load finds no clip, the
    /// source is given null.
    /// </summary>
    void playSound(string ss)
    {
        string value = ss;
        switch (value)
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
    /// Builds a form from the six emotion strings and Paciente under fixed entry keys and POSTs it
    /// to BASE_URL. As an iterator, it sends nothing unless started with StartCoroutine, and the
    /// yield suspends it until the request finishes.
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

        //Convert the form to a byte array
        byte[] rawData = form.data;

        //Push the form to the Google Form
        WWW www = new WWW(BASE_URL, rawData);
        yield return www;
    }
    /// <summary>
    /// Posts the same emotion strings plus the scene name, nome and the fourteen expression strings
    /// to BASE_URL2 under named fields. The parameters shadow the same-named fields, so the values
    /// sent are the ones passed when the coroutine started, not what later faces write.
    /// </summary>
    IEnumerator Post2(string AlegriaData, string TristezaData, string DesgostoData, string RaivaData, string SurpresaData, string MedoData, string EmocaoData, string Paciente, string smile, string inerbrow, string browise, string nose, string uperlip, string lipcorner, string chinrise, string lippuker, string lippress, string moutopen, string smike, string eyeclose, string atention, string lipsucks)
    {
        WWWForm form2 = new WWWForm();
        form2.AddField("alegria", AlegriaData);
        form2.AddField("tristeza", TristezaData);
        form2.AddField("raiva", RaivaData);
        form2.AddField("medo", MedoData);
        form2.AddField("desgosto", DesgostoData);
        form2.AddField("surpresa", SurpresaData);
        form2.AddField("emocao", EmocaoData);
        form2.AddField("paciente", Paciente);
        form2.AddField("smile", smile);
        form2.AddField("inerbrow", inerbrow);
        form2.AddField("browise", browise);
        form2.AddField("nose", nose);
        form2.AddField("uperlip", uperlip);
        form2.AddField("lipcorner", lipcorner);
        form2.AddField("chinrise", chinrise);
        form2.AddField("lippuker", lippuker);
        form2.AddField("lippress", lippress);
        form2.AddField("moutopen", moutopen);
        form2.AddField("smike", smike);
        form2.AddField("eyeclose", eyeclose);
        form2.AddField("atention", atention);
        form2.AddField("lipsucks", lipsucks);
        byte[] rawData = form2.data;
        WWW www = new WWW(BASE_URL2, rawData);
        yield return www;
    }
    public override void onFaceFound(float timestamp, int faceId)
    {
        Debug.Log("Found the face");
    }

    /// <summary>
    /// onFaceFound leaves facelost alone, so losses add up across re-detections. For example, the
    /// fourth loss makes the count 4, which is above 3, so the alert plays and the count restarts
    /// at 0.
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
    public FeaturePoint[] featurePointsList;
    /// <summary>
    /// Receives one processed frame's faces keyed by face id. With an empty dictionary, only the
    /// pale-red tint runs and the loop below is skipped, so no counter moves.
    /// </summary>
    public override void onImageResults(Dictionary<int, Face> faces)
    {

        if (faces.Count > 0)
        {
            // The debug viewer is optional; when one exists, it draws only the first face.
            DebugFeatureViewer featureView = FindObjectOfType<DebugFeatureViewer>();
            if (featureView != null)
            {
                featureView.ShowFace(faces.Values.First());
            }
            // Mobile players get a larger font for the same text dump.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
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
            // Uses the same 0.2 s fade that ignores time scale and leaves alpha alone, but to pale
            // red, showing that no face is in view.
            textArea.CrossFadeColor(new Color(1f, .7f, .7f), 0.2f, true, false);
        }

        // Every face runs the whole update, so two tracked faces advance contador, error and
        // limiar twice per callback, and the character sprite ends on the last face's result.
        foreach (KeyValuePair<int, Face> pair in faces)
        {
            int FaceId = pair.Key;
            Face currentFace = pair.Value;
            contador++;



            currentFace.Emotions.TryGetValue(Emotions.Joy, out Alegria);
            currentFace.Emotions.TryGetValue(Emotions.Sadness, out Tristeza);
            currentFace.Emotions.TryGetValue(Emotions.Disgust, out Desgosto);
            currentFace.Emotions.TryGetValue(Emotions.Surprise, out Surpresa);
            currentFace.Emotions.TryGetValue(Emotions.Anger, out Raiva);
            currentFace.Emotions.TryGetValue(Emotions.Fear, out Medo);


            currentFace.Expressions.TryGetValue(Expressions.Smile, out smile1);
            currentFace.Expressions.TryGetValue(Expressions.InnerBrowRaise, out inerbrow1);
            currentFace.Expressions.TryGetValue(Expressions.InnerBrowRaise, out inerbrow1);
            currentFace.Expressions.TryGetValue(Expressions.BrowRaise, out browise1);
            currentFace.Expressions.TryGetValue(Expressions.NoseWrinkle, out nose1);
            currentFace.Expressions.TryGetValue(Expressions.UpperLipRaise, out uperlip1);
            currentFace.Expressions.TryGetValue(Expressions.LipCornerDepressor, out lipcorner1);
            currentFace.Expressions.TryGetValue(Expressions.ChinRaise, out chinrise1);
            currentFace.Expressions.TryGetValue(Expressions.LipPucker, out lippuker1);
            currentFace.Expressions.TryGetValue(Expressions.LipPress, out lippress1);
            currentFace.Expressions.TryGetValue(Expressions.MouthOpen, out moutopen1);
            currentFace.Expressions.TryGetValue(Expressions.Smirk, out smike1);
            currentFace.Expressions.TryGetValue(Expressions.EyeClosure, out eyeclose1);
            currentFace.Expressions.TryGetValue(Expressions.Attention, out atention1);
            currentFace.Expressions.TryGetValue(Expressions.LipSuck, out lipsucks1);
            // F2 with the invariant culture gives two decimals and a dot on any device locale; for
            // example, 7.5f becomes "7.50", never "7,50".
            AlegriaData = Alegria.ToString("F2", CultureInfo.InvariantCulture);
            TristezaData = Tristeza.ToString("F2", CultureInfo.InvariantCulture);
            DesgostoData = Desgosto.ToString("F2", CultureInfo.InvariantCulture);
            MedoData = Medo.ToString("F2", CultureInfo.InvariantCulture);
            RaivaData = Raiva.ToString("F2", CultureInfo.InvariantCulture);
            SurpresaData = Surpresa.ToString("F2", CultureInfo.InvariantCulture);
            // The scene name is what the server receives as the emocao label for this round.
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
            // Sampling only every 20th face limits uploads. For example, at 20 faces per second
            // this is about one post pair per second, each carrying the current face's strings.
            if (contador == 20)
            {
                StartCoroutine(Post(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, Paciente));
                StartCoroutine(Post2(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, EmocaoData, Paciente, smile, inerbrow, browise, nose, uperlip, lipcorner, chinrise, lippuker, lippress, moutopen, smike, eyeclose, atention, lipsucks));
                contador = 0;
            }
            // Fires only on exactly 50. The extra increment to 51 keeps this test false
            // afterwards, while the else branch below keeps raising error past it.
            if (error == 50)
            {
                playSound("dalegria");
                error++;
            }
            // Joy must be strictly greater than each of the other five scores. A tie, such as joy
            // and surprise both at 40, fails here and also fails every check in the else branch,
            // so the sprite keeps its last image while error still rises.
            if (Alegria > Tristeza & Alegria > Desgosto & Alegria > Surpresa & Alegria > Raiva & Alegria > Medo)
            {
                myImageComponent.sprite = imagem_alegria;
                limiar++;
                // These checks are cumulative, not else-if. For example, at limiar 120 the first
                // three pass, banana1 to banana3 get the ponto sprite, and the last write leaves
                // pontos at "3".
                if (limiar >= 50)
                {
                    banana1.sprite = ponto;
                    pontos.text = "5";

                }
                if (limiar >= 80)
                {
                    banana2.sprite = ponto;
                    pontos.text = "4";

                }
                if (limiar >= 100)
                {
                    banana3.sprite = ponto;
                    pontos.text = "3";

                }
                if (limiar >= 150)
                {
                    banana4.sprite = ponto;
                    pontos.text = "2";

                }
                if (limiar >= 200)
                {
                    banana5.sprite = ponto;
                    pontos.text = "1";

                }
                // From 250 on, this block runs for every joy face and rewrites "0". The equality
                // test starts the Fase2 coroutine only on the face that lands exactly on 250, so
                // it starts once.
                if (limiar >= 250)
                {

                    pontos.text = "0";
                    if (limiar == 250) { StartCoroutine(Fase2()); }
                    Fase2();
                }
            }
            else
            {
                // At most one of these strict-maximum checks can pass, so their order does not
                // matter; when none passes, the previous sprite stays.
                if (Surpresa > Tristeza & Surpresa > Desgosto & Surpresa > Alegria & Surpresa > Raiva & Surpresa > Medo)
                {
                    myImageComponent.sprite = imagem_surpresa;
                }
                if (Medo > Tristeza & Medo > Raiva & Medo > Alegria & Medo > Surpresa & Medo > Desgosto)
                {
                    myImageComponent.sprite = imagem_medo;
                }
                if (Raiva > Tristeza & Raiva > Desgosto & Raiva > Alegria & Raiva > Surpresa & Raiva > Medo)
                {
                    myImageComponent.sprite = imagem_raiva;
                }
                if (Desgosto > Tristeza & Desgosto > Raiva & Desgosto > Alegria & Desgosto > Surpresa & Desgosto > Medo)
                {
                    myImageComponent.sprite = imagem_desgosto;
                }
                if (Tristeza > Raiva & Tristeza > Desgosto & Tristeza > Alegria & Tristeza > Surpresa & Tristeza > Medo)
                {
                    myImageComponent.sprite = imagem_tristeza;
                }
                error++;
            }
            // After the loop, the public field holds the feature points of the last face
            // processed.
            featurePointsList = currentFace.FeaturePoints;
        }



    }
    /// <summary>
    /// Waits one second of scaled game time, re-reads the active scene name and loads final only
    /// when that name is jogo7_alegria; in any other scene it loads nothing. The wait and load
    /// happen only when it runs through StartCoroutine.
    /// </summary>
    IEnumerator Fase2()
    {
        print(Time.time);
        print("aqui");
        yield return new WaitForSeconds(1);
        Scene currentScene = SceneManager.GetActiveScene();
        cena = currentScene.name;
        if (cena == "jogo7_alegria")
        {

            SceneManager.LoadScene("final");
        }

    }
    /// <summary>
    /// Must run before the first results callback. GameObject.Find returns null for a missing or
    /// inactive object, so personagem, banana1 to banana5 and a GameManager with a game component
    /// must all be present and active, or GetComponent throws.
    /// </summary>
    void Start()
    {
        myImageComponent = GameObject.Find("personagem").GetComponent<Image>();
        banana1 = GameObject.Find("banana1").GetComponent<Image>();
        banana2 = GameObject.Find("banana2").GetComponent<Image>();
        banana3 = GameObject.Find("banana3").GetComponent<Image>();
        banana4 = GameObject.Find("banana4").GetComponent<Image>();
        banana5 = GameObject.Find("banana5").GetComponent<Image>();
        Scene currentScene = SceneManager.GetActiveScene();
        cena = currentScene.name;
        nome = GameObject.Find("GameManager").GetComponent<game>().nome;
        // The first AudioSource added here is what source returns, and it plays the face-lost
        // sound; the second, kept in soundTarget, plays playSound's clips.
        gameObject.AddComponent<AudioSource>();
        source.clip = sound;
        source.playOnAwake = false;
        soundTarget = gameObject.AddComponent<AudioSource>();
    }
    /// <summary>
    /// Unity reports the Android back button as KeyCode.Escape; GetKey stays true while it is held,
    /// and the inicio scene is loaded.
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
