/*
 * Caches JSON strings by URL in a singleton while Enable is true. Intercept stores through the
 * instance, AddJSON keeps only the first JSON per URL, and GetJSON finds entries by substring
 * match.
 */
using UnityEngine;
using System.Collections.Generic;


//チュートリアルのレスポンスJSONをキャッシュするインターセプタークラス
public class TutorialJSONInterceptor : SingletonBase<TutorialJSONInterceptor>
{
	/// <summary>
	/// Maps each full URL to its JSON text.
	/// </summary>
	Dictionary<string, string> m_json_dict = new Dictionary<string, string>();

	//----------
	//プロパティ
	//----------
	public bool Enable { set; get; }

	//有効時にJSONを登録する
	public static void Intercept(string url, string json) 
	{
		if (SingletonBase<TutorialJSONInterceptor>.Instance != null && 
		    SingletonBase<TutorialJSONInterceptor>.Instance.Enable) 
		{
			SingletonBase<TutorialJSONInterceptor>.Instance.AddJSON(url, json);
		}
	}

	//urlを含むkeyのJSONを取得する //URLベースでは頻繁に変わるので部分一致で見る
	public string GetJSON(string url)
	{
		foreach(string key in m_json_dict.Keys) {
			// If several keys contain url, the first one enumerated wins; an empty url matches any
			// key.
			if(key.Contains(url)) { return m_json_dict[key]; }
		}
		return null;
	}

	//JSONを登録する
	public void AddJSON(string url, string json)
	{
		// A repeated URL is ignored, so later JSON never replaces the first cached one.
		if (!m_json_dict.ContainsKey(url)) {
			m_json_dict.Add(url, json);
		}
	}

	//JSONをクリアする
	public void ClearJSON()
	{
		m_json_dict.Clear();
	}

	//==================================================================================================================================================
	// BASE METHODS
	//==================================================================================================================================================

	//初期化
	protected override void OnSingletonAwake()
	{
		// Interception stays off until Enable is set.
		this.Enable = false;
	}

}
