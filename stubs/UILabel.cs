// Replacement for NGUI's UILabel (a widget of the NGUI asset, which no registry serves): a component
// that holds the text it shows.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}
