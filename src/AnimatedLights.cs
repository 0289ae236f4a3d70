/*
 * Blinks two lights by flipping both objects' active flags together whenever the scheduled time
 * passes, then scheduling the next flip.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedLights : MonoBehaviour {
 
 public GameObject redLight;
 public GameObject blueLight;
 
 public float timeOn = 0.1f;
 public float timeOff = 0.5f;
 
 private float changeTime;
 
 
 public void Update () {
 
 if(Time.time > changeTime)
{
  redLight.active = !(redLight.active);
  
  if(redLight.active)
  changeTime =(Time.time + timeOn);
  else
  changeTime = (Time.time + timeOff);
  
  
  // The blue light's new state sets the final wait: timeOn while lit, timeOff while dark.
  blueLight.active = !(blueLight.active);
  
  if(blueLight.active)
  changeTime =(Time.time + timeOn);
  else
  changeTime = (Time.time + timeOff);
  
  
  
}
 
 
 }
 
 
 
 }
