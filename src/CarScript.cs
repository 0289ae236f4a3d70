/*
 * Drives a traffic car at a random speed from 40 to 69 and copies the speed of any such car found
 * ahead within 70 units. The car destroys itself once no camera renders it.
 */
using UnityEngine;

[System.Serializable]
public class carscript : MonoBehaviour {
 
 public float speed;
 public carscript otherScript;
 
public void Start(){
speed = Random.Range(40,70);
}


public void Update () {
 
  RaycastHit hit;
 if(Physics.Raycast(transform.position, new Vector3(0,0,1), out hit, 100))
 {
 if(hit.collider.gameObject.transform.position.z < (this.gameObject.transform.position.z + 70))
 {
  otherScript = (carscript)hit.collider.gameObject.GetComponent(typeof(carscript));
  
  if(otherScript != null)
  speed = otherScript.speed;
 
 }
 }
 
 
 // The sign of the y scale picks the direction: positive moves along +z, negative along -z, both
 // at speed/5; a zero scale leaves the velocity alone.
 if(transform.localScale.y > 0)
 {
 Vector3 velocity = rigidbody.velocity;
 velocity.z = Mathf.Lerp(rigidbody.velocity.z, speed/5, 1.0f);
 rigidbody.velocity = velocity;
 }
 else if(transform.localScale.y < 0)
 {
 Vector3 velocity = rigidbody.velocity;
 velocity.z = Mathf.Lerp(rigidbody.velocity.z, (-speed/5), 1.0f);
 rigidbody.velocity = velocity;
 }
 
}

public void OnBecameInvisible (){
Destroy(gameObject);
}
 
 }
