using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fetches one total from the server on start and shows the response body as-is; on any request
/// error it shows the offline label and leaves totalf unchanged.
/// </summary>
public class status : MonoBehaviour
{
	
	public Text totalf;
	public Text frasef;
	
    void Start()
    {
		
        StartCoroutine (GetScores());
    }
	
	IEnumerator GetScores()
    {
        //this is the url that will return a string that can be get by unity.
        WWW hs_get = new WWW ("https://emotions.example/web/dash/controller/unity.php");
 
        //wait until the get recieves a return from the url
        yield return hs_get;
 
        //check for errors
        if (hs_get.error != null) 
		{
            print ("There was an error getting the high score: " + hs_get.error);
			frasef.text="VOCê ESTá OFFLINE: ";
		}
        else 
		{
            frasef.text="TOTAL DE EXPRESSõES: ";
			totalf.text=hs_get.text;
            print (hs_get.text);
        }
		
		
    }
	
    // Update is called once per frame
    void Update()
    {
    }
}
