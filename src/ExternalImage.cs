using UnityEngine;
using System.Collections;
using System.IO;

/*
 * Loads an image from disk to the meshRenderer
 */

[RequireComponent(typeof(MeshRenderer))]
public class ExternalImage : MonoBehaviour {
	
	/*
	 * Path to the mesh renderer from the game folder.
	 */
	public string directory = "Localization/Images";
	
	/*
	 * The image's filename
	 */
	public string imageName = "image.png";
	
	private MeshRenderer meshRenderer;

	// Use this for initialization
	void Start () {
		meshRenderer = GetComponent<MeshRenderer>();
	}
	
	void OnEnable(){
		LoadImage();
	}
	
	public void LoadImage(){
		StartCoroutine(LoadImageCoroutine());
	}
	
	/// <summary>
	/// Loads the image asynchronously through a file URL; unsupported extensions leave the material
	/// unchanged.
	/// </summary>
	IEnumerator LoadImageCoroutine(){
		FileInfo imageFile = new FileInfo(Application.dataPath +
			"/" + directory + "/" + imageName);
		
		if(IsAcceptableImageFile(imageFile)){
			string filePath = "file://" + imageFile.FullName;
			WWW www = new WWW(filePath);
		    // The WWW request completes before its texture is read.
		    yield return www;
			// Accessing material instantiates a per-renderer copy, so other objects sharing it are
			// unaffected.
			meshRenderer.material.mainTexture = www.texture;
		}
		
		yield break;
	}
	
	private bool IsAcceptableImageFile(FileInfo imageFile){
		// Only the extension is checked; a missing file is not detected here.
		return imageFile.Extension.ToLower().Equals(".jpg") || imageFile.Extension.ToLower().Equals(".png");
	}
}
