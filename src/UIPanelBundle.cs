/*
 * Tracks the depth range of the UIPanels under an object so UIManager can stack them, shifting
 * every panel when the base depth changes.
 */
using UnityEngine;

public class UIPanelBundle : MonoBehaviour {
	private int m_basis_depth;
	private int m_pre_basis_depth;

	public int BasisDepth
	{
		get { return m_basis_depth; }
	}

	public int Thickness
	{
		get; private set;
	}

	private void Awake()
	{
		m_basis_depth = 0;
		m_pre_basis_depth = 0;
		Thickness = 0;
	}

	//---------------------
	/// <summary>
	/// 深さの再算出
	/// </summary>
	/// <param name="basis_depth">深さの基準値</param>
	public void Calculate(int basis_depth)
	{
		m_pre_basis_depth = m_basis_depth;
		m_basis_depth = basis_depth;

		UIPanel[] panel = GetComponentsInChildren<UIPanel>(true);
		if (panel.Length == 0)
		{
			return;
		}
		
		//##############
		//引数の深さから、配下の深さを再設定し、現在の深さ状況から、深さの幅を考える
		int depth_low = m_basis_depth;
		int depth_high = m_basis_depth;

		foreach (UIPanel pan in panel)
		{
			// Shifting by the change from the previous base stops repeated calls from piling up.
			// Example: a base moving from 0 to 703 turns depths 0 and 2 into 703 and 705.
			pan.depth = pan.depth - m_pre_basis_depth + m_basis_depth;
			
			if (pan.depth < depth_low)
			{
				depth_low = pan.depth;
			}
			if (depth_high < pan.depth)
			{
				depth_high = pan.depth;
			}
		}

		// The span is inclusive, so 703 to 705 gives 3.
		Thickness = depth_high - depth_low + 1;
	}
}
