/*
 * Turns the first captured PNG into a sprite on the first Image, then clears the captures.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class showphotos : MonoBehaviour {

    Sprite Spr1;
    Sprite Spr2;
    Sprite Spr3;
    Texture2D[] Textures = new Texture2D[10];
    public Image[] Image = new Image[10];
    void Start () {
	
	}
	    
    public void ShowImage()
    {
        Destroy(Textures[0]);
        Textures[0] = new Texture2D(Screen.width, Screen.height);
        Textures[0].LoadImage(capture.Photosarray[0]);

        // The sprite covers the lower-left half-screen-sized area of the texture, with its pivot
        // at that corner.
        Spr1 = Sprite.Create(Textures[0], new Rect(0, 0, Screen.width / 2, Screen.height / 2), new Vector2(0, 0));
        Image[0].overrideSprite = Spr1;

        capture.Mee.Resetcapture();
    }
  
}
