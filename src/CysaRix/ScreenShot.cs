/*
 * Saves every frame from startFrame to endFrame as a PNG by rendering a copy of this camera into
 * an offscreen texture scaled by scale. Time.captureFramerate makes game time advance 1/frameRate
 * seconds per frame, whatever the real rendering speed.
 */
using UnityEngine;
using System.IO;

namespace CysaRix {
	[RequireComponent(typeof(Camera))]
	public class ScreenShot : MonoBehaviour {
		
		public string folder = "ScreenshotFolder";
		public int frameRate = 30;
		public int startFrame;
		public int endFrame = 30;
		public int scale = 1;
		public int antiAliasValue = 8;

		string realFolder = string.Empty;
		
		Camera selCamera;
		RenderTexture tempTex;
		GameObject cam;
		
		int width, height;

		void Start () {

			Time.captureFramerate = frameRate;

			realFolder = folder;

			// Appends 1, 2 and so on to the folder name until it finds an unused one, e.g.
			// ScreenshotFolder, then ScreenshotFolder1.
			int i = 1;
			while(Directory.Exists(realFolder))
			{
				realFolder = folder+i;
				i++;
			}
			Directory.CreateDirectory(realFolder);

			width = Screen.width * scale;
			height = Screen.height * scale;

			cam = new GameObject();
			selCamera = cam.AddComponent<Camera>();
			selCamera.CopyFrom(this.GetComponent<Camera>());
			tempTex = new RenderTexture(width, height, 32);
			tempTex.antiAliasing = antiAliasValue;
			selCamera.targetTexture = tempTex;
		}
		
		void LateUpdate () {
			// The frame number is zero-padded to four digits, e.g. frame 7 gives "0007 shot.png".
			string filename = string.Format("{0}/{1:D04} shot.png", realFolder, Time.frameCount);
			if(Time.frameCount >= startFrame && Time.frameCount <= endFrame)
			{
				CapturePic(filename);
			}
		}

		void CapturePic(string filename) {
			RenderTexture.active = tempTex;
			selCamera.Render();
			Texture2D pic = new Texture2D(width, height, TextureFormat.ARGB32, false);
			pic.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			RenderTexture.active = null;
			
			byte[] bytes = pic.EncodeToPNG();
			File.WriteAllBytes(filename, bytes);

			DestroyObject(pic);
		}
	}
}
