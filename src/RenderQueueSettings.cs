/*
 * Sets the render queue of every material on the listed renderers to m_BaseQueue plus that entry's
 * m_Priority. This runs once, in Start. Null entries, missing renderers and null materials are
 * skipped, and materials already at the target queue are left alone. BaseQueue, ManualSetting and
 * RendererQueue expose the serialized fields to other code, but changes made after Start take no
 * effect here.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("brilaTra/System/RenderQueueSettings")]
public class RenderQueueSettings : MonoBehaviour
{
	[HideInInspector]
	[SerializeField]
	private int m_BaseQueue = 0;

	[HideInInspector]
	[SerializeField]
	private bool  m_ManualSetting = false;

	/**
	 * @brief レンダラーキュー用構造体
	 */
	[System.Serializable]
	public class RenderQueue
	{
		public Renderer m_Renderer = null;	// Renderer
		/// <summary>
		/// Added to m_BaseQueue, e.g. a base of 3000 with a priority of -2 gives queue 2998.
		/// </summary>
		public int		m_Priority = 0;		// +-
	}

	[SerializeField]
	[HideInInspector]
	private List<RenderQueue> m_RendererQueue = new List<RenderQueue>();	// RendererQueueのリスト

//---------------------------------------------------------------------------------------------
// Get/Set
//---------------------------------------------------------------------------------------------
	
	/**
	 * @brief プロパティ:	BaseQueue
	 */
	public int BaseQueue
	{
		get { return( m_BaseQueue ); }
		set { m_BaseQueue = value; }
	}

	/**
	 * @brief プロパティ:	ManualSetting
	 */
	public bool ManualSetting
	{
		get { return( m_ManualSetting ); }
		set { m_ManualSetting = value; }
	}

	/**
	 * @brief プロパティ:	RenderQueueListを設定
	 */
	public List<RenderQueue> RendererQueue
	{
		get { return( m_RendererQueue ); }
		set { m_RendererQueue = value; }
	}


//---------------------------------------------------------------------------------------------
// Unity Function
//---------------------------------------------------------------------------------------------
	void Awake ()
	{
	}

	void Start()
	{
		// Entries are handled in list order and independently, so one renderer listed twice ends
		// with the later entry's queue.
		for (int i = 0; i < m_RendererQueue.Count; ++i) {
			RenderQueue rq = m_RendererQueue[i];
			if (rq == null) {
				continue;
			}

			Renderer renderer = rq.m_Renderer;

			// Rendererが存在しない場合、処理をスキップ
			if (renderer == null) {
				continue;
			}

			for (int j = 0; j < renderer.sharedMaterials.Length; ++j) {
				// Reading renderer.materials gives this renderer its own material instances, so
				// the queue change does not reach other renderers that share the material.
				Material mat = renderer.materials[j];

				if (mat == null) {
					continue;
				}

				// 設定済みのMaterialは処理をスキップ
				if (mat.renderQueue == m_BaseQueue + rq.m_Priority) {
					continue;
				}

				// 既存の設定を上書きするChangeRenderQueue
				mat.renderQueue = m_BaseQueue + rq.m_Priority;
			}
		}
	}

	void Update ()
	{
	
	}

	// Destoryのイベント
	void OnDestroy()
	{
		
	}
}
