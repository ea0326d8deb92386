/*
 * Renders one PNG per prefab in charas, named after the prefab, through this camera's offscreen
 * target. LateUpdate spends two frames on each prefab. When flipflop is even it spawns the prefab,
 * shrinks its hip child and starts charaClip. On the next frame it renders, saves and destroys
 * that instance, then moves to the next prefab. Start sets Time.timeScale to 0, pausing scaled
 * time.
 */
using UnityEngine;
using System;
using System.IO;

namespace ValreLio
{
	[RequireComponent(typeof(Camera))]
	public class ScreenShotGacha : MonoBehaviour
	{

		const string prefabPath = "D:/Project/Jack/client/unity/jack/Assets/Download/Prefabs/Models/Chara";

		public AnimationClip charaClip;
		public AnimationClip camClip;
		public string folder = "ScreenshotFolder";
		public int scale = 1;
		public int antiAliasValue = 8;
		public GameObject[] charas;

		string realFolder = string.Empty;

		Camera selCamera;
		RenderTexture tempTex;
		GameObject cam;

		int width, height;
		int count;
		GameObject go;
		int flipflop;

		void Start ()
		{
			Time.timeScale = 0.0f;

			realFolder = folder;

			int i = 1;
			// Adds an increasing number to the folder name until the name is unused.
			while (Directory.Exists(realFolder)) {
				realFolder = folder + i;
				i++;
			}
			Directory.CreateDirectory (realFolder);

			width = Screen.width * scale;
			height = Screen.height * scale;

			selCamera = gameObject.GetComponent<Camera> ();
			tempTex = new RenderTexture (width, height, 32);
			tempTex.antiAliasing = antiAliasValue;
			selCamera.targetTexture = tempTex;
			i = 0;
		}

		void LateUpdate ()
		{
			if (count < charas.Length) {
				if (flipflop % 2 == 0) {
					go = Instantiate(charas[count]) as GameObject;
					Animation anim = go.GetComponent<Animation> ();
					float param = 0.27f;
					// Only direct children named hip are scaled, to 0.27 on every axis.
					foreach (Transform child in go.transform) {
						if (child.name.Equals ("hip")) {
							child.localScale = new Vector3 (param, param, param);
						}
					}
					anim.AddClip(charaClip, charaClip.name);
					anim.clip = charaClip;
					anim.Play();
				}else{
					string filename = string.Format ("{0}/{1} shot.png", realFolder, charas[count].name );
					CapturePic (filename);
					Debug.Log(filename);
					DestroyImmediate(go);
					count++;
				}
				flipflop++;
			} else {
				// Once all prefabs are saved, this message is logged every frame.
				Debug.Log ("Finish!");
			}
		}

		void CapturePic (string filename)
		{
			RenderTexture.active = tempTex;
			selCamera.Render ();
			Texture2D pic = new Texture2D (width, height, TextureFormat.ARGB32, false);
			pic.ReadPixels (new Rect (0, 0, width, height), 0, 0);
			RenderTexture.active = null;

			byte[] bytes = pic.EncodeToPNG ();
			File.WriteAllBytes (filename, bytes);
			DestroyObject (pic);
		}
	}
}
