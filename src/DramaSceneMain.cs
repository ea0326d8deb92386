using UnityEngine;

public class DramaSceneMain : SingletonBase<DramaSceneMain> {
	DramaPlayer	drama_player;

	protected	override	void OnSingletonAwake()
	{
		base.OnSingletonAwake();

		IsDone = false;

		// Panel fade off, so the drama starts as soon as loading ends.
		drama_player = SingletonBase<DramaDataManager>.Instance.InstantiateDrama();
		drama_player.do_panel_fade = false;
		if (SingletonBase<DramaDataManager>.Instance.m_is_before_rts)
		{
			// The fade out callback picks the next step: quest battle, or scene change.
			drama_player.eventFadeOut += OnFadeOut_StartRTS;
		}
		else
		{
			drama_player.eventFadeOut += OnFadeOut_ChangeScene;
		}
		// Screen starts fully black so the first scene fades in from black.
		drama_player.m_fade.SetColor(Color.black);
	}
	
	void	OnFadeOut_ChangeScene()
	{
		ChangeSceneParam param = SingletonBase<DramaDataManager>.Instance.m_change_scene_param;
		if (param != null)
		{
			// The "back" scene value goes to the previous scene rather than a named one.
			if (param.scene == "back")
			{
				SceneManager.BackScene (param.fadein, param.use_loading);
			}
			else
			{
				SceneManager.ChangeScene(param);
			}
		}

		// Cleared so a later drama does not reuse this scene change.
		SingletonBase<DramaDataManager>.Instance.m_change_scene_param = null;
		IsDone = true;
	}

	/// <summary>
	/// Called when [fade out_ start rts].
	/// </summary>
	void	OnFadeOut_StartRTS()
	{
		BtlStart.StartQuestBattle(QuestUtil.GetLastQuestId());
		IsDone = true;
	}

	/// <summary>
	/// This function is called when the MonoBehaviour will be destroyed.
	/// </summary>
	void	OnDestroy()
	{
		// Ending here releases assets even if the drama is cut off before its END command.
		drama_player.End();

		SingletonBase<DramaDataManager>.Instance.m_is_before_rts = false;

		SingletonBase<DramaDataManager>.Instance.m_change_scene_param = null;
	}
	
	/// <summary>
	/// Is the done.
	/// </summary>
	/// <value><c>true</c> if is done; otherwise, <c>false</c>.</value>
	public bool IsDone
	{
		get; private set;
	}


	void	SendMessageBack()
	{
		ApplicationQuitConfirmDialog.Open();
	}

}
