using UnityEngine;

[System.Serializable]
public class CarControl : MonoBehaviour {


public AudioSource wheelSlipAudio;
 
public AudioSource engineAudio;
 
 
 
 private float idlePitch = 0.7f;
 private float startPitch = 0.85f;
 private float lowPitch = 1.17f;
 private float medPitch = 1.25f;
 private float highPitch = 1.85f;
 
 
 public WheelCollider FrontLeftWheel;
 public WheelCollider FrontRightWheel;
 

 public WheelCollider rearWheelCollider;
 public WheelHit CorrespondingGroundHit;
 
 public float lowSpeedSteerAngle;
 public float highSpeedSteerAngle;
 

 /// <summary>
 /// GearRatio needs at least one entry, and CurrentGear must always index it.
 /// </summary>
 public float[] GearRatio;
 
 public int CurrentGear = 0;

 public float EngineTorque = 230.0f;
 
 public float MaxEngineRPM = 3000.0f;
 public float MinEngineRPM = 1000.0f;
 
 private float EngineRPM = 0.0f;

 private float slideSpeed;
 private Vector3 myRight;
 private Vector3 velo;
 private Vector3 flatVelo;
 private Transform myTransform;
 private Rigidbody myRigidbody;
 private Vector3 tempVEC;

 private float carSpeed;

 public float centerOfMassZ = 0.25f;
 public float centerOfMassY = -0.75f;

 public bool pcControlInput = true;
 public bool mobileControlInput;
 
 
 public GUIText mphDisplay;


