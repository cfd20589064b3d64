/*
 * Receives face-analysis results from the Affdex detector, reads six emotion scores and fourteen
 * expression scores for each detected face, and formats them as two-decimal strings. After every
 * 20 faces processed, it posts the latest values to two web endpoints. Each face also counts
 * toward whichever emotion strictly beats the other five, which advances that emotion's bar
 * sprite. Surprise reaching 80 loads "finalt", while any other emotion reaching 80 loads "louse".
 * Start must run first, because onImageResults and playSound use the Image references, scene name,
 * patient name and audio sources it sets up.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Affdex;
using UnityEngine.Networking;

public class surpresa3 : ImageResultsListener {
	public Text textArea;
	public AudioClip sound;
	/// <summary>
	/// Counts face-lost events. It is reset to 0 once it passes 3, so the warning sound plays on
	/// every fourth loss.
	/// </summary>
	public int facelost;
	/// <summary>
	/// Increases once per face where surprise is not dominant. When it is exactly 50 the hint clip
	/// plays, and the extra increment right after moves it past 50 so that check does not match
	/// again.
	/// </summary>
	public int error;
	public AudioSource soundTarget;
	public AudioClip clipTarget;
	public float Alegria;
	public float Tristeza;
	public float Desgosto;
	public float Raiva;
	public float Medo;
	public float Surpresa;
	public string Paciente;
	Image myImageComponent;
	Image balegria;
	Image btristeza;
	Image braiva;
	Image bdesgosto;
	Image bsurpresa;
	Image bmedo;
	/// <summary>
	/// The b sprites fill the surprise, sadness and disgust bars, and the c sprites fill the fear,
	/// anger and joy bars.
	/// </summary>
	public Sprite b0; // 0
	public Sprite b1; // 25
	public Sprite b2; // 50
	public Sprite b3; // 75
	public Sprite c0; // 0
	public Sprite c1; // 25
	public Sprite c2; // 50
	public Sprite c3; // 75
	string cena;
	string AlegriaData;
	string TristezaData;
	string SurpresaData;
	string DesgostoData;
	string MedoData;
	string RaivaData;
	string EmocaoData;
	AudioSource[] allAudioSources;
	public int contador;
	public string nome = string.Empty;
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
	[SerializeField]
	string BASE_URL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";
	/// <summary>
	/// Counts faces where surprise was dominant. It is never reset here, so it keeps growing for
	/// the life of this component, as do the other l counters.
	/// </summary>
	int limiar;
	int lsurpresa;
	int lraiva;
	int lmedo;
	int ldesgosto;
	int ltristeza;
	int lalegria;
	public FeaturePoint[] featurePointsList;

	[SerializeField]
	string BASE_URL2 = "https://emotions.example/api/face_emotion3.php";

	/// <summary>
	/// Looks up the AudioSource on every access instead of caching it; Start adds one before this
	/// is first used.
	/// </summary>
	private AudioSource source {
		get {
			return GetComponent<AudioSource> ();
		}
	}

	/// <summary>
	/// Finds every AudioSource in the loaded scenes and stops each one.
	/// </summary>
	void StopAllAudio() {
		allAudioSources = (AudioSource[])FindObjectsOfType(typeof(AudioSource));

		foreach (AudioSource audioS in allAudioSources) {

			audioS.Stop();  
		}
	}

	/// <summary>
	/// Only the "dalegria" key does anything; any other string matches no case and nothing plays.
	/// The clip is loaded from a Resources folder path each time.
	/// </summary>
	void playSound(string ss)
	{
		switch(ss) {
		case "dalegria":
			clipTarget = (AudioClip)Resources.Load("sounds/dica-surpresa");
			soundTarget.clip = clipTarget;
			soundTarget.loop = false;
			soundTarget.playOnAwake = false;
			soundTarget.Play();
			break;
		}

	}

	/// <summary>
	/// Sends the six emotion strings and the patient name as form fields to BASE_URL. The coroutine
	/// just waits for the request to finish and never reads the response.
	/// </summary>
	IEnumerator Post(string AlegriaData, string TristezaData, string DesgostoData, string RaivaData, string SurpresaData, string MedoData, string Paciente) {
		WWWForm form = new WWWForm(); // criando um form
		form.AddField("entry.281780547", AlegriaData); // 0 = num da questao. E dps valor a ser enviado
		form.AddField("entry.1302760539", TristezaData);
		form.AddField("entry.449416885", RaivaData);
		form.AddField("entry.1957615241", MedoData);
		form.AddField("entry.984058106", DesgostoData);
		form.AddField("entry.2049552934", SurpresaData);
		form.AddField("entry.1143935789", Paciente);
		byte[] rawData = form.data;
		// Passing the encoded form bytes as post data makes WWW send a POST request.
		WWW www = new WWW (BASE_URL, rawData);
		yield return www;
	}

	/// <summary>
	/// Sends the same six emotion strings, plus the scene name, patient and fourteen expression
	/// strings, to BASE_URL2 under plain field names.
	/// </summary>
	IEnumerator Post2(string AlegriaData, string TristezaData, string DesgostoData, string RaivaData, string SurpresaData, string MedoData, string EmocaoData, string Paciente, string smile,
	string inerbrow,
	string browise,
	string nose,
	string uperlip,
	string lipcorner,
	string chinrise,
	string lippuker,
	string lippress,
	string moutopen,
	string smike,
	string eyeclose,
	string atention, string lipsucks) {
		WWWForm form2 = new WWWForm(); // criando um form
		form2.AddField("alegria", AlegriaData); // 0 = num da questao. E dps valor a ser enviado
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
		WWW www = new WWW (BASE_URL2, rawData);
		yield return www;
	}

	public override void onFaceFound(float timestamp, int faceId) {
		Debug.Log ("Found the face");
	}

	/// <summary>
	/// Trace: losses one to three only raise the count to 3; the fourth loss makes it 4, which is
	/// greater than 3, so the sound plays and the count returns to 0.
	/// </summary>
	public override void onFaceLost(float timestamp, int faceId) {
		Debug.Log ("Lost the face");
		facelost++;
		if (facelost > 3) {
			source.PlayOneShot (sound);
			facelost = 0;
		}
	}

	/// <summary>
	/// Runs once per analysed frame. It first refreshes the on-screen text, then updates shared
	/// fields, counters and bars for each face in the dictionary.
	/// </summary>
	public override void onImageResults(Dictionary<int, Face> faces) {
		if (faces.Count > 0) {
			var featurePoints = FindObjectOfType<DebugFeatureViewer> ();
			if (featurePoints != null) {
				featurePoints.ShowFace (faces.Values.First ());
			}
			// Uses a larger font on phones so the printed face data stays readable.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				textArea.fontSize = 36;
			} else {
				textArea.fontSize = 12;
			}
			textArea.text = faces.Values.First ().ToString ();
			textArea.CrossFadeColor (Color.white, 0.2f, true, false);
		} else {
			// With no face, the text is tinted light red instead of white.
			textArea.CrossFadeColor (new Color (1f, .7f, .7f), 0.2f, true, false);
		}

		// With several faces, each one overwrites the same fields and advances the counters, so
		// two faces in one frame count twice.
		foreach (KeyValuePair<int, Face> pair in faces) {
			int faceId = pair.Key;
			Face face = pair.Value;
			contador++;

			// If an emotion key is absent, TryGetValue writes 0 into the field.
			face.Emotions.TryGetValue(Emotions.Joy, out Alegria);
			face.Emotions.TryGetValue(Emotions.Sadness, out Tristeza);
			face.Emotions.TryGetValue(Emotions.Disgust, out Desgosto);
			face.Emotions.TryGetValue(Emotions.Surprise, out Surpresa);
			face.Emotions.TryGetValue(Emotions.Anger, out Raiva);
			face.Emotions.TryGetValue(Emotions.Fear, out Medo);
			face.Expressions.TryGetValue (Expressions.Smile, out smile1);
			face.Expressions.TryGetValue (Expressions.InnerBrowRaise, out inerbrow1);
			face.Expressions.TryGetValue (Expressions.InnerBrowRaise, out inerbrow1);
			face.Expressions.TryGetValue (Expressions.BrowRaise, out browise1);
			face.Expressions.TryGetValue (Expressions.NoseWrinkle, out nose1);
			face.Expressions.TryGetValue (Expressions.UpperLipRaise, out uperlip1);
			face.Expressions.TryGetValue (Expressions.LipCornerDepressor, out lipcorner1);
			face.Expressions.TryGetValue (Expressions.ChinRaise, out chinrise1);
			face.Expressions.TryGetValue (Expressions.LipPucker, out lippuker1);
			face.Expressions.TryGetValue (Expressions.LipPress, out lippress1);
			face.Expressions.TryGetValue (Expressions.MouthOpen, out moutopen1);
			face.Expressions.TryGetValue (Expressions.Smirk, out smike1);
			face.Expressions.TryGetValue (Expressions.EyeClosure, out eyeclose1);
			face.Expressions.TryGetValue (Expressions.Attention, out atention1);
			face.Expressions.TryGetValue (Expressions.LipSuck, out lipsucks1);

			// F2 with the invariant culture always uses a dot and two decimals, so 37.5 becomes
			// "37.50" on any device locale.
			AlegriaData = Alegria.ToString ("F2", CultureInfo.InvariantCulture);
			TristezaData = Tristeza.ToString ("F2", CultureInfo.InvariantCulture);
			DesgostoData = Desgosto.ToString ("F2", CultureInfo.InvariantCulture);
			MedoData = Medo.ToString ("F2", CultureInfo.InvariantCulture);
			RaivaData = Raiva.ToString ("F2", CultureInfo.InvariantCulture);
			SurpresaData = Surpresa.ToString ("F2", CultureInfo.InvariantCulture);
			// cena holds the active scene name taken in Start, which is sent as the emotion label.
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
			// Posts only once every 20 faces, and only the values of the face that reached 20,
			// which limits the number of requests; contador is then reset.
			if (contador == 20)
			{
				StartCoroutine(Post(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, Paciente));
				StartCoroutine(Post2(AlegriaData, TristezaData, DesgostoData, RaivaData, SurpresaData, MedoData, EmocaoData, Paciente, smile, inerbrow, browise, nose, uperlip, lipcorner, chinrise, lippuker, lippress, moutopen, smike, eyeclose, atention, lipsucks));
				contador = 0;
			}

			if (error == 50) {
				playSound ("dalegria");
				error++;
			}
			// Comparisons are strict, so a tie gives no winner. When every score is 0, no counter
			// moves, but the else branch still increments error.
			if (Surpresa > Tristeza && Surpresa > Desgosto && Surpresa > Alegria && Surpresa > Raiva && Surpresa > Medo) {
				limiar++;
				// The thresholds are checked from lowest to highest, so the last matching one
				// wins: at 60, b1 is set and then replaced by b2.
				if (limiar >= 25) {
					bsurpresa.sprite = b1;
				}
				if (limiar >= 50) {
					bsurpresa.sprite = b2;
				}
				if (limiar >= 75) {
					bsurpresa.sprite = b3;
				}
				// Uses == rather than >=, so the scene change starts only on the face that brings
				// the count to exactly 80. The count keeps rising during the one-second wait
				// without restarting it.
				if (limiar == 80) {
					StartCoroutine (Fase2 ());
					Fase2 ();
				}
			} else {
				// Because each test needs a strict maximum over the other five, at most one of
				// these branches can match for a face.
				if (Medo > Tristeza && Medo > Raiva && Medo > Alegria && Medo > Surpresa && Medo > Desgosto) {
					lmedo++;
					if (lmedo >= 25) {
						bmedo.sprite = c1;
					}
					if (lmedo >= 50) {
						bmedo.sprite = c2;
					}
					if (lmedo >= 75) {
						bmedo.sprite = c3;
					}
					if (lmedo == 80) {
						StartCoroutine (Fim ());
						Fim ();
					}
				}
				if (Tristeza > Raiva && Tristeza > Desgosto && Tristeza > Alegria && Tristeza > Surpresa && Tristeza > Medo) {
					ltristeza++;
					if (ltristeza >= 25) {
						btristeza.sprite = b1;
					}
					if (ltristeza >= 50) {
						btristeza.sprite = b2;
					}
					if (ltristeza >= 75) {
						btristeza.sprite = b3;
					}
					if (ltristeza == 80) {
						StartCoroutine (Fim ());
						Fim ();
					}
				}
				if (Raiva > Tristeza && Raiva > Desgosto && Raiva > Alegria && Raiva > Surpresa && Raiva > Medo) {
					lraiva++;
					if (lraiva >= 25) {
						braiva.sprite = c1;
					}
					if (lraiva >= 50) {
						braiva.sprite = c2;
					}
					if (lraiva >= 75) {
						braiva.sprite = c3;
					}
					if (lraiva == 80) {
						StartCoroutine (Fim ());
						Fim ();
					}
				}
				if (Desgosto > Tristeza && Desgosto > Raiva && Desgosto > Alegria && Desgosto > Surpresa && Desgosto > Medo) {
					ldesgosto++;
					if (ldesgosto >= 25) {
						bdesgosto.sprite = b1;
					}
					if (ldesgosto >= 50) {
						bdesgosto.sprite = b2;
					}
					if (ldesgosto >= 75) {
						bdesgosto.sprite = b3;
					}
					if (ldesgosto == 80) {
						StartCoroutine (Fim ());
						Fim ();
					}
				}
				if (Alegria > Tristeza && Alegria > Desgosto && Alegria > Surpresa && Alegria > Raiva && Alegria > Medo) {
					lalegria++;
					if (lalegria >= 25) {
						balegria.sprite = c1;
					}
					if (lalegria >= 50) {
						balegria.sprite = c2;
					}
					if (lalegria >= 75) {
						balegria.sprite = c3;
					}
					if (lalegria == 80) {
						StartCoroutine (Fim ());
						Fim ();
					}
				}
				// Counts every face where surprise was not dominant, including neutral and tied
				// ones.
				error++;
			}
			// Keeps only the feature points of the last face in the loop.
			featurePointsList = face.FeaturePoints;
		}

	}
	/// <summary>
	/// Waits one second, stores the current scene name in cena, then loads the "finalt" scene.
	/// </summary>
	IEnumerator Fase2() {
		print(Time.time);
		yield return new WaitForSeconds(1);

		Scene currentScene = SceneManager.GetActiveScene();
		cena = currentScene.name;
		SceneManager.LoadScene("finalt");
	}
	/// <summary>
	/// Same timing as Fase2, but loads the "louse" scene.
	/// </summary>
	IEnumerator Fim() {
		print(Time.time);
		yield return new WaitForSeconds(1);

		Scene currentScene = SceneManager.GetActiveScene();
		cena = currentScene.name;
		SceneManager.LoadScene("louse");
	}
	/// <summary>
	/// Needs scene objects named balegria, btristeza, braiva, bsurpresa, bdesgosto, bmedo and
	/// GameManager. GameObject.Find returns null for a missing name, and the GetComponent call
	/// after it then throws.
	/// </summary>
	void Start() {
		balegria = GameObject.Find("balegria").GetComponent<Image>();
		btristeza = GameObject.Find("btristeza").GetComponent<Image>();
		braiva = GameObject.Find("braiva").GetComponent<Image>();
		bsurpresa = GameObject.Find("bsurpresa").GetComponent<Image>();
		bdesgosto = GameObject.Find("bdesgosto").GetComponent<Image>();
		bmedo = GameObject.Find("bmedo").GetComponent<Image>();
		Scene currentScene = SceneManager.GetActiveScene();
		cena = currentScene.name;
		nome = GameObject.Find("GameManager").GetComponent<game>().nome;
		// Adds an AudioSource so the source property has one to return, and gives it the face-lost
		// sound without playing it on awake.
		gameObject.AddComponent<AudioSource>();
		source.clip = sound;
		source.playOnAwake = false;
		// A second AudioSource is kept directly in soundTarget, which playSound loads the hint
		// clip into.
		soundTarget = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// On Android the back button arrives as Escape, and holding it reloads the "inicio" scene.
	/// </summary>
	void Update() {
		if (Application.platform == RuntimePlatform.Android)
		{   
			if( Input.GetKey(KeyCode.Escape))
				SceneManager.LoadScene("inicio");
		}
	}
}
