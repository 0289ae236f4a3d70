/*
 * Runs the player car. Update reads touch buttons and keyboard or tilt steering, and steps speed
 * through a gearbox driven by engine pitch. It also animates the chassis, wheels and skid marks.
 * FixedUpdate turns speed and direction into rigidbody velocity and, once OnCollisionEnter sets
 * crashed, shows the score screen.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class CarController : MonoBehaviour {

public Transform target;

public float csuszas = 0.2f;
public float kanyarodas = 20;
public int gear = 2;
public float accelerationRate = 10;
private float privateAcceleration = 10;
public float maxspeed = 1.2f;
public float direction;
public float speed;
public GameObject chasis;
public float changePitch = 1.1f;

public bool crashed;
public GameObject accidentObject;
public GameObject loading;

public UILabel speedCounter;
public UILabel ptsCounter;
public GameObject crashedSprite;
public UILabel newscore;
public UILabel highscore;

private float handinput;

private bool brake;


public AudioSource aSource;

private AnimationState keepleft;
private AnimationState keepright;

public float xSpring = 20.0f;
public float ySpring = 5.0f;
public float zSpring = 3.0f;
private float xAngle = 0.0f;
private float yAngle = 0.0f;
private float zAngle = 0.0f;
private float accelAngle = 0.0f;
/// <summary>
/// Target pitch offset for the chassis; shifts and braking raise it, and SetAccelAnimBack returns
/// it to -1.
/// </summary>
private float accelSpring = -1.0f;

public Camera nguiCam;

public GameObject crashedObj;
public GameObject ELSOJOBB;
public GameObject ELSOBAL;
public GameObject HATSOJOBB;
public GameObject HATSOBAL;
public GameObject sprite1;
public GameObject sprite2;
public GameObject ELSOJOBB_turn;
public GameObject ELSOBAL_turn;

public GameObject SkidmarkLeft;
public GameObject SkidmarkRight;
public Animator anim;
private Vector3 velocity = Vector3.zero;
public RaycastHit hit;


public float points;


public void Start () {
	// Layer collision settings are global, so a new run turns collisions between layers 8 and 9
	// back on after a crash turned them off.
	Physics.IgnoreLayerCollision(8, 9, false);
	privateAcceleration = accelerationRate;
}

public void Update () {
speedCounter.text = Mathf.RoundToInt(speed) + " km/h";
ptsCounter.text = Mathf.RoundToInt(points) + " pts";

// Score grows each frame by speed/40 until a crash; at speed 120 that is 3 points per frame.
if (crashed == false)
points += 1.0f * (speed / 40);


  Ray interactionRay = default(Ray);
  foreach (Touch touch in Input.touches)
    interactionRay = nguiCam.ScreenPointToRay (touch.position);
  
    // brake drops back to false only when the ray hits nothing; hitting another button leaves it
    // unchanged.
    if ( Physics.Raycast( interactionRay, out hit ) )
{

if(hit.collider.gameObject.name == "brake")
brake = true;

if(hit.collider.gameObject.name == "restart"){
Physics.IgnoreLayerCollision(8, 9, false);
loading.SetActive(true);
Application.LoadLevel(1);}

if(hit.collider.gameObject.name == "quit"){
loading.SetActive(true);
Application.LoadLevel("menu");}



}
else
brake = false;





// Keys ease handinput 5% of the way toward -1 or 1 each frame; releasing both snaps it to 0, since
// a lerp with t of 1 returns the target.
if(Input.GetKey("a"))
handinput = Mathf.Lerp(handinput, -1.0f, 0.05f);
else if(Input.GetKey("d"))
handinput = Mathf.Lerp(handinput, 1.0f, 0.05f);
else 
handinput = Mathf.Lerp(handinput, 0.0f, 1);



speed = Mathf.Clamp(speed, 20, maxspeed);

// Acceleration shrinks as speed and gear rise: at speed 100, gear 2 gives accelerationRate and
// gear 5 half of it.
if(gear == 2)
privateAcceleration = accelerationRate / (speed / 100);
if(gear == 3)
privateAcceleration = accelerationRate / (speed / 80);
if(gear == 4)
privateAcceleration = accelerationRate / (speed / 60);
if(gear == 5)
privateAcceleration = accelerationRate / (speed / 50);


// Upshift once pitch passes changePitch while not braking; each shift lowers the threshold by
// 0.08, sets pitch 0.08 below it and briefly tilts the chassis.
if(aSource.pitch > changePitch && gear < 5 && brake == false){
gear+=1;
accelSpring = 3;
StartCoroutine(SetAccelAnimBack());
changePitch -= 0.08f;
aSource.pitch = changePitch-0.08f;
}

if(aSource.pitch < changePitch && gear > 2 && brake == true)
{
chasis.renderer.material.SetColor("_IllColor2", Color.red);
gear-=1;
accelSpring = 3;
StartCoroutine(SetAccelAnimBack());
changePitch += 0.08f;
aSource.pitch = changePitch+0.08f;
}



// Hard braking above 80 turns acceleration into five times its negative, e.g. 10 becomes -50 per
// second.
if(brake == true && speed > 80){
accelSpring = 5;
StartCoroutine(SetAccelAnimBack());
if(speed > 70)
{
SkidmarkLeft.SetActive(true);
SkidmarkRight.SetActive(true);
}

privateAcceleration = -privateAcceleration * 5.0f;
}

speed += privateAcceleration * Time.deltaTime;

// DRIFT VIZSGALAT
if((direction > 0.18f || direction < -0.18f) && speed > 90)
SkidmarkLeft.SetActive(true);
else if(brake == false)
SkidmarkLeft.SetActive(false);

if((direction > 0.18f || direction < -0.18f) && speed > 90)
SkidmarkRight.SetActive(true);
else if(brake == false)
SkidmarkRight.SetActive(false);



direction = Input.acceleration.x + handinput;
direction = Mathf.Clamp(direction, -0.2f, 0.2f);

anim.SetLayerWeight(1, Mathf.Abs(direction * 1.5f ));
anim.SetFloat("direction", direction);

accelAngle = Mathf.Lerp(accelAngle, accelSpring, Time.deltaTime * 2);
xAngle = Mathf.Lerp(xAngle, direction * xSpring, Time.deltaTime * 10);
yAngle = Mathf.Lerp(yAngle, direction * ySpring, Time.deltaTime * 10);
zAngle = Mathf.Lerp(zAngle, direction * zSpring * 5, Time.deltaTime * 10);
chasis.transform.localEulerAngles = new Vector3(Mathf.Abs(yAngle)+accelAngle, 0, xAngle);
target.transform.eulerAngles = new Vector3(0, zAngle, 0);

ELSOJOBB.transform.Rotate(Vector3.right * speed * 40.0f);
HATSOJOBB.transform.Rotate(Vector3.right * speed * 40.0f);
ELSOBAL.transform.Rotate(Vector3.right * speed * 40.0f);
HATSOBAL.transform.Rotate(Vector3.right * speed * 40.0f);
ELSOJOBB_turn.transform.rotation = Quaternion.Euler(0, direction*25*3, 0);
ELSOBAL_turn.transform.rotation = Quaternion.Euler(0, direction*25*3, 0);


if(speed < maxspeed && speed > 20)
aSource.pitch = aSource.pitch + privateAcceleration / (maxspeed * 150);

}


public void FixedUpdate () {


if(crashed == false)
{
Vector3 sideVelocity = rigidbody.velocity;
// Sideways velocity closes csuszas of the gap to direction times kanyarodas each step; direction
// 0.2 with kanyarodas 20 targets 4.
sideVelocity.x = Mathf.Lerp(rigidbody.velocity.x, direction * kanyarodas, csuszas);
rigidbody.velocity = sideVelocity;
}

Vector3 forwardVelocity = rigidbody.velocity;
// A lerp factor of 1 sets forward velocity straight to speed/5, e.g. 20 at speed 100.
forwardVelocity.z = Mathf.Lerp(rigidbody.velocity.z, speed/5, 1.0f);
rigidbody.velocity = forwardVelocity;


// After a crash, each step shows the score, saves it as high score if larger, slides the accident
// object back and fades the engine sound.
if(crashed == true)
{
newscore.text = Mathf.RoundToInt(points) + "";
highscore.text = PlayerPrefs.GetInt("High Score") + "";
if(points > PlayerPrefs.GetInt("High Score"))
PlayerPrefs.SetInt("High Score", (int)points);
sprite1.SetActive(false);
sprite2.SetActive(false);

crashedSprite.SetActive(true);
Vector3 accidentPosition = accidentObject.transform.position;
accidentPosition.z = Mathf.Lerp(accidentObject.transform.position.z, accidentObject.transform.position.z - speed, 0.005f);
accidentObject.transform.position = accidentPosition;
aSource.volume -= 0.015f;
crashedObj.SetActive(true);


}




}

/// <summary>
/// Returns the chassis tilt target to rest 0.15 seconds after a shift or brake.
/// </summary>
public IEnumerator SetAccelAnimBack(){
yield return new WaitForSeconds(0.15f);
accelSpring = -1;
}

public void OnCollisionEnter(Collision coll){
if(coll.gameObject.tag == "otherCar")
{
crashed = true;
// Collisions between layers 8 and 9 stay off until Start or a restart turns them back on.
Physics.IgnoreLayerCollision(8, 9, true);



}

}
 
 }
