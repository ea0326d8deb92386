/*
 * Development scratch component. On start it logs the numeric values of three characters and a
 * range of char codes, then sets the marquee text. Each Space press opens a confirm dialog through
 * DialogPossessResource.Open.
 */
using UnityEngine;
using System.Collections;

public class DevWindow : MonoBehaviour {
	
	public UITexture aaa;

	public UIMarqee marqee;
	private IEnumerator Start () {

		string abbb = "あいうえお";

		char a = abbb [0];
		Debug.Log ((int)a);

		char ii = abbb [1];
		Debug.Log ((int)ii);

		char uu = abbb [2];
		Debug.Log ((int)uu);


		// Logs 100 characters, codes 12287 through 12386.
		for (int i = 12287; i < 12387; i++) {
			Debug.Log ((char)i);
		}
		marqee.SetText ("adfarhaergakeljtawjtjawlterj;aw");
		yield break;
		
	}
	
	// Update is called once per frame
	private int count;
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space) == true)
		{
			count++;
			UIDialogData uiDialogData = new UIDialogData();
			// ダイアログのキーは・・
			uiDialogData.key = new IdKey(1);
			// 左揃えにします
			uiDialogData.alignment = NGUIText.Alignment.Left;
			uiDialogData.context = "1時間当たり回収できるリソースが\n<icon=font_gold_icon_20>120<icon=font_food_icon_20>120増加しました。";
			uiDialogData.dialog_type = DialogBase.Type.Confirm;
			// Title and context come from the dialog data, and the remaining arguments are passed
			// as literals.
			DialogPossessResource.Open(DialogBase.Type.Confirm,uiDialogData.context,uiDialogData.title,"aaa","bbb",null,null,3,100,NGUIText.Alignment.Left,UIAnchor.Side.Center,PANEL_TYPE.UI_DIALOG,true);
		}

	}
}
