/*
 * Places and spins a wheel mesh to match its WheelCollider each frame, and spawns SlipPrefab at
 * the contact point when sideways slip exceeds 1.5.
 */
using UnityEngine;




[System.Serializable]
public class WheelAlignment  : MonoBehaviour {

 public WheelCollider CorrespondingCollider;
 public GameObject SlipPrefab;

 private float RotationValue = 0.0f;

 public void Update () {
  RaycastHit Hit;
  
  Vector3 ColliderCenterPoint = CorrespondingCollider.transform.TransformPoint( CorrespondingCollider.center );
  
  // The ray reaches full suspension travel plus radius; on a hit the wheel sits one radius above
  // the ground, otherwise it hangs at full extension.
  if ( Physics.Raycast (ColliderCenterPoint, -CorrespondingCollider.transform.up, out Hit, (CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius)  ) ){
   transform.position = Hit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
  } else {
   transform.position = ColliderCenterPoint - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
  } 
  
  transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0);
  // rpm times 6 turns revolutions per minute into degrees per second, e.g. 100 rpm gives 600
  // degrees per second.
  RotationValue += CorrespondingCollider.rpm * (360.0f / 60.0f) * Time.deltaTime;

  WheelHit CorrespondingGroundHit;
  CorrespondingCollider.GetGroundHit (out CorrespondingGroundHit);
  if ( Mathf.Abs (CorrespondingGroundHit.sidewaysSlip) > 1.5f && SlipPrefab) Instantiate ( SlipPrefab, CorrespondingGroundHit.point, Quaternion.identity);
 }
 
 
 }
