/*
 * Runs a disgust game from the face tracker's results. Each result updates the six emotion scores,
 * and every 20th face result posts them with the player name and scene name. Every 50 results
 * where disgust is the top score hide one rat image and lower the points text. At 300, Fase2 waits
 * a second and moves from "jogo3-desgosto" to "final4". After 50 results without disgust on top, a
 * disgust hint plays once. Start must run before results arrive, to find the images, the name and
 * the audio sources.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Affdex;

public class ratos : ImageResultsListener
{
	public Text textArea;
	public AudioClip sound;
	/// <summary>
	/// facelost drives the beep, error counts non-disgust results toward the hint, and contador
	/// counts face results between uploads.
	/// </summary>
	public int facelost, error, contador;
	public Text pontos;

	public AudioSource soundTarget;
	public AudioClip clipTarget;
	AudioSource[] allAudioSources;

	public string nome = string.Empty;

	public float Alegria, Tristeza, Desgosto, Raiva, Medo, Surpresa;
	public string Paciente;
	
	private Image myImageComponent, myImageComponent2, rato1, rato2, rato3, rato4, rato5, rato6;

	public Sprite imagem_alegria, imagem_raiva, imagem_desgosto, imagem_surpresa, imagem_tristeza, imagem_medo, imagem_neutro, transparencia;

	private string cena;

	private string AlegriaData, TristezaData, SurpresaData, DesgostoData, MedoData, RaivaData, EmocaoData;

	[SerializeField]
	private string BASE_URL = "https://docs.google.com/forms/d/e/FORM_ID_PLACEHOLDER/formResponse";
	[SerializeField]
	private string BASE_URL2 = "https://emotions.example/api/face_emotion3.php";

	/// <summary>
	/// Count of results with disgust on top. It is never reset here, so each further 50 hides
	/// another rat.
	/// </summary>
	private int limiar;

	public FeaturePoint[] featurePointsList;

	private AudioSource source { get { return GetComponent<AudioSource>(); } }

	void StopAllAudio()
	{
		allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach (AudioSource audioS in allAudioSources)
		{
			audioS.Stop();
		}
	}

	/// <summary>
	/// Only "ddesgosto" plays anything: the clip at Resources path sounds/dica-desgosto, played
	/// once on soundTarget.
	/// </summary>
	void playSound(string ss)
	{
		switch (ss)
		{
			case "ddesgosto":
				clipTarget = (AudioClip)Resources.Load("sounds/dica-desgosto");
				soundTarget.clip = clipTarget;
				soundTarget.loop = false;
				soundTarget.playOnAwake = false;
				soundTarget.Play();
				break;
		}
	}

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
	/// Sends only the emotion values, scene name and player name to BASE_URL2, with no expression
	/// values, and ignores the reply.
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
		facelost++;
		// Every fourth face loss plays the beep and resets the count to 0.
		if(facelost>3)
        {
			source.PlayOneShot(sound);
			facelost = 0;
		}
	}

    public override void onImageResults(Dictionary<int, Face> faces)
    {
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
            // Counted per face in each result, so with two faces the count of 20 is reached in ten
            // frames.
            contador = contador + 1;
			
			face.Emotions.TryGetValue(Emotions.Joy, out Alegria);
			face.Emotions.TryGetValue(Emotions.Sadness, out Tristeza);
			face.Emotions.TryGetValue(Emotions.Disgust, out Desgosto);
			face.Emotions.TryGetValue(Emotions.Surprise, out Surpresa);
			face.Emotions.TryGetValue(Emotions.Anger, out Raiva);
			face.Emotions.TryGetValue(Emotions.Fear, out Medo);

			// Invariant "F2" formatting always uses a dot and two decimals; for example, 0.5
			// becomes "0.50".
			AlegriaData = Alegria.ToString("F2", CultureInfo.InvariantCulture);
			TristezaData = Tristeza.ToString("F2", CultureInfo.InvariantCulture);
			DesgostoData = Desgosto.ToString("F2", CultureInfo.InvariantCulture);
			MedoData = Medo.ToString("F2", CultureInfo.InvariantCulture);
			RaivaData = Raiva.ToString("F2", CultureInfo.InvariantCulture);
			SurpresaData = Surpresa.ToString("F2", CultureInfo.InvariantCulture);
			EmocaoData = cena;
			Paciente = nome;
			// Sends one pair of uploads per 20 face results, carrying only the current face's
			// values, then resets the count.
			if (contador == 20)
			{
				

				StartCoroutine(Post(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, Paciente));
				StartCoroutine(Post2(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, EmocaoData, Paciente));

				contador = 0;
			}


			// Raising error to 51 means the hint plays only once, since error only grows in the
			// non-disgust branch.
			if (error == 50)
			{
				playSound("ddesgosto");
				error = error + 1;
			}

			// With strict comparisons, a tie for the top score matches nothing, and the character
			// keeps its last sprite.
			if (Desgosto > Tristeza && Desgosto > Raiva && Desgosto > Alegria && Desgosto > Surpresa && Desgosto > Medo)
			{
				myImageComponent.sprite = imagem_desgosto;
				limiar = limiar + 1;
				// The thresholds cascade, and the last passed one sets the text. At limiar 260,
				// rats 1 to 5 are transparent and the points read "1".
				if (limiar >= 50)
				{
					rato1.sprite = transparencia;
					pontos.text = "5";
				}
				if (limiar >= 100)
				{
					rato2.sprite = transparencia;
					pontos.text = "4";
				}
				if (limiar >= 150)
				{
					rato3.sprite = transparencia;
					pontos.text = "3";
				}
				if (limiar >= 200)
				{
					rato4.sprite = transparencia;
					pontos.text = "2";
				}
				if (limiar >= 250)
				{
					rato5.sprite = transparencia;
					pontos.text = "1";
				}
				if (limiar >= 300)
				{
					rato6.sprite = transparencia;
					pontos.text = "0";
					// The coroutine starts only on the frame where limiar is exactly 300, so the
					// scene change is scheduled once.
					if (limiar == 300) { StartCoroutine(Fase2()); }
					Fase2();
				}

			}else{
				

				// At most one of these blocks can match, because each requires a strict win over
				// the other five scores.
				if (Surpresa > Tristeza && Surpresa > Desgosto && Surpresa > Alegria && Surpresa > Raiva && Surpresa > Medo)
				{
					myImageComponent.sprite = imagem_surpresa;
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
				// Only results where disgust did not lead count toward the hint.
				error = error + 1;
				
			}
			
            // Holds the feature points of the last face in the result.
            featurePointsList = face.FeaturePoints;      
        }
	}

	private void Start()
	{
		myImageComponent = GameObject.Find("personagem").GetComponent<Image>();

		rato1 = GameObject.Find("rato1").GetComponent<Image>();
		rato2 = GameObject.Find("rato2").GetComponent<Image>();
		rato3 = GameObject.Find("rato3").GetComponent<Image>();
		rato4 = GameObject.Find("rato4").GetComponent<Image>();
		rato5 = GameObject.Find("rato5").GetComponent<Image>();
		rato6 = GameObject.Find("rato6").GetComponent<Image>();
      	Scene thisScene = SceneManager.GetActiveScene();
     	cena = thisScene.name;

		// Reads the player name from the GameManager's game component, which must be present in
		// this scene.
		nome = GameObject.Find("GameManager").GetComponent<game>().nome;

		// The first added AudioSource is returned by source and plays the beep. The second is
		// soundTarget for the hint.
		gameObject.AddComponent<AudioSource>();
		source.clip = sound;
		source.playOnAwake = false;
		soundTarget = gameObject.AddComponent<AudioSource>();
	}


    IEnumerator Fase2()
    {
		print(Time.time);
		yield return new WaitForSeconds(1);
		Scene thisScene = SceneManager.GetActiveScene();
        cena = thisScene.name;
        // After one second, moves to "final4" only if the active scene is still "jogo3-desgosto".
        if (cena == "jogo3-desgosto")
        {

			SceneManager.LoadScene("final4");
		}
    }

	void Update ()
	{
		// On Android, the back button arrives as Escape and returns to "inicio".
		if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape)) {
			SceneManager.LoadScene("inicio");
		}
	}
}
