/*
 * Drives an anger-mapping game from the face tracker's results. Each onImageResults call reads the
 * six emotion scores and fourteen expression scores for every tracked face and formats them. Every
 * 20th face result, it posts them through the two Post coroutines. Every 50 results where anger is
 * the top score swap a banana for a monkey and lower the points text. At 300, the Fase2 coroutine
 * waits a second and moves from "mapa-raiva" to "mapa3". Start must run before results arrive,
 * because it finds the scene images and player name and creates the audio sources the other
 * methods use.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Affdex;

/// <summary>
/// The tracker calls these overrides. All counters live in fields, so they persist across frames
/// while the scene stays loaded.
/// </summary>
public class raivamapa : ImageResultsListener
{
	public Text textArea;
	public AudioClip sound;
	/// <summary>
	/// facelost counts face losses toward a beep, error counts results where anger was not on top
	/// and triggers the hint at 50, and contador counts face results between uploads.
	/// </summary>
	public int facelost, error, contador;
	public Text pontos;

	public AudioSource soundTarget;
	public AudioClip clipTarget;
	AudioSource[] allAudioSources;

	public string nome = string.Empty;

	/// <summary>
	/// Latest raw emotion scores, overwritten for each face in each result; with several faces, the
	/// values left after the loop belong to the last face.
	/// </summary>
	public float Alegria, Tristeza, Desgosto, Raiva, Medo, Surpresa;
	public string Paciente;
	
	private Image myImageComponent, myImageComponent2, banana1, banana2, banana3, banana4, banana5, banana6, macaco1, macaco2, macaco3, macaco4, macaco5, macaco6;

	public Sprite imagem_alegria, imagem_raiva, imagem_desgosto, imagem_surpresa, imagem_tristeza, imagem_medo, imagem_neutro, macaco, transparencia;

	private string cena;

	private string AlegriaData, TristezaData, SurpresaData, DesgostoData, MedoData, RaivaData, EmocaoData;

	[SerializeField]
	private string BASE_URL = "https://docs.google.com/forms/d/e/FORM_ID_PLACEHOLDER/formResponse";
	[SerializeField]
	private string BASE_URL2 = "https://emotions.example/api/face_emotion3.php";
	/// <summary>
	/// Raw expression scores (names ending in 1) and their two-decimal string forms (names without
	/// the suffix), which Post2 sends.
	/// </summary>
	public float smile1, inerbrow1, browise1, nose1, uperlip1, lipcorner1, chinrise1, lippuker1, lippress1, lipsucks1, moutopen1, smike1, eyeclose1, atention1;
	public string smile, inerbrow, browise, nose, uperlip, lipcorner, chinrise, lippuker, lippress, lipsucks, moutopen, smike, eyeclose, atention;

	/// <summary>
	/// Number of face results in which anger led. It is never reset here, so the 50-to-300
	/// thresholds accumulate over the whole scene.
	/// </summary>
	private int limiar;

	public FeaturePoint[] featurePointsList;

	/// <summary>
	/// Looked up on every access. Start adds this AudioSource before soundTarget, and it plays the
	/// face-lost beep.
	/// </summary>
	private AudioSource source { get { return GetComponent<AudioSource>(); } }

	void StopAllAudio()
	{
		// FindObjectsOfType returns every active AudioSource in the loaded scenes, so this stops
		// sounds outside this object too.
		allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach (AudioSource audioS in allAudioSources)
		{
			audioS.Stop();
		}
	}

	/// <summary>
	/// Only the "draiva" key is handled, and any other key plays nothing. That clip is loaded from
	/// Resources at sounds/dica-raiva and played once on soundTarget.
	/// </summary>
	void playSound(string ss)
	{
		switch (ss)
		{
			case "draiva":
				clipTarget = (AudioClip)Resources.Load("sounds/dica-raiva");
				soundTarget.clip = clipTarget;
				soundTarget.loop = false;
				soundTarget.playOnAwake = false;
				soundTarget.Play();
				break;
		}
	}

	/// <summary>
	/// Sends the six emotion strings and the player name as a form POST to BASE_URL. It yields
	/// until the request finishes but never reads the reply or the error.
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
	/// Posts the emotions, scene name, player name and fourteen expression values to BASE_URL2. The
	/// field names must match what the server reads, and the reply is ignored.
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

    public override void onFaceLost(float timestamp, int faceId)
    {
		Debug.Log("Lost the face");
		// Every fourth loss plays the beep: facelost goes 1, 2, 3, then 4 passes the test, plays
		// the sound and resets to 0.
		facelost++;
		if(facelost>3)
        {
			source.PlayOneShot(sound);
			facelost = 0;
		}
	}

    public override void onImageResults(Dictionary<int, Face> faces)
    {
        // With at least one face, the first face's text summary is shown in a larger font on
        // phones. With none, the text fades to a pink tint.
        if (faces.Count > 0) {

			DebugFeatureViewer view = FindObjectOfType<DebugFeatureViewer>();
			if (view != null) {
				view.ShowFace(faces.Values.First());
			}


			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.Android) {
				textArea.fontSize = 36;
			} else {
				textArea.fontSize = 12;
			}

			textArea.text = faces.Values.First().ToString();

			textArea.CrossFadeColor(Color.white, 0.2f, true, false);

		} else {
			
			textArea.CrossFadeColor(new Color(1.0f, 0.7f, 0.7f), 0.2f, true, false);
		}
		
		foreach (KeyValuePair<int, Face> pair in faces)
        {

            int faceId = pair.Key;
            Face face = pair.Value;
                
				// Counted per face rather than per frame, so with two faces the upload fires after
				// ten frames.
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

			// "F2" with the invariant culture gives a dot decimal on every device locale; for
			// example, 0.5 becomes "0.50" and 7 becomes "7.00".
			AlegriaData = Alegria.ToString("F2", CultureInfo.InvariantCulture);
			TristezaData = Tristeza.ToString("F2", CultureInfo.InvariantCulture);
			DesgostoData = Desgosto.ToString("F2", CultureInfo.InvariantCulture);
			MedoData = Medo.ToString("F2", CultureInfo.InvariantCulture);
			RaivaData = Raiva.ToString("F2", CultureInfo.InvariantCulture);
			SurpresaData = Surpresa.ToString("F2", CultureInfo.InvariantCulture);
			// cena holds the active scene name captured in Start.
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

			// The equality test plus the reset send one pair of uploads per 20 face results,
			// carrying only the current face's values.
			if (contador == 20)
			{
				
				StartCoroutine(Post(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, Paciente));
				StartCoroutine(Post2(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, EmocaoData, Paciente, smile, inerbrow, browise, nose, uperlip, lipcorner, chinrise, lippuker, lippress, moutopen, smike, eyeclose, atention, lipsucks));

				contador = 0;
			}


			// error is pushed to 51 after the hint, so the hint plays once. error only grows in
			// the branch where anger did not lead.
			if (error == 50)
			{
				playSound("draiva");
				error = error + 1;
			}


			// Strict comparisons mean a tie for the top score selects nothing here, and the
			// character image keeps its previous sprite.
			if (Raiva > Tristeza && Raiva > Desgosto && Raiva > Alegria && Raiva > Surpresa && Raiva > Medo)
			{
				myImageComponent.sprite = imagem_raiva;
				limiar = limiar + 1;
				// These tests are not exclusive, so every passed step reruns each frame and the
				// last one sets the text. At limiar 120, the first two bananas are hidden and the
				// points read "4".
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
					// Only the frame where limiar equals exactly 300 starts the coroutine, so the
					// scene change is scheduled once even though later frames keep entering this
					// block.
					if (limiar == 300) { StartCoroutine(Fase2()); }
					Fase2();
				}
			}else{


				// At most one of these blocks can match, since each needs a strict win over the
				// other five. On a tie, the sprite stays as it was.
				if (Surpresa > Tristeza && Surpresa > Desgosto && Surpresa > Alegria && Surpresa > Raiva && Surpresa > Medo)
				{
					myImageComponent.sprite = imagem_surpresa;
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
				// Only results where anger did not lead count toward the hint at 50.
				error = error + 1;
				
			}
		
            // Overwritten per face, so it ends up holding the feature points of the last face in
            // the result.
            featurePointsList = face.FeaturePoints;      
        }
	}

	private void Start()
	{
		// GameObject.Find returns null if no active object has this exact name, and the
		// GetComponent call on it then throws.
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
      	Scene thisScene = SceneManager.GetActiveScene();
     	cena = thisScene.name;

		// The player name comes from a GameManager object's game component, which must exist in
		// this scene when Start runs.
		nome = GameObject.Find("GameManager").GetComponent<game>().nome;

		// The first AudioSource added here serves as source for the face-lost beep. The second
		// becomes soundTarget for the hint.
		gameObject.AddComponent<AudioSource>();
		source.clip = sound;
		source.playOnAwake = false;
		soundTarget = gameObject.AddComponent<AudioSource>();
	}


    IEnumerator Fase2()
    {
		print(Time.time);
		// Pauses one second, then reads the scene name again so the jump to "mapa3" happens only
		// from "mapa-raiva".
		yield return new WaitForSeconds(1);
		Scene thisScene = SceneManager.GetActiveScene();
        cena = thisScene.name;
        if (cena == "mapa-raiva")
        {

            SceneManager.LoadScene("mapa3");
        }
    }

	void Update ()
	{
		// On Android, the back button arrives as Escape and returns to the "inicio" scene.
		if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape)) {
			SceneManager.LoadScene("inicio");
		}
	}
}
