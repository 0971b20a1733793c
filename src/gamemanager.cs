/*
 * Runs a level: it reads the level's numbers from one of four tables, spawns a ring of orbiting
 * balls plus a vertical queue of balls to fire, and fires the front queued ball on each click.
 * Fired balls move into ballist1, so a collision reported through Botsing, by a ball or by the
 * countdown, destroys them along with the ring, while the last ball reaching the ring calls
 * LevelGehaald. Both end paths show a panel whose play button advances or repeats the level
 * through InitLevel. Progress, sound setting and ad choice persist in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class gamemanager : MonoBehaviour {
	public GameObject bal;
	public GameObject panel;
	public GameObject panelsucces;
	public GameObject paneltutorial;
	public GameObject levellabel;
	public GameObject balnrlabel;
	public GameObject afteltijdlabel;
	public GameObject scrollpanel;
	public GameObject scrollbutton;
	public GameObject removeadsbutton1; 
	public GameObject removeadsbutton2; 
	public GameObject nuke;
	public AudioClip touchgeluid;
	public AudioClip gameovergeluid;
	public AudioClip succesgeluid;
	public bool botsing;
	public Text afteltijdtext;

	/// <summary>
	/// Ring radius; queued balls sit below -radius and fired balls stop at y = -radius.
	/// </summary>
	float radius=20;
	float speed;
	float speed2;
	int nr1;
	int nr2;
	float rotatietijd;
	float omdraaitijd=9999;
	/// <summary>
	/// 9999 means no direction reversal or no countdown; Update skips the timer while afteltijd
	/// equals it.
	/// </summary>
	float afteltijd=9999;
	bool movebal;
	Vector3 startposcamera;

	List<GameObject> ballist1=new List<GameObject>();
	List<GameObject> ballist2=new List<GameObject>();
	/// <summary>
	/// Earliest Time.timeSinceLevelLoad at which another ad may show; raised each time the check
	/// passes.
	/// </summary>
	float maxtijd=30;

	int level=1;
	int levelunlocked=1;
	int geluidaanuit;
	bool removeads;
	bool levelgehaald;


	/// <summary>
	/// Levels 1-17, three values each: ring count nr1, queue count nr2 and speed. Level 4 reads
	/// indices 9, 10 and 11.
	/// </summary>
	float[] levels={
		0,4,64,			//1
		3,4,64,			//2
		5,5,64,			//3
		7,6,76,			//4
		8,7,64,			//5
		9,7,90,			//6

		9,9,76,			//7
		9,10,90,		//8
		8,11,102,		//9
		7,12,90,		//10
		7,13,90,		//11
		6,14,76,		//12
		6,12,128,		//13
		7,14,90,		//14
		8,14,76,		//15
		8,14,76,		//16
		10,13,76		//17
	};

	/// <summary>
	/// Levels 18-37, read five at a time from (level-18)*5: nr1, nr2, speed, speed2 and
	/// rotatietijd.
	/// </summary>
	float[] levels2={
		5,5,64,102,4,6,		//18
		9,64,102,3,6,10, 	//19
		64,102,2,6,12,		//20
		64,102,6,6,15,		//21
		128,64,5,1,25,		//22
		64,64,2,8,15,		//23
		64,16,3,8,15,		//24	
		32,102,3,8,18,		//25
		64,102,4,8,18,		//26
		32,102,4,5,20,		//27

		102,102,3,5,20,		//28
		64,102,3,5,21,		//29
		64,102,3,5,21,		//30
		32,102,4,6,19,		//31
		64,102,2,5,21,		//32
		64,128,3,5,21,		//33
		64,102,2,5,21,		//34
		32,102,3,6,20,		//35
		64,102,4,6,21,		//36
		64,102,3			//37

	};

	/// <summary>
	/// Levels 38-61, six per level from (level-38)*6, adding omdraaitijd for the direction
	/// reversal.
	/// </summary>
	float[] levels3={
		5,5,64,64,4,10,					//38
		5,8,102,32,4,10,				//39
		1,27,90,90,4,9999,				//40
		5,10,16,64,4,10,				//41
		7,10,16,64,4,11,				//42
		8,10,90,32,4,18,				//43
		9,10,90,32,4,24,				//44
		9,10,90,32,1,24,				//45
		12,5,64,128,5,24,				//46
		13,6,90,32,6,24,				//47

		5,22,90,90,4,9999,				//48
		6,20,102,102,4,9999,			//49
		10,15,90,32,1,24,				//50
		10,14,64,102,4,9999,			//51
		17,1,90,90,4,9999,			    //52
		17,2,90,90,4,9999,				//53
		17,3,90,90,4,9999,				//54
		17,2,64,90,1,9999,				//55
		1,28,76,76,4,9999,				//56
		10,14,90,90,4,9999,				//57

	 	10,14,102,102,4,9999,			//58
		11,14,102,102,4,9999,			//59
		2,20,102,102,4,9999,			//60
		0,32,32,32,4,9999				//61
	};
	
	
	/// <summary>
	/// Levels 62 and up, seven per level from (level-62)*7, adding afteltijd, the countdown in
	/// seconds.
	/// </summary>
	float[] levels4={ 
		0,30,32,32,4,9999,						//62
		25,10,14,64,64,4,9999,					//63
		13,10,13,90,90,4,9999,			  		//64
		12,5,21,90,64,3,9999,					//65
		15,12,6,90,128,4,9999,			    	//66
		12,8,18,64,102,4,9999,			    	//67
		15,12,5,64,102,3,9999,                  //68
		7,5,22,32,90,4,9999,					//69
		9999,5,20,102,102,5,9999,			  	//70
		15,15,8,64,102,1,9999,		    		//71
		12,5,5,64,102,0.5f,9999,			    //72
		9999,
		0,0,0,0,4,9999,9999						//73
	};

	/// <summary>
	/// Ads are cached only when the removeads key is absent; the saved level and sound setting (1 =
	/// on) default to 1.
	/// </summary>
	void Start () {
		if (PlayerPrefs.HasKey("removeads")) {
			removeads=true;

		} else {
			AdBuddizBinding.CacheAds ();
		}
		startposcamera=Camera.main.transform.position;
		level=PlayerPrefs.GetInt("level",1);
		levelunlocked=PlayerPrefs.GetInt("levelunlocked",1);
		geluidaanuit=PlayerPrefs.GetInt("geluidaanuit",1);
		InitLevel();
	}

	/// <summary>
	/// Resets the scene for the current level; called at start and from both replay paths, so it
	/// clears the previous balls before spawning new ones.
	/// </summary>
	public void InitLevel(){
		Text txt=paneltutorial.transform.FindChild("Text").GetComponent<Text>();
		// Level 1 shows the panel with its existing text; each later threshold introduces a new
		// mechanic tier.
		if (level==1) {
			paneltutorial.SetActive(true);
			paneltutorial.GetComponent<tutorialbordje>().Init(3);
		}
		if (level==2) {
			paneltutorial.SetActive(true);
			paneltutorial.GetComponent<tutorialbordje>().Init(3);
			txt.text="New! Avoid\ncollissions";
		}
		if (level==18) {
			paneltutorial.SetActive(true);
			paneltutorial.GetComponent<tutorialbordje>().Init(3);
			txt.text="New! Speed\ncan change";
		}
		if (level==38) {
			paneltutorial.SetActive(true);
			paneltutorial.GetComponent<tutorialbordje>().Init(3);
			txt.text="New! Direction\ncan change";
		}
		if (level==62) {
			paneltutorial.SetActive(true);
			paneltutorial.GetComponent<tutorialbordje>().Init(3);
			txt.text="New!\nDetonation\ntime!";
		}
		if (level==73) {
			paneltutorial.SetActive(true);
			paneltutorial.GetComponent<tutorialbordje>().Init(60);
			txt.text="New levels\ncoming soon!\nKeep updating";

		}




		// Clearing botsing re-enables clicks and the countdown after a collision.
		botsing=false;
		foreach (GameObject g in ballist1) {
			Destroy(g);
		}
		foreach (GameObject g in ballist2) {
			Destroy(g);
		}
		ballist1.Clear();
		ballist2.Clear();
		levellabel.GetComponent<Text>().text="Level: "+level.ToString();
		levelgehaald=false;
		Physics.gravity=new Vector3(0,0,0);
		// Only the table for the level's range is read, so fields that table lacks keep values
		// from an earlier level.
		if (level<=17) {
			nr1=(int)levels[(level-1)*3];
			nr2=(int)levels[(level-1)*3+1];
			speed=levels[(level-1)*3+2];
		}
		if (level>=18&&level<=37) {
			nr1=(int)levels2[(level-18)*5];
			nr2=(int)levels2[(level-18)*5+1];
			speed=levels2[(level-18)*5+2];
			speed2=levels2[(level-18)*5+3];
			rotatietijd=levels2[(level-18)*5+4];
		}
		if (level>=38&&level<=61) {
			nr1=(int)levels3[(level-38)*6];
			nr2=(int)levels3[(level-38)*6+1];
			speed=levels3[(level-38)*6+2];
			speed2=levels3[(level-38)*6+3];
			rotatietijd=levels3[(level-38)*6+4];
			omdraaitijd=levels3[(level-38)*6+5];
		}
		if (level>=62&&level<=80) {
			nr1=(int)levels4[(level-62)*7];
			nr2=(int)levels4[(level-62)*7+1];
			speed=levels4[(level-62)*7+2];
			speed2=levels4[(level-62)*7+3];
			rotatietijd=levels4[(level-62)*7+4];
			omdraaitijd=levels4[(level-62)*7+5];
			afteltijd=levels4[(level-62)*7+6];
		}

		balnrlabel.GetComponent<Text>().text=nr2.ToString();
		GameObject clone;
		Vector3 pos=new Vector3(0,0,0);
		for (int i = 0; i < nr1; i++)
		{
			// Spaces nr1 balls evenly, starting at the top because sine gives x and cosine y: nr1
			// = 4 places them at (0,20), (20,0), (0,-20), (-20,0).
			float percent = (i * 1f) / nr1;
			float radians = percent * Mathf.PI*2;
			float vertexX = Mathf.Sin(radians) * radius;
			float vertexY = Mathf.Cos(radians) * radius;
			
			pos=new Vector3(vertexX,vertexY,0);

			clone = Instantiate(bal, pos, Quaternion.identity) as GameObject;
			clone.GetComponent<ball>().orbit=true;
			clone.GetComponent<ball>().speed=speed;
			clone.GetComponent<ball>().speed2=speed2;
			clone.GetComponent<ball>().rotatietijd=rotatietijd;
			clone.GetComponent<ball>().omdraaitijd=omdraaitijd;
			clone.GetComponent<ball>().level=level;
			// Odd levels set clockwise false and even levels true, so direction alternates between
			// levels.
			if (level%2==1) {
				clone.GetComponent<ball>().clockwise=false;
			} else {
				clone.GetComponent<ball>().clockwise=true;
			}
			ballist1.Add(clone);
		}
		for (int i = 0; i < nr2; i++){
			// The queue runs straight down from 8 below the ring, 5 apart: y = -28, -33, -38 with
			// radius 20. These balls have orbit false and wait until fired.
			pos=new Vector3(0,-radius-8-i*5,0);
			
			clone = Instantiate(bal, pos, Quaternion.identity) as GameObject;
			clone.GetComponent<ball>().speed=speed;
			clone.GetComponent<ball>().speed2=speed2;
			clone.GetComponent<ball>().rotatietijd=rotatietijd;
			clone.GetComponent<ball>().omdraaitijd=omdraaitijd;
			clone.GetComponent<ball>().radius=radius;
			clone.GetComponent<ball>().level=level;
			if (level%2==1) {
				clone.GetComponent<ball>().clockwise=false;
			} else {
				clone.GetComponent<ball>().clockwise=true;
			}
			ballist2.Add(clone);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// A click fires the front queued ball unless the queue is empty or a collision has
		// happened.
		if (Input.GetMouseButtonDown (0)&&ballist2.Count>0&&!botsing) {
			if (paneltutorial.active) {
				paneltutorial.SetActive(false);
			}
			if (geluidaanuit==1) {
				GetComponent<AudioSource>().PlayOneShot(touchgeluid);

			}
			GameObject b=ballist2[0];
			// The ball tweens up to the ring bottom, where ball.Update switches it to orbiting.
			iTween.MoveTo(b,iTween.Hash("y",-radius,"time",0.12f,"easetype",iTween.EaseType.linear));
			ballist2.RemoveAt(0);
			// Moving it to ballist1 means a later Botsing destroys it along with the ring.
			ballist1.Add(b);
			balnrlabel.GetComponent<Text>().text=ballist2.Count.ToString();
			if (ballist2.Count==0) {
				// Only the last fired ball carries laatstebal, so its arrival completes the level.
				b.GetComponent<ball>().laatstebal=true;
			}
			int t=0;
			// Each remaining ball shifts up one 5-unit slot to refill the front position.
			foreach(GameObject g in ballist2){
				g.GetComponent<ball>().moverij=true;
				g.GetComponent<ball>().targetpos=new Vector3(0,-radius-10-t*5,0);
				iTween.MoveTo(g,iTween.Hash("y",-radius-8-t*5,"time",0.12f,"easetype",iTween.EaseType.linear));
				t++;
			}
		}
		// The countdown runs only on levels 62 and up, until the level ends or a collision occurs;
		// the rounded value hits 0 when about half a second remains, which counts as a collision.
		if (level>=62&&!botsing&&!levelgehaald&&afteltijd!=9999){
			afteltijd-=Time.deltaTime;
			int i=(int)Mathf.Round(afteltijd);
			afteltijdtext.text=i.ToString();
			if (i<=0) {
				Debug.Log(123);
				Botsing();
			}
		}


	
	
	}

	public void PlayButton(){
				
		iTween.MoveTo(Camera.main.gameObject,startposcamera,2);
		panel.SetActive(false);
		panelsucces.SetActive(false);
		
		// A completed level advances and is saved; after a collision the same level restarts.
		if (levelgehaald) {
			level+=1;
			PlayerPrefs.SetInt("level",level);
			if (level>levelunlocked) {
				PlayerPrefs.SetInt("levelunlocked",level);
			}
		}
		InitLevel();
		
		
	}

	public void SkipLevel(){
		var productId = "aaskiplevel" ;
		// On a successful purchase the callback advances one level whether or not it was
		// completed; a failed purchase only logs.
		IAP.purchaseConsumableProduct( productId, ( didSucceed, error ) => {
		    Debug.Log( "purchasing product " + productId + " result: " + didSucceed );
			if ( didSucceed ) {
				iTween.MoveTo(Camera.main.gameObject,startposcamera,2);
				panel.SetActive(false);
				panelsucces.SetActive(false);
				

					level+=1;
					PlayerPrefs.SetInt("level",level);
					if (level>levelunlocked) {
						PlayerPrefs.SetInt("levelunlocked",level);
					}
		
				InitLevel();
				
			} else {
				Debug.Log( "purchase error: " + error );
			}
		});
	}
	

	public void Botsing(){
		// The botsing flag makes this run once per attempt, though several balls or the timer may
		// call it.
		if (!botsing) {
			Debug.Log(ballist1.Count);
			// Destroys the ring and all fired balls; queued balls stay until the next InitLevel.
			foreach (GameObject g in ballist1) {

				g.GetComponent<ball>().orbit=false;
				g.GetComponent<ball>().botsing=true;
					
				Destroy(g);
			}
			nuke.SetActive(true);
			nuke.GetComponent<HTExplosion>().end=false;
			nuke.GetComponent<HTExplosion>().Init();
			iTween.MoveTo(Camera.main.gameObject,new Vector3(0,20,-10),2);
			if (geluidaanuit==1) {
				GetComponent<AudioSource>().PlayOneShot(gameovergeluid,0.2f);
				
			}
			botsing=true;
			// The retry panel appears after a one-second delay so the explosion plays first.
			StartCoroutine(Wacht(1f));
		}
	}

	/// <summary>
	/// Called by the last ball on reaching the ring; plays the success sound, moves the camera down
	/// and shows the success panel.
	/// </summary>
	public void LevelGehaald(){
		if (geluidaanuit==1) {
			GetComponent<AudioSource>().PlayOneShot(succesgeluid);
			
		}
		iTween.MoveTo(Camera.main.gameObject,new Vector3(0,-60,-10),2);
		levelgehaald=true;
		panelsucces.SetActive(true);
		if (removeads) {
			removeadsbutton1.SetActive(false);

		}
		// Ads are throttled: the first needs 30 s since the scene loaded, and after one at 45 s
		// the next waits until 135 s.
		if (Time.timeSinceLevelLoad>maxtijd){
			maxtijd=Time.timeSinceLevelLoad+90;
			if (!removeads) {
				AdBuddizBinding.ShowAd ();
			}
		}
	}

	/// <summary>
	/// After s seconds shows the game-over panel; ad spacing on this path is 15 s.
	/// </summary>
	IEnumerator Wacht(float s){
				yield return new WaitForSeconds(s);
		panel.SetActive(true);
		if (removeads) {
			removeadsbutton2.SetActive(false);
			
		}
		if (Time.timeSinceLevelLoad>maxtijd){
			if (!removeads) {
				AdBuddizBinding.ShowAd ();
			}
			maxtijd=Time.timeSinceLevelLoad+15;
		}
	}




	public void HomeButton(){
		Application.LoadLevel("menuscene");
	}

	public void RateButton()
	
	{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.galmeren.aaplanet");
	}

	/// <summary>
	/// A successful purchase stores the removeads key, which Start checks on the next launch; in
	/// this session removeads hides the buttons the next time a panel opens.
	/// </summary>
	public void RemoveAdsButton(){
				Debug.Log ("klm ");
				string productId = "removeads" ;
				IAP.purchaseNonconsumableProduct( productId, ( didSucceed, error ) => {
						if ( didSucceed ) {
								removeads = true;
								PlayerPrefs.SetInt ("removeads", 1);
						}
				});
		}

}
