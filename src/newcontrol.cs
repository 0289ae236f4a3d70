/*
 * Each frame sets the rigidbody's velocity to 10 along z only.
 */
using UnityEngine;


[System.Serializable]
public class newcontrol : MonoBehaviour {
 
 
 public void Start () {
 
 }
 
 public void Update () {
 rigidbody.velocity = new Vector3( 0.0f, 0, 10);
 }
 
 
 
 }
