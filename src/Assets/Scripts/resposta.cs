/*
 * Records a clicked answer. It sends the clicked object's name and the player name to BASE_URL2,
 * then returns to the "inicio" scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class resposta : MonoBehaviour
{
	
	
	private string Erro, Paciente, cena, nome;
	
	
	private Button button { get { return GetComponent<Button>(); } }

	
	[SerializeField]
	private string BASE_URL2 = "https://emotions.example/api/face_adivinha.php";
	
	IEnumerator Post2(string Erro, string Paciente)
	{
		WWWForm form = new WWWForm();

		form.AddField("resposta", Erro);
		form.AddField("paciente", Paciente);

		byte[] rawData = form.data;
		WWW www = new WWW(BASE_URL2, rawData);
		yield return www;
	}
	
	private void Start()
	{
		nome = GameObject.Find("GameManager").GetComponent<game>().nome;
	// Runs Resposta on every click. nome is read on the line above, before any click can occur.
	button.onClick.AddListener(() =>
	{
     Resposta();
	});

	}

	
	private void Resposta()
	{
		// The answer is the name of the GameObject the EventSystem currently has selected,
		// normally the button just clicked.
		var answer = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
			Erro = answer;
		Paciente = nome;

		StartCoroutine(Post2(Erro, Paciente));
		
		

	    	// The scene load is requested right after the upload coroutine starts, without waiting
	    	// for it to finish.
	    	SceneManager.LoadScene("inicio");
		

	}

	private void Update()
	{
		

	}
}
