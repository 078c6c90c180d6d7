/*
 * On Start, downloads a JSON book list and logs each book's title, image, description and author
 * names, or logs the download error instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class LoadJSON : MonoBehaviour
{
	// Use this for initialization
	IEnumerator Start ()
	{
		string url = "http://www.books-sample.example/upload/books.json";           
		WWW www = new WWW(url);       
		yield return www;              
		if(www.error == null)
		{
			Debug.Log("Loaded following JSON string" + www.text);           
			ProcessBooks(www.text);               
		}
		else
		{
			Debug.Log("ERROR: "+ www.error);        
		}
	}

	private void ProcessBooks(string jsonString)
	{     
		// Expects a top-level "book" array whose entries each hold an "authors" object containing
		// an "author" array of objects with "name".
		JsonData books = JsonMapper.ToObject(jsonString);  
		for(int i = 0; i < books["book"].Count;i++)        
		{
			Debug.Log(books["book"][i]["title"].ToString());
			Debug.Log(books["book"][i]["image"].ToString());
			Debug.Log(books["book"][i]["description"].ToString());
			
			for(int j = 0; j < books["book"][i]["authors"]["author"].Count;j++)
			{
				Debug.Log(books["book"][i]["authors"]["author"][j]["name"].ToString());
			}
		}
	}
}
