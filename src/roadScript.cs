/*
 * When a Bullet-tagged collider enters the trigger, shifts roadObj 320 units forward along z.
 */
using UnityEngine;

[System.Serializable]
public class roadScript : MonoBehaviour {
 
 
 public GameObject roadObj;
 
 public void OnTriggerEnter(Collider trig)
 {
 if(trig.gameObject.tag == "Bullet")
 {
 Vector3 position = roadObj.transform.position;
 position.z += 320;
 roadObj.transform.position = position;
 }
 
 }
 
 
 }
