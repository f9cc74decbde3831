using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;
using System.Text;
using Unity.IO.Compression;
using Unity.IO;
using UnityEngine.Analytics;

/// <summary>
/// Packs the current map into a link to share, and unpacks incoming links into the map to play.
/// </summary>
public class ShareScoreController : MonoBehaviour
{
	//string holders
	public string IntentData;//the decoded and gzipped json
	public string RawData;//the encoded and gzipped json

	//test ui elements
	public RawImage rawImage;
	public Text output;
	
	//sharing string holders
	private string path;
	private string shareMessage;

	public static bool HasIntent = false;

	//this loads the incoming json from the web, so we can play the map that's being shared
	public void IncomingLinkIOS(string link)
	{
		Analytics.CustomEvent("IncomingIOS", null);
		Debug.Log("INCOMING!!!"+link);
		HasIntent = true;
		// Only the part after the first '?' is read; a link with no '?' throws.
		RawData = link.Split('?')[1];
		IntentData = Decode(RawData);//decode from base64, check for testing only
		Singleton<GameManager>.Instance.MapDataString = IntentData;
		// The level id is the MD5 of the map text, so equal maps shared twice get the same id.
		Singleton<GameManager>.Instance.levelId = Utils.CalculateMD5Hash(IntentData);
		Debug.Log("Data:"+IntentData);

		Singleton<SceneTransitionManager>.Instance.LoadScene(3, false);
	}

