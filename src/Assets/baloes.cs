/*
 * Runs an anger balloon level driven by the Affdex face detector. For each face result, six
 * emotion scores are read into fields, formatted, and every 20th face result uploaded through Post
 * and Post2. Results where anger is strictly the top emotion raise limiar, which clears six
 * balloon images and counts pontos from 5 down to 0; at 300, Fase2 moves from "jogo2-raiva" to
 * "final3". Other results show the top emotion on the character and advance error toward a
 * one-time anger hint. Start must run before results arrive, since it finds the images, scene name
 * and player name and adds the AudioSources.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Policy;
using Affdex;
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;
using UnityEngine.SceneManagement;

public class baloes : Affdex.ImageResultsListener {
	public Text textArea;
	public AudioClip sound;
	public int facelost = 0;
	/// <summary>
	/// Counts face results where anger was not strictly on top. It is never reset here, so the hint
	/// at 50 plays once per scene load.
	/// </summary>
	public int error = 0;
	public int contador = 0;
	public Text pontos;	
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
	private Image myImageComponent;
	private Image myImageComponent2;
	private Image balao1;
	private Image balao2;
	private Image balao3;
	private Image balao4;
	private Image balao5;
	private Image balao6;

	public Sprite imagem_alegria;
	public Sprite imagem_raiva;
	public Sprite imagem_desgosto;
	public Sprite imagem_surpresa;
	public Sprite imagem_tristeza;
	public Sprite imagem_medo;
	public Sprite imagem_neutro;
	public Sprite transparencia;
	string cena;
	private string AlegriaData;
	private string TristezaData;
	private string SurpresaData;
	private string DesgostoData;
	private string MedoData;
	private string RaivaData;
	private string EmocaoData;
	/// <summary>
	/// Number of face results with anger strictly highest; each further 50, up to 300, clears one
	/// more balloon.
	/// </summary>
	int limiar=0;
	public string nome = string.Empty;
	[SerializeField] private string BASE_URL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";
	[SerializeField] private string BASE_URL2 = "https://emotions.example/api/face_emotion3.php";
	public Affdex.FeaturePoint[] featurePointsList;

	AudioSource source {
		get {
			return GetComponent<AudioSource>();
		}
	}

	void StopAllAudio() {
		//when we call this,allAudioSources get all the object in the scene that are an audiosource.
		allAudioSources = GameObject.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource audioS in allAudioSources) {
			// Audiosource.Stop will make the current sound stop
			audioS.Stop();
		}
	}


	/// <summary>
	/// Only the key "draiva" does anything: it loads the anger hint clip from Resources and plays
	/// it once on soundTarget.
	/// </summary>
	void playSound(string ss) {
		string alvo = ss;

		if (alvo == "draiva") {
			clipTarget = (AudioClip)Resources.Load("sounds/dica-raiva");
			soundTarget.clip = clipTarget;
			soundTarget.loop = false;
			soundTarget.playOnAwake = false;
			soundTarget.Play();
		}

	}

	/// <summary>
	/// Posts the six emotion strings and the player name as form data to BASE_URL under fixed entry
	/// keys; the response is not read.
	/// </summary>
	IEnumerator Post(string AlegriaData, string TristezaData, string DesgostoData, string RaivaData, string SurpresaData , string MedoData, string Paciente) {
		WWWForm form = new WWWForm();
		form.AddField ("entry.281780547", AlegriaData);
		form.AddField ("entry.1302760539", TristezaData);
		form.AddField ("entry.449416885", RaivaData);
		form.AddField ("entry.1957615241", MedoData);
		form.AddField ("entry.984058106", DesgostoData);
		form.AddField ("entry.2049552934", SurpresaData);
		form.AddField ("entry.1143935789", Paciente);
		byte[] rawData = form.data;
		WWW www = new WWW(BASE_URL, rawData);
		yield return www;
	}

	/// <summary>
	/// Posts the six emotions, the scene name and the player name to BASE_URL2. Unlike the joy
	/// level, no expression values are sent.
	/// </summary>
	IEnumerator Post2(string AlegriaData, string TristezaData, string DesgostoData, string RaivaData, string SurpresaData , string MedoData, string EmocaoData,string Paciente) {
		WWWForm form = new WWWForm();
		form.AddField ("alegria", AlegriaData);
		form.AddField ("tristeza", TristezaData);
		form.AddField ("raiva", RaivaData);
		form.AddField ("medo", MedoData);
		form.AddField ("desgosto", DesgostoData);
		form.AddField ("surpresa", SurpresaData);
		form.AddField ("emocao", EmocaoData);
		form.AddField ("paciente", Paciente);
		byte[] rawData = form.data;
		WWW www = new WWW(BASE_URL2, rawData);

		yield return www;
	}



	public override void onFaceFound(float timestamp, int faceId) 
	{
		UnityEngine.Debug.Log("Found the face");

	}

	public override void onFaceLost(float timestamp, int faceId) 
	{
		UnityEngine.Debug.Log("Lost the face");
		facelost++;
		// The clip plays on every 4th loss: the count reaches 4, plays, and restarts at 0.
		if (facelost > 3) {
			source.PlayOneShot (sound);
			facelost = 0;
		}
	}

	public override void onImageResults(Dictionary<int, Face> faces)
	{

		if (faces.Count > 0) 
		{
			var debugFeatureViewer = FindObjectOfType<Affdex.DebugFeatureViewer>();

			if (debugFeatureViewer != null) 
			{
				debugFeatureViewer.ShowFace(faces.Values.First()); 
			}

			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor ) {
				textArea.fontSize = 36;
			} else {
				textArea.fontSize = 12;
			}
			textArea.text = faces.Values.First().ToString();


			textArea.CrossFadeColor (Color.white, 0.2f, true, false);
		} 
		else 
		{
			textArea.CrossFadeColor (new Color (1, 0.7f, 0.7f), 0.2f, true, false);
		}


		// Runs once per face, so several faces advance contador, limiar and error more than once
		// per call.
		foreach(KeyValuePair<int, Face> pair in faces)
		{
			int key = pair.Key;
			Face face = pair.Value;
			contador++;

			face.Emotions.TryGetValue(Emotions.Joy, out Alegria);
			face.Emotions.TryGetValue(Emotions.Sadness, out Tristeza);
			face.Emotions.TryGetValue(Emotions.Disgust, out Desgosto);
			face.Emotions.TryGetValue(Emotions.Surprise, out Surpresa);
			face.Emotions.TryGetValue(Emotions.Anger, out Raiva);
			face.Emotions.TryGetValue(Emotions.Fear, out Medo);

			// For example, 12.005 formatted this way gives a two-decimal string with a dot on any
			// locale.
			AlegriaData = Alegria.ToString("F2", CultureInfo.InvariantCulture);
			TristezaData = Tristeza.ToString("F2", CultureInfo.InvariantCulture);
			DesgostoData = Desgosto.ToString("F2", CultureInfo.InvariantCulture);
			MedoData = Medo.ToString("F2", CultureInfo.InvariantCulture);
			RaivaData = Raiva.ToString("F2", CultureInfo.InvariantCulture);
			SurpresaData = Surpresa.ToString("F2", CultureInfo.InvariantCulture);
			EmocaoData = cena;
			Paciente = nome;

			// Manda as variaveis para o BD a cada 20 interações (contador)
			if (contador == 20) {
				// Fires on each exact 20th face result since the last reset, sending one request
				// to each address.
				StartCoroutine (Post (AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, Paciente));
				StartCoroutine (Post2 (AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, EmocaoData, Paciente));				
				contador = 0;
			}

			if (error==50) // TEMPO SEM OBSERVAÇÃO PARA MANDAR O AUDIO
			{
				// Moving error to 51 stops the exact-50 check from matching again.
				playSound("draiva");
				error++;
			}

			// The comparisons are strict: a tie for the top score with anger skips this branch.
			if(Raiva > Tristeza && Raiva > Desgosto  && Raiva > Surpresa && Raiva > Alegria && Raiva > Medo)
			{
				myImageComponent.sprite = imagem_raiva;
				// Every threshold already reached is applied again, so the highest sets pontos. At
				// limiar 260, balloons 1 to 5 are transparent and pontos reads "1".
				limiar++;
				if (limiar >= 50) {
					balao1.sprite = transparencia;
					pontos.text = "5";
				}
				if (limiar >= 100) {
					balao2.sprite = transparencia;
					pontos.text = "4";
				}

				if (limiar >= 150) {
					balao3.sprite = transparencia;
					pontos.text = "3";
				}

				if (limiar >= 200) {
					balao4.sprite = transparencia;
					pontos.text = "2";
				}

				if (limiar >= 250) {
					balao5.sprite = transparencia;
					pontos.text = "1";
				}


				if(limiar >= 300) {
					balao6.sprite = transparencia;
					pontos.text = "0";
					// Only the result that brings limiar to exactly 300 starts the scene change.
					if (limiar == 300) { StartCoroutine(Fase2()); }
					Fase2();

				}


			}else{
				// With strict >, at most one sprite change applies; a shared top score changes
				// nothing but still counts in error.
				if(Surpresa > Tristeza && Surpresa > Desgosto  && Surpresa > Alegria && Surpresa > Raiva && Surpresa > Medo)
				{
					myImageComponent.sprite = imagem_surpresa;
				}
				if(Medo > Tristeza && Medo > Raiva  && Medo > Alegria && Medo > Surpresa  && Medo > Desgosto)
				{
					myImageComponent.sprite = imagem_medo;
				}
				if(Alegria > Tristeza && Alegria > Desgosto  && Alegria > Raiva && Alegria > Surpresa && Alegria > Medo)
				{
					myImageComponent.sprite = imagem_alegria;
				}
				if(Desgosto > Tristeza && Desgosto > Raiva  && Desgosto > Alegria && Desgosto > Surpresa && Desgosto > Medo)
				{
					myImageComponent.sprite = imagem_desgosto;
				}
				if(Tristeza > Raiva && Tristeza > Desgosto  && Tristeza > Alegria && Tristeza > Surpresa  && Tristeza > Medo)
				{
					myImageComponent.sprite = imagem_tristeza;
				}
				error++;
			}
			featurePointsList = face.FeaturePoints;
		}

	}

	/// <summary>
	/// After one second, loads "final3" only if the active scene is still "jogo2-raiva", and
	/// refreshes cena.
	/// </summary>
	IEnumerator Fase2(){
		print(Time.time);
		yield return new WaitForSeconds(1);
		Scene scene = SceneManager.GetActiveScene();
		cena = scene.name;
		if (cena == "jogo2-raiva") {
			SceneManager.LoadScene ("final3");
		}
	}

	/// <summary>
	/// The balloon, personagem and GameManager objects must exist, with the expected components, or
	/// Start fails before the audio setup.
	/// </summary>
	void Start() 
	{	myImageComponent = GameObject.Find("personagem").GetComponent<Image>();
		balao1 = GameObject.Find("balao1").GetComponent<Image>();
		balao2 = GameObject.Find("balao2").GetComponent<Image>();
		balao3 = GameObject.Find("balao3").GetComponent<Image>();
		balao4 = GameObject.Find("balao4").GetComponent<Image>();
		balao5 = GameObject.Find("balao5").GetComponent<Image>();
		balao6 = GameObject.Find("balao6").GetComponent<Image>();
		Scene scene = SceneManager.GetActiveScene();
		cena = scene.name;
		nome = GameObject.Find ("GameManager").GetComponent<game> ().nome;

		// source uses the first AudioSource added here; soundTarget is a separate one, so hint
		// clips and face-lost sounds each have their own.
		gameObject.AddComponent<AudioSource> ();
		source.clip = sound;
		source.playOnAwake = false;
		soundTarget  = gameObject.AddComponent<AudioSource>();
	}

	void Update()
	{
		// Escape goes back to "inicio" only in the macOS editor.
		if (Application.platform == RuntimePlatform.OSXEditor && Input.GetKey(KeyCode.Escape)){
			SceneManager.LoadScene ("inicio");
		}
	}
}
