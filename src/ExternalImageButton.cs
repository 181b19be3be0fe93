/*
 * Loads normal and hovered textures from paths read through MiscLoader, swaps which renderer shows
 * on mouse hover, forwards clicks as a message to clickTarget, and sizes itself from the normal
 * image's pixel size.
 */
using UnityEngine;
using System.Collections;
using System.IO;

[RequireComponent(typeof(Collider))]
public class ExternalImageButton : MonoBehaviour {
	
	public Renderer normal;
	public Renderer hovered;
	
	private string normalImagePath;
	private string hoveredImagePath;
	
	public GameObject clickTarget;
	public string clickMethodName;
	
	private float scaleMultiplier = 0.02f;
	
	void Start () {
		if(clickTarget == null){
			clickTarget = gameObject;
		}
		
		// float.Parse throws a format exception if the value is not a number.
		scaleMultiplier = float.Parse(MiscLoader.Instance.GetLocalizedValue("logoScaleMultiplier"));
		normalImagePath = MiscLoader.Instance.GetLocalizedValue("logoImage_normal");
		hoveredImagePath = MiscLoader.Instance.GetLocalizedValue("logoImage_hovered");
		
		StartCoroutine(LoadImagesCoroutine());
	}
	
	IEnumerator LoadImagesCoroutine(){
		if(!File.Exists(Application.dataPath +"/"+normalImagePath)){
			Debug.Log("Normal image missing. Destroying itself");
			Destroy(gameObject);
			yield return 0;
		}
		if(!File.Exists(Application.dataPath +"/"+hoveredImagePath)){
			Debug.Log("Hovered image missing. Destroying itself");
			Destroy(gameObject);
			yield return 0;
		}
		
		{
			string filePath = "file://" + Application.dataPath +"/"+normalImagePath;
			WWW www = new WWW(filePath);
		    yield return www;
			normal.material.mainTexture = www.texture;
		}
		
		{
			string filePath = "file://" + Application.dataPath +"/"+hoveredImagePath;
			WWW www = new WWW(filePath);
		    yield return www;
			hovered.material.mainTexture = www.texture;
		}
		
		// The normal face is shown and the size applied only after both textures have loaded,
		// since Reposition reads the normal texture's size.
		ShowFace(true);
		Reposition();
	}
	
	void OnMouseEnter(){
		ShowFace(false);
	}
	
	void OnMouseExit(){
		ShowFace(true);
	}
	
	void OnMouseOver(){
		ShowFace(false);
	}
	
	void OnMouseDown(){
		clickTarget.SendMessage(clickMethodName, SendMessageOptions.DontRequireReceiver);
	}
	
	private void ShowFace(bool showNormal){
		normal.enabled = showNormal;
		hovered.enabled = !showNormal;
	}
	
	private void Reposition(){
		float width = normal.material.mainTexture.width * scaleMultiplier;
		float height = normal.material.mainTexture.height * scaleMultiplier;
		
		Vector3 pos = transform.position;
		// Moves the object by half its new width and height; e.g. a 200x100 image with multiplier
		// 0.02 gives 4 by 2 units, so x moves 2 and y moves 1.
		pos.x += width/2;
		pos.y += height/2;
		transform.position = pos;
		
		// Negative x and y scale flip the mesh on both axes.
		transform.localScale = new Vector3(-width, -height, 0.1f);
	}
}
