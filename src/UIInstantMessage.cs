/*
 * Shows short-lived on-screen messages as a singleton. Each Add splits the text into lines, clones
 * the hidden template row once per line into the grid, and tracks those clones as one MessageSet.
 * When a fourth set is added, the oldest starts vanishing. A set reports its fade end once,
 * through its first row; it is then removed, and if it was the last visible set every remaining
 * grid row is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIInstantMessage : SingletonBase<UIInstantMessage> {
	private const float PER_WORD_SEC = 0.18f;
	private const int MAX_COUNT = 3;

	[SerializeField]
	private UITable m_table;
	[SerializeField]
	private UIGrid m_grid;
	[SerializeField]
	private UIInstantMessageText m_original;


	private class MessageSet{
		public System.Action<MessageSet> onAlphaFadeDone;
		public UIInstantMessageText[] messages;

		/// <summary>
		/// The template's position is reset before each clone so the copy starts at the origin.
		/// messages[0] is safe to use because Split returns at least one string, even for an empty
		/// message.
		/// </summary>
		public MessageSet(string[] strs, float _duration, UIInstantMessageText original, UIGrid grid){
			messages = new UIInstantMessageText[strs.Length];

			for(int i = 0; i < strs.Length; i++){
				original.transform.localPosition = Vector3.zero;
				GameObject obj = (GameObject)Instantiate(original.gameObject);
				grid.AddChild(obj.transform);
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				obj.SetActive(true);
				messages[i] = obj.GetComponent<UIInstantMessageText>();

				messages[i].SetText(strs[i], _duration);

				messages[i].eventVanished = OnVanished;
			}
			//フェードのイベントは全て親が受け取る
			messages[0].eventAlphaDone = OnAlphaFadeDone;
		}


		private void OnAlphaFadeDone(UIInstantMessageText text){
			if(onAlphaFadeDone != null){
				onAlphaFadeDone(this);
			}
		}

		private void OnVanished(UIInstantMessageText text){
			Destroy(text.gameObject);
		}

		public void StartVanishing(){
			if(messages == null){
				return;
			}
			foreach(UIInstantMessageText msg in messages){
				msg.StartVanishing();
			}
		}

		public void Clear(){
			if(messages == null){
				return;
			}
			foreach(UIInstantMessageText msg in messages){
				msg.enabled = false;
				Destroy(msg.gameObject);
			}
			messages = null;
		}
	}

	private List<MessageSet> messages = new List<MessageSet>(4);
	private int visible_counter;


	protected override void OnSingletonAwake() {
		base.OnSingletonAwake();

		m_original.gameObject.SetActive(false);
		//グリッドセルの大きさは固定
		m_grid.cellHeight = m_original.m_label.height;
		// 中央にするためにテーブルの位置をずらす
		m_table.padding = new Vector2(-m_original.m_label.width * 0.5f, 0.0f);
	}

	protected override void OnSingletonDestroy() {
		base.OnSingletonDestroy();
	}



	private MessageSet _Add(string message){
		// Display time grows with the whole text length at 0.18 s per character, so 20 characters
		// stay 3.6 s. Splitting on both '\n' and '\r' turns "A\r\nB" into three rows, the middle
		// one empty.
		float sec = message.Length * PER_WORD_SEC;
		string[] strs = message.Split(new char[]{'\n', '\r'});
		MessageSet set = new MessageSet(strs, sec, m_original, m_grid);
		set.onAlphaFadeDone = OnAlphaFadeDone;
		messages.Add(set);

		// With four sets listed, Count minus MAX_COUNT is 1, so only index 0 begins vanishing;
		// rows already vanishing ignore the repeat call.
		if(MAX_COUNT < messages.Count){
			for(int i = 0; i < messages.Count - MAX_COUNT; i++){
				messages[i].StartVanishing();
			}
		}
		visible_counter++;
		m_grid.Reposition();
		return set;
	}

	private void _Destroy(GameObject text){
		Destroy(text.gameObject);
	}

	private void OnAlphaFadeDone(MessageSet texts){
		messages.Remove(texts);
		//全部消えたら消す
		//同時に表示されていたときに1つ目で消したらあかんやん
		if(visible_counter == 1){
			foreach(Transform t in m_grid.GetChildList()){
				_Destroy(t.gameObject);
			}
			messages.Clear();
		}
		visible_counter--;
	}

	// メッセージ表示
	public void Add(string message){
		_Add(message);
	}
	// 色を変更してメッセージ表示
	public void Add(string message, ColorType color){
		MessageSet set = _Add(message);
		foreach(UIInstantMessageText msg in set.messages){
			ColorCode.ApplyColor_Label(msg.m_label, color);
		}
	}

	public void Clear(){
		foreach(MessageSet set in messages){
			set.Clear();
		}
		messages.Clear();
		visible_counter = 0;
	}

	public static GameObject Instantiate(){
		string path = "Assets/Resources/Prefabs/Interfaces/Common/instant_message.prefab";
		Object obj = (GameObject)ResourceLoader.Load(path);
		GameObject root = (GameObject)Object.Instantiate(obj);
		Transform parent = UIManager.GetAnchorTransform(PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		root.transform.parent = parent;
		root.transform.localScale = Vector3.one;
		root.transform.localPosition = Vector3.zero;
		return root;
	}
}
