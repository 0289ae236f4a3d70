/*
 * Each frame stores half the mesh's local bounds width along x in width.
 */
using UnityEngine;



[System.Serializable]
public class meshLenght : MonoBehaviour {
 
 public float width;

 public void Start () {
 }
 
 public void Update ()
 {
 width = (GetComponent(typeof(MeshFilter)) as MeshFilter).mesh.bounds.extents.x;
 
 }
 
 }
