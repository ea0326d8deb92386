/*
 * Sets the UIRoot's manual height on Awake from the configured entry whose aspect ratio is closest
 * to the screen's. With no entries the height is left as it is.
 */
using System;
using UnityEngine;

public class UIRootHelper : MonoBehaviour {
	[Serializable]
	private class AspectRatioData {
		[SerializeField]
		private int m_width;

		[SerializeField]
		private int m_height;

		[SerializeField]
		private int m_manual_height;

		public float AspectRatio {
			get {
				return UIRootHelper.CalcAspectRatio(m_width, m_height);
			}
		}

		public int ManualHeight {
			get {
				return m_manual_height;
			}
		}
	}

	[SerializeField]
	private AspectRatioData[] m_aspect_datas;

	private void Awake()
	{
		SetManualHeight();
	}

	//--------------------------------
	// - セッター
	//--------------------------------
	private void SetManualHeight()
	{
		int height = CalcManualHeight();
		// Only positive heights are applied, so the -1 returned for missing or empty data leaves
		// the root unchanged.
		if (height > 0)
		{
			UIRoot root = GetComponent<UIRoot>();
			root.manualHeight = height;
		}
	}

	//--------------------------------
	// - private関数
	//--------------------------------
	private int CalcManualHeight()
	{
		if (m_aspect_datas != null)
		{
			// 現在設定しているスクリーンサイズのアスペクト比
			float pre = CalcAspectRatio(Screen.width, Screen.height);

			float prev_diff = float.MaxValue;
			int height = -1;
			foreach (AspectRatioData d in m_aspect_datas)
			{
				// アスペクト比の絶対値を取り、設定ファイルのアスペクト比と一番近い値を探す
				float diff = Mathf.Abs(pre - d.AspectRatio);
				// The strict comparison keeps the first of equally close entries. Example: a
				// 1136x640 screen gives 1.775, which is nearer a 16:9 entry at 1.778 than a 4:3
				// entry at 1.333.
				if (diff < prev_diff)
				{
					prev_diff = diff;
					height = d.ManualHeight;
				}
			}
			
			return height;
		}
		return -1;
	}

	//--------------------------------
	// - static関数
	//--------------------------------
	// アスペクト比の計算
	private static float CalcAspectRatio(int width, int height)
	{
		return (float)width / (float)height;
	}
}
