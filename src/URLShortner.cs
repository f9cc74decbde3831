/*
 * Requests a short link for a URL from a URL-shortening web API and stores the result in ShortURL,
 * then calls OnComplete.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

public class URLShortner : MonoBehaviour {

	public string ShortURL;
	public System.Action OnComplete;

	private string LongURL = "https://twitter.com/hashtag/LunarEclipse?src=tren&data_id=tweet%3A648350393878118401";
	public string API_KEY = "YOUR_API_KEY";
	
	/// <summary>
	/// Returns this so the caller can attach OnComplete. The coroutine runs only up to its first
	/// yield during this call, so a callback set right after Shorten returns is still in place when
	/// the response arrives.
	/// </summary>
	public URLShortner Shorten(string url)
	{
		LongURL = url;
		StartCoroutine("MakeRequest");
		return this;
	}
	
	IEnumerator MakeRequest()
	{
		string url = "https://www.googleapis.com/urlshortener/v1/url?key=" + API_KEY;
		// The body is built by string concatenation, and ASCII encoding turns any non-ASCII
		// character into '?'.
		byte[] postData = Encoding.ASCII.GetBytes("{\"longUrl\": \"" + LongURL + "\"}");
         Dictionary<string, string> headers = new Dictionary<string, string>();
         headers.Add("Content-Type", "application/json");
		WWW www = new WWW(url,postData,headers);
		
		// Yielding the WWW suspends the coroutine until the request has finished.
		yield return (www);
		
		//do a json parse on the result and assign to var.
		ShortURL = JsonReader.Deserialize<Dictionary<string,string>>(www.text)["id"];
		
		if (OnComplete != null) OnComplete();
	}
}
