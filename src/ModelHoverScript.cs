/*
 * On mouse enter it plays the hov animation. On exit it either reverts to the static frame or
 * plays def. Both happen only while Activated, so turning Activated off between enter and exit
 * leaves the hover animation playing.
 */
using UnityEngine;

public class ModelHoverScript : MonoBehaviour {
	public string hov = "hover";
	public string def = "default";
	public bool useStaticAsDefault = true;
	private bool activated = true;
	
	public bool Activated {
		set { activated = value; }
		get { return activated; }
	}
	
	void OnMouseEnter() {
		if ( Activated ) {
			PackedSprite ps = this.GetComponent<PackedSprite>();
			ps.PlayAnim(hov);
		}
	}
	
	void OnMouseExit() {
		if ( Activated ) {
			PackedSprite ps = this.GetComponent<PackedSprite>();
			if ( useStaticAsDefault ) {
				ps.RevertToStatic();
			} else {
				ps.PlayAnim(def);
			}
		}
	}
}
