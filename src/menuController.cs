/*
 * Reveals the start and quit buttons 0.7 seconds after start. Each frame it casts every touch
 * through the UI camera: hitting "start" shows loading and loads scene 1, and hitting "quit"
 * exits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 


[System.Serializable]
public class menuController : MonoBehaviour {
 
 
 public Camera nguiCam;
 public GameObject loading;
 public GameObject startOBJ;
 public GameObject quitOBJ;
 
 
 
public void Start () {
StartCoroutine(Menu()); 
 }

 public void Update () {
   foreach(Touch touch in Input.touches){
   RaycastHit hit;
   Ray ray = nguiCam.ScreenPointToRay(touch.position);
   if(Physics.Raycast(ray, out hit)){
  if(hit.collider.gameObject.name == "start"){
  loading.SetActive(true);
  Application.LoadLevel(1);
  }
  
  if(hit.collider.gameObject.name == "quit")
  Application.Quit();
   }
   
   
   }
  }

public IEnumerator Menu(){
yield return new WaitForSeconds(0.7f);
startOBJ.SetActive(true);
quitOBJ.SetActive(true);


}
 
 }
