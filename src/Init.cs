/*
 * Sorts the display's resolutions into wide and near-4:3 groups, keeps the widest of each, and
 * caps each size to its limit. It then switches to fullscreen at the wide size if any wide mode
 * exists, otherwise at the square size, and changes resolution only when the current one differs.
 */
using UnityEngine;

public class Init : MonoBehaviour {

	public int limitWideW = 1440;
	public int limitWideH = 900;
	public int limitSquareW = 1024;
	public int limitSquareH = 768;
	private float epsilon = 0.05f;
	private float square = 1.3333334f;
	private int maxWideW = -1;
	private int maxWideH = -1;
	private int maxSquareW = -1;
	private int maxSquareH = -1;
	private bool wide;
	private int actualWideW;
	private int actualWideH;
	private int actualSquareW;
	private int actualSquareH;
	
	void Awake() {
		Resolution[] resolutions = Screen.resolutions;
		foreach( Resolution r in resolutions ) {
			float aspectRatio = ((float)r.width) / ((float)r.height);
			// 1440x900 gives 1.6, above 1.3833, so it counts as wide. 1280x1024 gives 1.25 and
			// counts as square.
			if ( aspectRatio > square + epsilon ) {
				wide = true;
				// The widest entry wins, and its height is kept with it.
				if ( maxWideW < r.width ) {
					maxWideW = r.width;
					maxWideH = r.height;
				}
			} else {
				if ( maxSquareW < r.width ) {
					maxSquareW = r.width;
					maxSquareH = r.height;
				}
			}
		}
		
		// Width and height are capped separately. A widest mode of 1920x1080 becomes 1440x900,
		// which need not appear in the list.
		actualWideW = Mathf.Min (maxWideW, limitWideW );
		actualWideH = Mathf.Min (maxWideH, limitWideH );
		actualSquareW = Mathf.Min (maxSquareW, limitSquareW );
		actualSquareH = Mathf.Min (maxSquareH, limitSquareH );
		
		// A single wide mode anywhere in the list is enough to choose the wide size.
		if ( wide ) {
			if ( Screen.currentResolution.width != actualWideW || Screen.currentResolution.height != actualWideH ) { 
				Screen.SetResolution( actualWideW, actualWideH, true );
			}
		} else {
			if ( Screen.currentResolution.width != actualSquareW || Screen.currentResolution.height != actualSquareH ) { 
				Screen.SetResolution( actualSquareW, actualSquareH, true );
			}
		}
	}
	
}
