/*
 * Waits each frame until the legacy Animation stops playing, then destroys its own GameObject and
 * clears the procedure so nothing more runs.
 */
using UnityEngine;

/// <summary>
/// 画像リソース獲得アニメ
/// </summary>
public class CollectResourceAnimation : MonoBehaviour
{
	private Procedure m_proc = new Procedure();

	private void Awake()
	{
		m_proc.Func = this.WaitPlayAnim;
	}

	private void Update()
	{
		m_proc.Execute();
	}

	private void WaitPlayAnim()
	{
		if(animation.isPlaying == true) {
			return;
		}

		Destroy(gameObject);
		m_proc.Func = null;
	}
}
