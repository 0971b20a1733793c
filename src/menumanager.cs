/*
 * Runs the main menu. Start initialises the purchase and ad libraries, shows the saved sound state
 * and then calls InitLevel to place a ring of orbiting balls. Button handlers load scenes, toggle
 * sound, open store pages or buy ad removal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class menumanager : MonoBehaviour
{
	public GameObject bal;
	public GameObject removeadsButton;

	public GameObject paneltutorial;
	public GameObject geluidaanimage;
	public GameObject geluiduitimage;

	public AudioClip touchgeluid;
	public AudioClip gameovergeluid;
	public AudioClip succesgeluid;

	/// <summary>
	/// Sound flag kept in PlayerPrefs: 1 means on, 0 means off.
	/// </summary>
	int geluidaanuit;
	float radius = 20f;
	float speed;
	float speed2;
	int nr1;
	int nr2;
	bool movebal;
	Vector3 startposcamera;

	bool levelgehaald;
	GameObject clone;
	List<GameObject> ballist1 = new List<GameObject>();
	List<GameObject> ballist2 = new List<GameObject>();
	int level=1;
	/// <summary>
	/// Read by InitLevel: entry 0 is the ball count, entry 1 goes to nr2 and entry 2 is the orbit
	/// speed.
	/// </summary>
	float[] levels= new float[] 
							{6f,
							4f,
							64f
	};



	// Use this for initialization
	void Start ()
	{
	
		
		string publicKeyBase64 = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		IAP.init( publicKeyBase64 );
		
		string[] productIDs = new string[] { "aaskiplevel", "aaunlockall","removeads", "test3" };
		string[] productIDs1 = new string[] {  };
		// The four IDs go in the second list and the first list is empty. The result callback does
		// nothing.
		IAP.requestProductData( productIDs1, productIDs, productList =>
		                       {
			
			
		} );
		
		AdBuddizBinding.SetAndroidPublisherKey ("YOUR_ADBUDDIZ_PUBLISHER_KEY");

		geluidaanuit = PlayerPrefs.GetInt ("geluidaanuit", 1);
		
		if (geluidaanuit == 1) {
			geluidaanimage.SetActive (true);
			geluiduitimage.SetActive (false);
			
		}
	
		// Any stored value other than 0 or 1 leaves both images as they were.
		if (geluidaanuit == 0) {
			geluidaanimage.SetActive (false);
			geluiduitimage.SetActive (true);
			
		}
		startposcamera=Camera.main.transform.position;
	
		
		InitLevel ();
		
		
		
		
	}
	
	public void InitLevel()
	{
		

		
		Text txt= paneltutorial.transform.FindChild("Text").GetComponent<Text>();
		
		// This branch runs only when level is -2, and the panel hides itself after 3 seconds.
		if (level==-2) 
		{
			paneltutorial.SetActive(true);
			paneltutorial.GetComponent<tutorialbordje>().Init (3);
			txt.text="New! Avoid\ncollissions";
			
		}
		
		
		
			// Destroys the balls from a previous call and clears both lists, so InitLevel can be
			// called again without duplicating the ring.
			foreach (GameObject obj in ballist1)
			{
				
				Destroy (obj);
				
			}
			
			
			
		

			
		foreach (GameObject obj in ballist2)
		{
			
			Destroy (obj);
			
		}
		ballist1.Clear();

		ballist2.Clear();
		
			
			
			
		
		
		
		
		///snelheid
		Physics.gravity = new Vector3(0, 0, 0);
		nr1=(int)levels[0];
		nr2=(int)levels[1];
		speed=levels[2];
		
		
		
		/////////////juiste cirkel straal en breedte
		
		Vector3 pos=new Vector3(0,0,0);
		
		
		
		// Spreads nr1 balls evenly on a circle. With amount 6, ball i = 1 gets percent 1/6 and
		// angle π/3, giving x ≈ 10.39 and y = 6. Ball 0 sits at (0, 12).
		radius=12f;
		float amount=nr1;

		for (int i = 0; i < amount; i++)
		{
			float percent = 1f * i / amount;
			float angle = percent * Mathf.PI * 2;
			float x = Mathf.Sin(angle) * radius;
			float y = Mathf.Cos(angle) * radius;
			
			
			
			
			pos = new Vector3(x,y,0);
			clone = Instantiate (bal, pos,Quaternion.identity) as GameObject;
			clone.GetComponent<ball>().orbit=true;
			clone.GetComponent<ball>().speed=speed;
			clone.GetComponent<ball>().speed2=speed2;
			clone.GetComponent<ball>().level=level;
			
			
			
			// Even levels orbit counter-clockwise and odd levels clockwise, so the starting level
			// 1 gives clockwise.
			if (level%2==0)
			{
				
				
				
				clone.GetComponent<ball>().clockwise=false;
				
				
				
			}
			else
			{
				clone.GetComponent<ball>().clockwise=true;
				
			}			
			
			ballist1.Add (clone);
			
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
	
	
	public void GeluidButton()
	{
		
		geluidaanuit = PlayerPrefs.GetInt ("geluidaanuit", 1);
		
		// Both checks test the value read above, not the one just saved, so each click flips the
		// setting exactly once.
		if (geluidaanuit == 1) {
			Debug.Log (geluidaanuit);
			geluidaanimage.SetActive (false);
			geluiduitimage.SetActive (true);
			
			
			PlayerPrefs.SetInt ("geluidaanuit", 0);
			
		}
		
		
		
		if (geluidaanuit == 0) {
			geluidaanimage.SetActive (true);
			geluiduitimage.SetActive (false);
			
			PlayerPrefs.SetInt ("geluidaanuit", 1);
			
		}
		
	}
	
	
	IEnumerator Wacht(float tijd)
	{
		
		yield return new WaitForSeconds(tijd);
		
		// Moves the camera to (0, -60, -10) over 2 seconds, but only after the given delay.
		iTween.MoveTo(Camera.main.gameObject, new Vector3 (0,-60,-10), 2f);
		
		
		
	}
	
	public void MoreGamesButton()
	{
		
		Application.OpenURL("http://play.google.com/store/search?q=pub:Galmeren");
	}
	
	
	
	public void RateButton()
	{
		

		Application.OpenURL("https://play.google.com/store/apps/details?id=com.galmeren.aaplanet");
	}
	
	public void RemoveAdsButton()
	{
		Debug.Log("klm ");
		
		string productIDA = "removeads";
		// The overwrite means the purchase request uses "test3" rather than "removeads".
		productIDA="test3";
		
		IAP.purchaseNonconsumableProduct(productIDA, delegate(bool didSucceed, string error)
		                                 {
			if (didSucceed) {
				removeadsButton.SetActive(false);
				// Stores the flag as 1 once the purchase succeeds.
				PlayerPrefs.SetInt("removeads",1);
				
			}
		});
		
	}
	
	
	
}
