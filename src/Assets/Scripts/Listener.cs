/*
 * Turns per-frame face analysis results into scene feedback and remote logging. The analysis
 * component calls onImageResults with the detected faces. For each face, the handler copies
 * emotion and expression scores into fields, formats them as two-decimal strings, and on every
 * 20th face posts them through the Post and Post2 coroutines. The strongest emotion picks the
 * character sprite. A growing count of joy-dominant faces fills a progress bar and then loads the
 * next scene. Start must run before results arrive, because it finds the Image objects, the player
 * name and the audio sources that the handlers use.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Affdex;


public class Listener : ImageResultsListener
{
	public Text textArea;
    public AudioClip sound;
    /// <summary>
    /// Counts face-lost events since the last warning sound, and is reset to 0 when that sound
    /// plays.
    /// </summary>
    public int facelost;
    /// <summary>
    /// Counts faces whose strongest emotion was not joy; the hint sound plays once when it reaches
    /// 50.
    /// </summary>
    public int error;
    public AudioSource soundTarget;
    public AudioClip clipTarget;
    AudioSource[] allAudioSources;
	/// <summary>
	/// Latest emotion scores of the face being processed, overwritten for each face in
	/// onImageResults.
	/// </summary>
	public float Alegria;
	public float Tristeza;
	public float Desgosto;
	public float Raiva;
	public float Medo;
	public float Surpresa;
	public string Paciente;
	/// <summary>
	/// Counts faces processed since the last upload; the posts fire when it reaches 20, then it
	/// resets to 0.
	/// </summary>
	public int contador;
	/// <summary>
	/// Character image showing the dominant emotion, found in Start under the object named
	/// personagem.
	/// </summary>
	private Image myImageComponent ;
	/// <summary>
	/// Progress bar image under the object named barra; its sprite steps from p10 to p100 as limiar
	/// grows.
	/// </summary>
	private Image myImageComponent2 ;
	public Sprite imagem_alegria;
	public Sprite imagem_raiva;
	public Sprite imagem_desgosto;
	public Sprite imagem_surpresa;
	public Sprite imagem_tristeza;
	public Sprite imagem_medo;
	public Sprite imagem_neutro;
    public Sprite p5;
	public Sprite p10;
    public Sprite p20;
	public Sprite p30;
    public Sprite p40;
	public Sprite p50;
    public Sprite p60;
	public Sprite p70;
    public Sprite p100;
    
    /// <summary>
    /// Name of the active scene, captured in Start and sent as the emocao field so each record
    /// carries the scene it came from.
    /// </summary>
    private string cena;
	private string AlegriaData;
    private string TristezaData;
    private string SurpresaData;
    private string DesgostoData;
    private string MedoData;
    private string RaivaData;
    private string EmocaoData;
    /// <summary>
    /// Raw expression scores read per face; the matching string fields below hold their two-decimal
    /// forms for posting.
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
	/// Counts joy-dominant faces in this scene. It is never reset here, so the bar only moves
	/// forward and the scene changes at 50.
	/// </summary>
	private int limiar;
	/// <summary>
	/// Serialized so the Inspector can override the endpoints; BASE_URL receives the seven-field
	/// form and BASE_URL2 the full record.
	/// </summary>
	[SerializeField] private string BASE_URL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";
	[SerializeField] private string BASE_URL2 = "https://emotions.example/api/face_emotion3.php";
	public FeaturePoint[] featurePointsList;
	public string nome = string.Empty;
	/// <summary>
	/// Looks the AudioSource up with GetComponent on every access rather than caching it.
	/// </summary>
	AudioSource source { get { return GetComponent<AudioSource>(); } }		
	/// <summary>
	/// Stops every AudioSource found in the loaded scenes, not just those on this object.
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
	/// Only the key dalegria does anything: it loads the clip from Resources and plays it once on
	/// soundTarget. Any other key is ignored.
	/// </summary>
	void playSound(string ss) 
    {
        switch(ss)
        {
			
			case "dalegria":
            clipTarget = (AudioClip) Resources.Load("sounds/dica-alegria");
            soundTarget.clip = clipTarget;
            soundTarget.loop = false; 
            soundTarget.playOnAwake = false;
            soundTarget.Play();
            break;

        }
	}
	/// <summary>
	/// Sends the six emotion strings and the player name as a form POST. yield return suspends the
	/// coroutine until the request finishes, and the response is never read.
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
	/// Same pattern as Post, with named fields for the emotions, the scene name, the player and
	/// fourteen expression scores. All arguments are positional strings, so swapping two at the
	/// call site would post values under the wrong field names without any error.
	/// </summary>
	IEnumerator Post2(string AlegriaData, string TristezaData, string DesgostoData, string RaivaData, string SurpresaData, string MedoData,string EmocaoData,string Paciente,string smile, string inerbrow,string browise,string nose,string uperlip,string lipcorner,string chinrise,string lippuker,string lippress,string moutopen,string smike,string eyeclose,string atention,string lipsucks) 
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
    /// The warning sound plays on the fourth loss, because the test is facelost &gt; 3, and then
    /// the count restarts; losses 1 to 3 only log.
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
    /// Runs once per processed frame with every detected face keyed by face id. An empty dictionary
    /// skips the loop and only tints the text red.
    /// </summary>
    public override void onImageResults(Dictionary<int, Face> faces)
    {
        if (faces.Count > 0)
        {
           // Find our  "Debug" viewer component for tie-in with visualization code.  This is purely for viewing purposes, if it is not found,
           // we continue onwards, as the camera might want to capture results from [onImageResults], to be stored / visualized elsewhere.
            var viewer = FindObjectOfType<DebugFeatureViewer>();
            if (viewer != null)
                viewer.ShowFace(faces.Values.First());

            // iOS and Android players use 36-point text; every other platform uses 12.
            if (Application.platform == RuntimePlatform.IPhonePlayer | Application.platform == RuntimePlatform.Android ) 
            textArea.fontSize = 36;
            else
             textArea.fontSize = 12;

            // Only the first face is shown in the text, although the loop below processes all of
            // them.
            textArea.text = faces.Values.First().ToString();

            textArea.CrossFadeColor(Color.white, 0.2f, true, false);
        }
        else
        {
            // A light red tint signals that no face is in view.
            textArea.CrossFadeColor(new Color(1f, 0.7f, 0.7f), 0.2f, true, false);
        }

       
        // Every face in the frame advances the counters below, so two faces in one frame count
        // twice.
        foreach (KeyValuePair<int, Face> entry in faces)
        {
			
			contador++;
            int faceId = entry.Key;
            Face currentFace = entry.Value;
			currentFace.Emotions.TryGetValue(Emotions.Joy, out  Alegria);
            currentFace.Emotions.TryGetValue(Emotions.Sadness, out  Tristeza);
            currentFace.Emotions.TryGetValue(Emotions.Disgust, out  Desgosto);
            currentFace.Emotions.TryGetValue(Emotions.Surprise, out  Surpresa);
            currentFace.Emotions.TryGetValue(Emotions.Anger, out  Raiva);
            currentFace.Emotions.TryGetValue(Emotions.Fear, out  Medo);
            currentFace.Expressions.TryGetValue(Expressions.Smile, out  smile1);
			currentFace.Expressions.TryGetValue(Expressions.InnerBrowRaise, out  inerbrow1);
			currentFace.Expressions.TryGetValue(Expressions.InnerBrowRaise, out  inerbrow1);
			currentFace.Expressions.TryGetValue(Expressions.BrowRaise, out  browise1);
			currentFace.Expressions.TryGetValue(Expressions.NoseWrinkle, out  nose1);
			currentFace.Expressions.TryGetValue(Expressions.UpperLipRaise, out  uperlip1);
			currentFace.Expressions.TryGetValue(Expressions.LipCornerDepressor, out  lipcorner1);
			currentFace.Expressions.TryGetValue(Expressions.ChinRaise, out  chinrise1);
			currentFace.Expressions.TryGetValue(Expressions.LipPucker, out  lippuker1);
			currentFace.Expressions.TryGetValue(Expressions.LipPress, out  lippress1);
			currentFace.Expressions.TryGetValue(Expressions.MouthOpen, out  moutopen1);
			currentFace.Expressions.TryGetValue(Expressions.Smirk, out  smike1);
			currentFace.Expressions.TryGetValue(Expressions.EyeClosure, out  eyeclose1);
			currentFace.Expressions.TryGetValue(Expressions.Attention, out  atention1);
			currentFace.Expressions.TryGetValue(Expressions.LipSuck, out  lipsucks1);

			// F2 with the invariant culture always gives two decimals and a dot separator whatever
			// the device locale; for example, 37.456 becomes "37.46".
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
			// Uploads only the values of the face that brings the count to 20, so one sample out
			// of every 20 faces is sent.
			if (contador==20) 
			{
			StartCoroutine(Post(AlegriaData,TristezaData,DesgostoData,RaivaData,SurpresaData,MedoData,Paciente));
			StartCoroutine(Post2(AlegriaData,TristezaData,DesgostoData,RaivaData,SurpresaData,MedoData,EmocaoData,Paciente,smile,inerbrow,browise,nose,uperlip,                      lipcorner,chinrise,lippuker,lippress,moutopen,smike,eyeclose,atention,lipsucks));
			contador = 0;
			}
			// Plays the hint once: raising error to 51 stops this test from matching again, since
			// error only ever grows.
			if (error == 50)
			{
				playSound("dalegria");
				error = error + 1;
			}
             // Because the comparison is a strict >, a tie for the top score fails every test
             // below and leaves the sprites unchanged for that face.
             if (Alegria>Tristeza && Alegria>Desgosto && Alegria>Surpresa && Alegria>Raiva && Alegria>Medo)
    {
       myImageComponent.sprite = imagem_alegria;
	   limiar++;
	    // The checks run in ascending order and later matches overwrite earlier ones, so the
	    // highest threshold passed wins. For example, limiar 27 passes 5 to 25 and ends on p50,
	    // and values 35 to 44 stay on p70.
	    if (limiar>=5)
		{
            myImageComponent2.sprite = p10;
		}
		if(limiar>=10)
		{
            myImageComponent2.sprite = p20;
		}
		if(limiar>=15)
		{
            myImageComponent2.sprite = p30;
		}
		if(limiar>=20)
		{
            myImageComponent2.sprite = p40;
		}
		if(limiar>=25)
		{
            myImageComponent2.sprite = p50;
		}
		if(limiar>=30)
		{
            myImageComponent2.sprite = p60;
		}
		if(limiar>=35)
		{
            myImageComponent2.sprite = p70;
		}
		if(limiar>=45)
		{
            myImageComponent2.sprite = p100;
		}
		// The equality test means the scene load is requested only on the 50th joy-dominant face.
		if(limiar == 50)
		{
			Fase2();
		}
    }
    else
        {
            // Only one emotion can be strictly greater than all the others, so at most one of
            // these branches sets the sprite.
            if (Surpresa>Tristeza && Surpresa>Desgosto && Surpresa>Alegria && Surpresa>Raiva && Surpresa>Medo)
    {
       myImageComponent.sprite = imagem_surpresa;

    } 
    if (Medo>Tristeza && Medo>Raiva && Medo>Alegria && Medo>Surpresa && Medo>Desgosto)
    {
        myImageComponent.sprite = imagem_medo;
    }
    if (Raiva>Tristeza && Raiva>Desgosto && Raiva>Alegria && Raiva>Surpresa && Raiva>Medo)
    { 
        myImageComponent.sprite = imagem_raiva;
    }
     if (Desgosto>Tristeza && Desgosto>Raiva && Desgosto>Alegria && Desgosto>Surpresa && Desgosto>Medo)
    { 
        myImageComponent.sprite = imagem_desgosto;
    }
     if (Tristeza>Raiva && Tristeza>Desgosto && Tristeza>Alegria && Tristeza>Surpresa && Tristeza>Medo)
    { 
        myImageComponent.sprite = imagem_tristeza;
    }

        error = error + 1;
		}
			
            
            // Keeps the feature points of the last face processed in this frame.
            featurePointsList = currentFace.FeaturePoints;
        }
    }

	/// <summary>
	/// Loads the scene named surpresa in place of the current one.
	/// </summary>
	public void Fase2()
	{
		 SceneManager.LoadScene("surpresa");
	}

	/// <summary>
	/// The scene must contain objects named personagem, barra and GameManager, the last with a game
	/// component, because the handlers use these references without checks.
	/// </summary>
	void Start () 
	{

        myImageComponent = GameObject.Find("personagem").GetComponent<Image>();
		myImageComponent2 = GameObject.Find("barra").GetComponent<Image>();
		Scene scena = SceneManager.GetActiveScene();
		cena = scena.name;

		nome = GameObject.Find("GameManager").GetComponent<game>().nome;

		// The first added AudioSource is set up through the source property for the face-lost
		// sound. The second is stored as soundTarget, so the hint plays on a separate source.
		gameObject.AddComponent<AudioSource>();
        source.clip = sound;
        source.playOnAwake = false;
		soundTarget = gameObject.AddComponent<AudioSource>();
	}
	void Update () 
	{
		// On Android the back button reports as Escape, and pressing it returns to the scene named
		// inicio.
		if ((Application.platform == RuntimePlatform.Android)&&(Input.GetKey(KeyCode.Escape))) 
			{
                SceneManager.LoadScene("inicio");
			}
	
	}
}
