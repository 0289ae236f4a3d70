/*
 * Each frame moves only this object's z so it sits distance units behind the target.
 */
using UnityEngine;

[System.Serializable]
public class CameraFollow : MonoBehaviour {
 
 public Transform target;
 public float distance;
 
 public void Update(){
 Vector3 position = transform.position;
 position.z = target.position.z - distance;
 transform.position = position; }
 
 }
