/*
 * Removes its own object destroyTime seconds after it starts.
 */
using UnityEngine;

[System.Serializable]
public class DestroyObject : MonoBehaviour {
 
 public float destroyTime = 1;
 
  public void Start () {
 Destroy(gameObject, destroyTime);
 }
 
 }