	public void IncomingLinkAndroid(string link)
	{
		Analytics.CustomEvent("IncomingAndroid", null);
		Debug.Log("INCOMING!!!"+link);
		// Android links can come in during play, so pause and editor mode are cleared before the
		// load.
		if(Singleton<GameManager>.Instance.isPaused)
		{
			Singleton<GameManager>.Instance.Unpause();
		}
		Singleton<GameManager>.Instance.inEditorMode = false;

		HasIntent = true; 
		RawData = link.Split('?')[1];
		IntentData = Decode(RawData);//decode from base64, check for testing only
		Singleton<GameManager>.Instance.MapDataString = IntentData;
		Singleton<GameManager>.Instance.levelId = Utils.CalculateMD5Hash(IntentData);
		Debug.Log("Data:"+IntentData);
		// Scene 3 is opened with the shared map already placed in MapDataString.
		Singleton<SceneTransitionManager>.Instance.LoadScene(3, false);
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Space))
		{
			RawData = "?7L0HYBxJliUmL23Ke39K9UrX4HShCIBgEyTYkEAQ7MGIzeaS7B1pRyMpqyqBymVWZV1mFkDM7Z28995777333nvvvfe6O51OJ/ff/z9cZmQBbPbOStrJniGAqsgfP358Hz8idka7o92f2ZV/74923H8/zn/u2z8f0r+f2r/w3YH96x79+3C0e+C9ujvac5Ae0J8OEr50kHb36c8HwZcO8C4wezh66JCwULntHn1t/vqU/vL63Av+RNN7wV8+PnsjO3T+y2EHoAeu//sExPW4+yn9eQ/f0ggPRvv8tU+je8HA7nkDw18P7V9Eg30P7n36yyEL0jlkqc99wlb6pK/kXY+cmDPXDzXa9zq6PwJ9/b98Et33e/10BDS4G4Lw43v6p2vrk+x+MOz7HgIPRiChJeAupt61xbceeYlvLMHMnz6CD3xCgGvu+1PzIEDigU8FYBTw44EPCd96FMSMu3njPx0oj5ry6kMfEo3Uowv/GQB+6APGuw7wLhjCF6L/JwAA//8=";

			IncomingLinkAndroid(RawData);
		}
		if (Input.GetKeyUp(KeyCode.W))
		{
			Singleton<DeathManager>.Instance.Win(this.transform);
		}
	}

	void Start () {
	}

	//create the image to send
	public void InitShare()
	{
		Analytics.CustomEvent("Share", null);
		// The shared flag is set before serialising so it goes into the string sent out.
		Singleton<MapEditorManager>.Instance.MapSerialise.SetMapShared(1);//set the shared flag to 1 so when loaded - it'll load in a restricted mode.
		Singleton<MapEditorManager>.Instance.MapSerialise.Serialise (false);
		string data = Singleton<GameManager>.Instance.MapDataString;

		ShareWith(data);
	}

	public void ShareWith(string mapData)
	{
		//output a bullshit image file
		// The file is 1048576 bytes (1 MB) of zeros written to persistent storage.
		byte[] fileDataBS = new byte[1048576];//create 1mb of shit
		path = Application.persistentDataPath + "/MyImage3.png";//create a shit png in the persistent storage
		FileStream myFile = File.Open(path, FileMode.Create, FileAccess.ReadWrite);//meat
		BinaryWriter bwl = new BinaryWriter(myFile);
		bwl.Write(fileDataBS);//write the grain, to the flour
		myFile.Close();//bake it!
		
		shareMessage = "Check Out my Deadly Maze in Blink Escape: ";
		string longURL = "http://levels.game.example/?";
		longURL += Base64Encode(mapData);
		Debug.Log(longURL);
		
		// Share runs only once the short link comes back, 0.1s after it arrives.
		GetComponent<URLShortner>().Shorten(longURL).OnComplete = URLShortnerOnComplete;
	}

	void URLShortnerOnComplete()
	{
		shareMessage = "Check Out my Deadly Maze in Blink: ";
		shareMessage += GetComponent<URLShortner>().ShortURL;
		Debug.Log(shareMessage);

		Invoke ("Share",0.1f);
	}

	/// <summary>
	/// Reverses Base64Encode: Base64 to raw deflate bytes, then to UTF8 text.
	/// </summary>
	public static string Decode(string input)
	{
		//now turn our base64 into a gzip file in memory
		byte[] gzipFile = Convert.FromBase64String(input);//convert from base64 to gzip
		MemoryStream memoryStream = new MemoryStream(gzipFile);
		DeflateStream d = new DeflateStream(memoryStream, CompressionMode.Decompress);
		
		//use a 4KB buffer
		byte[] buffer = new byte[4096];//create a buffer to decompress gzip into
		// Reads 4096 bytes at a time until the stream ends, so longer maps come back whole.
		MemoryStream decompressed = new MemoryStream();
		int bytes;
		while((bytes = d.Read(buffer, 0, buffer.Length)) > 0)
			decompressed.Write(buffer, 0, bytes);
		return Encoding.UTF8.GetString(decompressed.ToArray());
	}

	public static string Base64Encode (string plainText) 
	{
		byte[] jsonFile = Encoding.UTF8.GetBytes(plainText);//fill the jsonfile with the json
		MemoryStream memoryStream = new MemoryStream();
		
		// leaveOpen is true so closing the deflater flushes its final block while memoryStream
		// stays readable.
		DeflateStream d = new DeflateStream(memoryStream, CompressionMode.Compress, true);
		d.Write(jsonFile,0,jsonFile.Length);
		d.Close();
		memoryStream.Position = 0;
		return Convert.ToBase64String(memoryStream.ToArray());
		
	}

	void Share()
	{
		FileStream myFile = File.Open(path, FileMode.Open, FileAccess.ReadWrite);//open and close it
		Debug.Log("file size"+myFile.Length);
		myFile.Close();//open and close it
		
		Debug.Log("Image at "+path);
		// path now holds a content URI, so the next share rebuilds it from persistentDataPath
		// again.
		path = "content://com.pelvemex.rtg.fileprovider/myimages/MyImage3.png";
		
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");//our intent
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Blink Game");
		// The intent is plain text: only the message and short link are sent.
		intentObject.Call<AndroidJavaObject>("setType","text/plain");
		  
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}
}
