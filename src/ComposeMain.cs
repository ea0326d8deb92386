/*
 * Runs the compose scene. Start waits for the data tables, then creates the main panel, the top
 * bar and the select panel inside the "compose" UI group. It enters the TOP sequence and waits for
 * asset bundles before flagging the load finished and starting both panels. ChangeSeq switches
 * between TOP, TRAINING and EVOLVE, and both the back button and SendMessageBack route through it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComposeMain : SceneObject, Compose.IComposeSequenceManager
{
	ComposeTop m_top;
	ComposeSelect m_select;
	FullWindow m_window;

	public FullWindow TopBar
	{
		get { return m_window; }
	}
	public ComposeTop Top
	{
		get { return m_top; }
	}
	public ComposeSelect Select
	{
		get { return m_select; }
	}

	Compose.ComposeSeqence m_crnt_seq;

	bool m_load_finished = false;


	/// <summary>
	/// m_select must exist before ChangeSeq(TOP), because TOP closes the select panel.
	/// </summary>
	IEnumerator Start()
	{
		while (DataTableManager.IsLoading())
		{
			yield return null;
		}

		UIManager.BeginGroup("compose");
		// 合成部分作成
		GameObject main = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Compose/compose_main.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);
		m_top = main.GetComponent<ComposeTop>();

		// トップバー(戻るボタンなど)
		m_window = FullWindow.Create();
		m_window.BgVisible = false;
		m_window.CloseButtonDelegate = OnWindowBackButtonClicked;

		Transform top_parent = UIManager.GetAnchorTransform(PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);
		m_window.transform.parent = top_parent;
		// スケールが違うので・・・
		m_window.transform.localScale = Vector3.one;
		m_window.gameObject.name = "compose_top_bar";
		UIManager.Manage(m_window.gameObject, true);

		// 選択部分作成
		GameObject select = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Compose/compose_select.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);
		m_select = select.GetComponent<ComposeSelect>();

		ChangeSeq(Compose.ComposeSeqence.TOP);

	

		// イメージ読み込みまち
		while (!AssetBundleManager.IsDone)
		{
			yield return null;
		}

		// IsSceneLoadCompleted returns true from here; the panels get OnBeginScene one frame
		// later.
		m_load_finished = true;


		yield return null;

		m_top.OnBeginScene(this);
		m_select.OnBeginScene(this);

		UIManager.EndGroup();

		StaticManager.Push(this.gameObject);
	}

	void OnDestroy()
	{
		StaticManager.Pop(this.gameObject);
	}
	public static HeroIcon InstantiateHeroButton(Transform parent)
	{
		HeroIcon icon = HeroIcon.Create();
		GameObject bt = icon.gameObject;
		bt.transform.parent = parent;
		bt.transform.localScale = Vector3.one;
		bt.transform.localPosition = Vector3.zero;
		return icon;
	}

	void OnWindowBackButtonClicked(GameObject go)
	{
		switch (m_crnt_seq)
		{
			case Compose.ComposeSeqence.TOP:
				SceneManager.BackScene();
				break;
			case Compose.ComposeSeqence.EVOLVE:
				ChangeSeq(Compose.ComposeSeqence.TOP);
				break;
			case Compose.ComposeSeqence.TRAINING:
				ChangeSeq(Compose.ComposeSeqence.TOP);
				break;
		}
	}
	/// <summary>
	/// During the SIM_Training tutorial, this opens the quit confirmation. Otherwise it acts as the
	/// back button when that button is enabled, and passes the message to the select panel when it
	/// is not.
	/// </summary>
	void SendMessageBack()
	{
		if (TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_Training))
		{
            ApplicationQuitConfirmDialog.Open();
			return;
		}

		if (TopBar.m_close_button.GetComponent<UIButton>().isEnabled)
		{
			OnWindowBackButtonClicked(null);
			return;
		}

		m_select.SendMessageBack();
	}
	#region Sequence
	public override bool IsSceneLoadCompleted()
	{
		return m_load_finished;
	}

	public void ChangeSeq(Compose.ComposeSeqence seq)
	{
		switch (seq)
		{
			case Compose.ComposeSeqence.TOP:
				// Leaving for TOP is aborted, and m_crnt_seq is left unchanged, when the select
				// panel refuses to close.
				if (!m_select.Close())
				{
					return;
				}

				m_top.PlayAnim(true);
				break;

			case Compose.ComposeSeqence.TRAINING:
				m_top.PlayAnim(false);
				m_select.Open(ComposeSelectType.Training, this);
				break;
			case Compose.ComposeSeqence.EVOLVE:
				m_top.PlayAnim(false);
				m_select.Open(ComposeSelectType.Evolve, this);
				break;
		}

		m_crnt_seq = seq;
	}
	#endregion
}
