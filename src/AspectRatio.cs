/*
 * Sets the camera's viewport rect so that a target width-to-height ratio fits the screen, with
 * bars on the spare side. It runs on Awake, also in edit mode, and reads the screen size unless
 * isUseScreenSize is off.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AspectRatio : MonoBehaviour {
	[SerializeField]
	bool isPortrait = false;	// 縦画面

	//画面のサイズ
	[SerializeField]
	float width;
	[SerializeField]
	float height;

	[SerializeField]
	bool isUseScreenSize = true;		//スクリーンサイズを使うか

	void Awake()
	{
		SetAspectRatio ();
	}

	void SetAspectRatio()
	{
		if( isUseScreenSize ){
			width = (float)Screen.width;
			height = (float)Screen.height;
		}

		float self_width;
		float self_height;

		if (isPortrait) {
			self_height = height;
			self_width = width;
		} else {
			self_height = width;
			self_width = height;
		}

		camera.rect = CalcAspect(self_height, self_width);	//アスペクト比を合わせるレクトを設定
	}
	
	//アスペクト比を求める　　
	Rect CalcAspect(float width, float height)
	{
		float aspect = width / height;
		float disaspect = ((float)Screen.width/(float)Screen.height) / aspect;
		Rect recta = new Rect (0, 0, 1, 1);		
		
		// Example: a 16:9 target on a 4:3 screen gives disaspect 1.333 / 1.778 = 0.75, so y =
		// 0.125 and height = 0.75.
		if(1 > disaspect)
		{
			recta.x = 0;
			recta.y = (1 - disaspect) / 2;
			recta.width = 1;
			recta.height = disaspect;
		}
		else
		{
			float dw = 1 / disaspect;	//ディスアスペクト比
			recta.x = (1 - dw) / 2;
			recta.y = 0;
			recta.width = dw;
			recta.height = 1;
		}
		return recta;
	}
}
