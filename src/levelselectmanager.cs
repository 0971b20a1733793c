/*
 * Builds the level picker, one button per level for 72 levels, with unlocked and locked buttons
 * kept in separate lists. The saved "levelunlocked" value decides how many are playable. UnlockAll
 * swaps every locked button for a playable one after a successful purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class levelselectmanager : MonoBehaviour
{

	public GameObject paneltutorial;
	public GameObject unlockbutton;

	public GameObject scrollpanel;
	public GameObject scrollbutton;
	public GameObject scrollbuttonlock;

	/// <summary>
	/// Playable buttons built in Start; the locked ones are listed separately so UnlockAll can find
	/// and destroy them.
	/// </summary>
	List<GameObject> iconlist = new List<GameObject>();
	List<GameObject> iconlistlocked = new List<GameObject>();

	public AudioClip touchgeluid;
	public AudioClip gameovergeluid;
	public AudioClip succesgeluid;

	Vector3 startposcamera;
	int level=1;
	int levelunlocked=1;
	GameObject clone;

	// Use this for initialization
	void Start ()
	{
	

		// Defaults to 1, so on a first run only level 1 is playable. The value 9999 is what
		// UnlockAll stores.
		levelunlocked = PlayerPrefs.GetInt ("levelunlocked",1);

		if (levelunlocked==9999)
		{
			unlockbutton.SetActive(false);
		}

		startposcamera=Camera.main.transform.position;
		
		// With levelunlocked = 5, buttons 1–5 are playable and 6–72 are locked (67 buttons). At
		// 9999 all 72 are playable.
		for (int i=1; i<=72; i++)
		{
			
			GameObject object1;
	
			if (i<=levelunlocked)
			{
		
				object1 = Instantiate(scrollbutton) as GameObject;
				// The object name carries the level number, and scrollbutton parses it with
				// int.Parse when the button is clicked.
				object1.name=i.ToString();
				Text txt= object1.transform.FindChild("Text").GetComponent<Text>();
				txt.text=i.ToString();
				iconlist.Add (object1);
				
			}
			else
			{
				object1 = Instantiate(scrollbuttonlock) as GameObject;
				object1.name=i.ToString();
				iconlistlocked.Add (object1);
				
			}
			// Passing false keeps the prefab's local layout values under the panel instead of
			// keeping its world position.
			object1.transform.SetParent (scrollpanel.transform, false);
			
			
			
			
			
		}
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	public void PlayButton()
	{
		
		Application.LoadLevel("sportscene");
	}
	
	public void LevelSelectButton()
	{
		
		Application.LoadLevel("levelselectscene");
	}
	
	public void HomeButton()
	{
		
		Application.LoadLevel("menuscene");
	}
	public void UnlockAll()
	{
		string productIDA = "aaunlockall";
		
		IAP.purchaseNonconsumableProduct(productIDA, delegate(bool didSucceed, string error)
		                                 {
			if (didSucceed) {
				unlockbutton.SetActive(false);
				PlayerPrefs.SetInt("levelunlocked",9999);
				
				
				int items=iconlistlocked.Count;
				
				foreach(GameObject obj in iconlistlocked)
				{
					
					Destroy(obj );
					
				}
				// The bounds come from the playable count, so with 5 playable and 67 locked this
				// builds buttons 6 to 72, continuing the numbering after the last playable one.
				for (int i=iconlist.Count+1; i<=iconlist.Count+items; i++)
				{
					
					GameObject object1;
					
						object1 = Instantiate(scrollbutton) as GameObject;
						object1.name=i.ToString();
						Text txt= object1.transform.FindChild("Text").GetComponent<Text>();
						txt.text=i.ToString();
					
					object1.transform.SetParent (scrollpanel.transform, false);
					
					
					
					
					
				}
				
			}
		});
		
	}
	
		
	public void RateButton()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.galmeren.aaplanet");

	}
}
