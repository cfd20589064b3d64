using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class stats2 : MonoBehaviour {

	public Text totalf;

	/// <summary>
	/// Shows a waiting message, then fetches the summary. On a request error it shows the offline
	/// message; otherwise it shows the server's text unchanged.
	/// </summary>
	IEnumerator GetScores()
	{
		totalf.text = "\n\n\nAguarde, estou fazendo as contas ............................";
		//Access the php needed for grabbing the highscore
		WWW hs_get = new WWW("https://emotions.example/web/dash/controller/unity2.php");

		yield return hs_get;

		if (hs_get.error != null)
		{
			print("There was an error getting the high score: " + hs_get.error);
			totalf.text = "VOCê ESTá OFFLINE: ";
		}
		else
		{

			//Take the raw text that the php processed and set it as the variable
			//that the high score is being displayed in.
			totalf.text = hs_get.text;

			string first = hs_get.text;
			string[] splitString = first.Split(new string[] { "\n" }, StringSplitOptions.None);

		}
	}
	// Use this for initialization
	void Start () {

		StartCoroutine(GetScores());
		
	}

	// Update is called once per frame
	void Update () {
	}
}
