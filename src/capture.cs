/*
 * Grabs up to two screen shots as PNG bytes into the static Photosarray for showphotos.
 * Resetcapture clears both so capturing can start again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class capture : MonoBehaviour {


  private string Path1;


    public GUITexture[] Photo;
    private static int Count = 0;
    public static capture Mee;
    public Texture2D[] tex = new Texture2D[10];
    public static byte[][] Photosarray = new byte[10][];
    void Start()
    {
        Mee = this;
    }

    void Update()
    {
    }



    public IEnumerator Capturedata1(bool Snap = false)
    {
        if (Count < 2)
        {
            // The slot is claimed before yielding, so two captures started in one frame get
            // different slots.
            int slot = Count++;
            print("Count" + slot);
            Destroy(tex[slot]);
            tex[slot] = new Texture2D(Mathf.CeilToInt(Screen.width / 1.75f), Mathf.CeilToInt(Screen.height), TextureFormat.RGB24, false, false);
            yield return new WaitForEndOfFrame();
            // Runs after the frame is drawn and copies a strip starting a quarter of the way
            // across. Example: at 1920 pixels wide it reads about 1097 pixels from x 480.
            tex[slot].ReadPixels(new Rect(Screen.width / 4, 0, Screen.width /1.75f, Screen.height), 0, 0);
            tex[slot].Apply();

            Photosarray[slot] = tex[slot].EncodeToPNG();
        }
    }


    public void Resetcapture()
    {
        for (int i = 0; i < Photosarray.Length; i++)
        {
            Photosarray[i] = null;
        }
        Count = 0;
    }
}
