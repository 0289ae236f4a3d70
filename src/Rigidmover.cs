/*
 * Pulls the rigidbody back toward its starting x at up to sideSpeed units per second, leaving y
 * and z free.
 */
using UnityEngine;

[System.Serializable]
public class Rigidmover : MonoBehaviour {
 
 public float sideSpeed = 2.5f;
 
public float xPosition;

public void Start () {
xPosition = transform.position.x;
}

public void FixedUpdate () {
Vector3 position = rigidbody.position;
 position.x = Mathf.MoveTowards (position.x, xPosition, sideSpeed * Time.deltaTime);
 rigidbody.position = position;
}

 
 }
