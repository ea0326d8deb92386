/*
 * Scene object that plays BGM, opens the user name window on singleton awake and sets isDone when
 * the window's eventFinished fires. A back message opens the quit confirmation dialog.
 */
using UnityEngine;


/// <summary>
/// シーンオブジェクト
/// バインドしてます
/// </summary>
public class UserNameInputMain : SceneObject
{
	public bool isDone { get; private set; }

	//メニューback
	void SendMessageBack()
	{
		ApplicationQuitConfirmDialog.Open();
	}

	protected override void OnSingletonAwake()
	{
		isDone = false;
		BgmManager.StartBGM("DRM_03");
		OpenUserNameInputWindow();
	}


	public override bool IsSceneLoadCompleted()
	{
		return true;
	}

	private void OpenUserNameInputWindow()
	{
		UserNameInputWindow userNameWindow = UserNameInputWindow.CreateAndOpen();
		userNameWindow.eventFinished += () =>
		{
			isDone = true;
		};

	}
}