 public void Start(){
  // Adds the offsets to the computed centre of mass; by default that is 0.75 down and 0.25
  // forward.
  rigidbody.centerOfMass += new Vector3(0 , centerOfMassY,  centerOfMassZ);
  
  myTransform = transform;  // Get the transform
  myRigidbody = rigidbody;  // Get the rigidbody

  // Create the looping engine sound
  engineAudio.playOnAwake = true;
  engineAudio.loop = true;
  engineAudio.rolloffMode = AudioRolloffMode.Linear;
  engineAudio.minDistance = 150.0f;

 }

 
 public void FindControlObjects () {
 }
 
 
 public void SetPlatform () {

  /* Determine Target Build Platform */
  if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer) {
   return;
  } else if(Application.platform == RuntimePlatform.Android) {
  } else if(Application.platform == RuntimePlatform.IPhonePlayer) {
  }

 }

 
 public void UpdateControlInput () {

  bool useControllerInput = true;
  // Only PC input is handled. Torque is engine torque divided by the gear ratio, scaled by the
  // vertical axis in -1..1.
  if( pcControlInput == useControllerInput) { 
   /* Handle engine torque and wheel orientation when using PC Input */
   FrontLeftWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * Input.GetAxis("Vertical");
   FrontRightWheel.motorTorque = (EngineTorque/GearRatio[CurrentGear]) * Input.GetAxis("Vertical");
   
   // Below 12 units per second the low-speed steer angle applies, otherwise the high-speed one.
   if( carSpeed < 12) {
    FrontLeftWheel.steerAngle = lowSpeedSteerAngle * Input.GetAxis("Horizontal");
    FrontRightWheel.steerAngle = lowSpeedSteerAngle * Input.GetAxis("Horizontal");
   } else {
    FrontLeftWheel.steerAngle = highSpeedSteerAngle * Input.GetAxis("Horizontal");
    FrontRightWheel.steerAngle = highSpeedSteerAngle * Input.GetAxis("Horizontal");
   }
  }

 }
 
 
 public void UpdateWheelSound () {
 
   rearWheelCollider.GetGroundHit(out CorrespondingGroundHit);
   // slideSpeed is an absolute value. At 0.8 or more the sound starts, at 0.75 or less it stops,
   // and in between nothing changes.
   slideSpeed = Mathf.Abs(CorrespondingGroundHit.sidewaysSlip);

   /* Check if the object is moving slow ,and then, don't play the audio clip */
   if(wheelSlipAudio != null) {
    if(slideSpeed >= 0.8f && !wheelSlipAudio.isPlaying) {
     wheelSlipAudio.volume = 0.25f;
     wheelSlipAudio.Play(); }
    if(slideSpeed <= -0.8f && !wheelSlipAudio.isPlaying) {
     wheelSlipAudio.volume = 0.25f;
     wheelSlipAudio.Play(); }
    else if(slideSpeed <= 0.75f && slideSpeed > -0.8f) {
     wheelSlipAudio.volume = 0.0f;
     wheelSlipAudio.Stop(); }
   }
 }

 
 public void Update () {

  if(mphDisplay != null) {
   // 2.237 converts metres per second to miles per hour.
   float mph = myRigidbody.velocity.magnitude * 2.237f;
   mphDisplay.text = mph.ToString("F0") + " MPH";
  }

  UpdateControlInput ();

  UpdateWheelSound();

  // carSpeed is refreshed after control input reads it, so steering uses the previous frame's
  // speed.
  carSpeed = myRigidbody.velocity.magnitude;

  /* Calculate our current engine RPM */
  EngineRPM = ((FrontLeftWheel.rpm + FrontRightWheel.rpm)/2) * GearRatio[CurrentGear];

  /* Check if we can shift gears, if so, switch to the appropriate gear*/
  ShiftGears (); // Must be called every frame so the gear is updated...
  

   /* Update the engine sound */
   if(engineAudio != null) {
    // Volume rises from 0.3 at rest to 0.55 at 10 units per second, then stays there because Lerp
    // clamps t.
    engineAudio.volume = Mathf.Lerp(0.3f, 0.55f, carSpeed * 0.1f);

    // Each speed band has its own pitch range; at 20, pitch is about 1.13. Above 40 no band
    // matches and pitch keeps its last value.
    if(carSpeed < 12) {
     engineAudio.pitch = Mathf.Lerp(0.4f, 1.4f, carSpeed * 0.1f); 
    }else if(carSpeed >= 12 && carSpeed <= 19) {
     engineAudio.pitch = 0.5f; /* 1st Gear */
     engineAudio.pitch = Mathf.Lerp(0.4f, 1.5f, (carSpeed/2) * 0.1f);
    } else if(carSpeed >= 19 && carSpeed <= 25) {
     engineAudio.pitch = 0.5f; /* 2nd Gear */
     engineAudio.pitch = Mathf.Lerp(0.5f, 1.45f, (carSpeed/3) * 0.1f);
    } else if(carSpeed >=25 && carSpeed <= 40) {
     engineAudio.pitch = 0.4f; /* 3rd Gear */
     engineAudio.pitch = Mathf.Lerp(0.5f, 1.3f, (carSpeed/4) * 0.1f);
    }
   }

 }


 public void FixedUpdate () {
  myRight = myTransform.right;
  velo = myRigidbody.velocity;
  tempVEC = new Vector3(velo.x, 0 , velo.z);
  flatVelo = tempVEC;
 }
 
 
 
 /// <summary>
 /// Both searches use the front-left wheel alone. Upshift takes the first gear from 0 whose rpm
 /// stays under the maximum, so 400 rpm with ratio 4 gives 1600 and picks gear 0. Downshift takes
 /// the highest gear above the minimum. If no gear fits, the gear stays.
 /// </summary>
 public void ShiftGears () {
 
  int gear;
  int AppropriateGear;
  

  /* Select an appropriate gear if we are shifting up */
  if ( EngineRPM >= MaxEngineRPM) {
   AppropriateGear = CurrentGear; /* Make a reference to the Current Gear */

   /* Figure out which gear the vehicle should be in. */
   for ( gear = 0; gear < GearRatio.Length; gear ++ ) {
    if ( FrontLeftWheel.rpm * GearRatio[gear] < MaxEngineRPM ){
     AppropriateGear = gear;
     break;
    }
   }

   /* Make the appropriate gear correct */
   CurrentGear = AppropriateGear;
  }
  

  /* Select an appropriate gear if we are shifting down*/
  if (EngineRPM <= MinEngineRPM) {
   AppropriateGear = CurrentGear; /* Make a reference to the Current Gear */

   /* Step through each of the gears to find the one that is more appropriate */
   for ( gear = (GearRatio.Length - 1); gear >= 0; gear -- ) {
    if ( FrontLeftWheel.rpm * GearRatio[gear] > MinEngineRPM ) {
     AppropriateGear = gear;
     break;
    }
   }
    
   /* Set the vehicle to the appropriate gear */
   CurrentGear = AppropriateGear;
  }


 }
 
 }
