/*
 * Draws a top-left button, a tenth of the screen width square, whose clicks cycle this object's
 * main texture through the array.
 */
using UnityEngine;

public class BackgroundPlaneScript : MonoBehaviour {
	public Texture[] textures;
	private int i = 0;

	void Start () {
		
	}

	void Update () {
	}


	void OnGUI(){
		
		var w = Screen.width;
		var h = Screen.height;
		var size = w / 100f;
		
		if(GUI.Button(new Rect(0, 0, 10 * size, 10 * size), "CBI")) {
			// It increments before indexing, so with three textures the clicks show 1, 2, 0; an
			// empty array throws on the modulo.
			this.gameObject.transform.GetComponent<Renderer>().material.mainTexture = this.textures[(i += 1) % this.textures.Length];
		}
	}
}
