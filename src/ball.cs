/*
 * Moves one ball: while orbit is set it circles the origin at level-dependent speeds, and
 * otherwise it waits in the queue until, once fired, it rises to y = -radius and joins the orbit.
 * Its first trigger contact reports a collision to the gamemanager on the main camera.
 */
using UnityEngine;

public class ball : MonoBehaviour {
	public bool orbit;
	public bool clockwise;
	public bool moverij;
	public bool botsing;
	public float speed;

	public float speed2;
	public float rotatietijd;
	public float omdraaitijd;
	public float afteltijd=999999;
	public int level;
	public float radius;
	public bool laatstebal;

	public Vector3 targetpos;

	bool movein;
	bool moveup;
	bool moveto;
	Vector3 rp=new Vector3(0,0,0);
	Vector3 rp2=new Vector3(0,0,1);
	Vector3 richting1;
	Vector3 richting2;

	void Start () {
		if (clockwise) {
			rp2=new Vector3(0,0,-1);
		} else {
			rp2=new Vector3(0,0,1);
		}
		richting1=rp2;
		richting2=rp2;
		richting2.z=-rp2.z;
	}
	
	void Update () {
		if (orbit) {
			
			// RotateAround also turns the object, so rotation is reset each frame and only the
			// position circles.
			transform.rotation=Quaternion.Euler (0,0,0);

			if (level<=17) {
				transform.RotateAround(rp,rp2,(speed*Time.smoothDeltaTime));

			} else {
				// This compares (Time.time % rotatietijd) * 2 to rotatietijd: with rotatietijd 4,
				// t = 11 gives 6 > 4 so speed applies, and t = 10 gives 4 so speed2 applies.
				if(Time.time%rotatietijd*2>rotatietijd){
					transform.RotateAround(rp,rp2,(speed*Time.smoothDeltaTime));


				}
				if (Time.time%rotatietijd*2<=rotatietijd) {
					transform.RotateAround(rp,rp2,(speed2*Time.smoothDeltaTime));
				
				}
			}
			
			if (level>=38) {
				if (Time.time%omdraaitijd*2<=omdraaitijd) {
					rp2=richting1;
					
				}
				if (Time.time%omdraaitijd*2>omdraaitijd) {
					rp2=richting2;
					
				}
			}
		}

		// The last ball to join without a collision completes the level.
		if (transform.position.y>=-radius&& !botsing &&!orbit) {
			orbit=true;
			if (laatstebal&&!botsing) {
				Camera.main.GetComponent<gamemanager>().LevelGehaald();
			}
		}
		if (transform.position.y>=targetpos.y&&moverij) {
			moverij=false;
		}




	}

	void OnTriggerEnter2D(Collider2D other) {
		if (!botsing) {
			botsing=true;
			Camera.main.GetComponent<gamemanager>().Botsing();
		}

	}

	public void MoveTo(Vector3 pos){
		targetpos=pos;
		moveto=true;
	}

	public void MoveIn(float r){
		targetpos=new Vector3(0,-r,0);
		movein=true;
		moveup=false;

	}

	public void MoveUp(){
		targetpos=transform.position;
		targetpos.y+=5;
		moveup=true;

	}
}
