/*
 * Holds only an inspector-assigned array of buttons and has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnap_CS : MonoBehaviour {

	public Button[] bttn;
}
