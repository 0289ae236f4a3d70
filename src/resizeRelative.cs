/*
 * Sizes and places this object from the screen size at start and again every frame, so resolution
 * changes follow. Scale is the screen size divided by a modifier, and position is the screen size
 * minus the screen size divided by a position value.
 */
using UnityEngine;

[System.Serializable]
public class resizeRelative : MonoBehaviour {
 
 /// <summary>
 /// With widthModifier 10, an 800-pixel-wide screen gives an x scale of 80.
 /// </summary>
 public float widthModifier = 1.0f;
 public float heightModifier = 1.0f;
 /// <summary>
 /// A value of 1 places the object at 0 and 2 at half the screen; width 800 with xPosition 4 gives
 /// 800 - 200 = 600.
 /// </summary>
 public float xPosition = 1.0f;
 public float yPosition = 1.0f;

 public void Start () {
  Vector3 scale = gameObject.transform.localScale;
  scale.x =  Screen.width / widthModifier;
  gameObject.transform.localScale = scale;
  scale = gameObject.transform.localScale;
  scale.y =  Screen.height / heightModifier;
  gameObject.transform.localScale = scale;
  Vector3 position = gameObject.transform.localPosition;
  position.x =  Screen.width - (Screen.width / xPosition);
  gameObject.transform.localPosition = position;
  position = gameObject.transform.localPosition;
  position.y =  Screen.height - (Screen.height / yPosition);
  gameObject.transform.localPosition = position;
 }
 
 
 public void Update () {
  Vector3 scale = gameObject.transform.localScale;
  scale.x =  Screen.width / widthModifier;
  gameObject.transform.localScale = scale;
  scale = gameObject.transform.localScale;
  scale.y =  Screen.height / heightModifier;
  gameObject.transform.localScale = scale;
  Vector3 position = gameObject.transform.localPosition;
  position.x =  Screen.width - (Screen.width / xPosition);
  gameObject.transform.localPosition = position;
  position = gameObject.transform.localPosition;
  position.y =  Screen.height - (Screen.height / yPosition);
  gameObject.transform.localPosition = position;
 }
 
 
 }
