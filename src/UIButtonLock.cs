/*
 * Locks or unlocks a button by a rule that each subclass's Apply decides. One subclass needs a
 * quest to be present in the user's quest data, the other a server-side function switch.
 * ApplyButonState sets the collider, the two child groups and the reason label, and Start applies
 * the rule once.
 */
using UnityEngine;
using UnityEngine.Serialization;


public abstract class UIButtonLock : MonoBehaviour
{
	#region Editor settings
	
	public Transform	activateChildrenWhenLock;
	public Transform	inactivateChildrenWhenLock;
	public UILabel		lockReasonLabel;
	public BoxCollider	buttonCollider;
	
	#endregion Editor settings
	
	
	#region MonoBehaviour functions
	
	protected virtual void Awake()
	{
		if (buttonCollider == null)
		{
			// Falls back to the first BoxCollider on this object or its children.
			buttonCollider = gameObject.GetComponentInChildren<BoxCollider>();
		}
	}
	
	protected virtual void Start()
	{
		this.Apply();
	}
	
	protected virtual void OnDestroy()
	{
	}
	
	#endregion MonoBehaviour functions

	#region Private Method

	protected BoxCollider m_tap_detector;

	protected void ApplyButonState(bool unlock, string reason_text = "")
	{
		buttonCollider.enabled = unlock;

		if(activateChildrenWhenLock != null)
			activateChildrenWhenLock.gameObject.SetActive(!unlock);
		
		if (inactivateChildrenWhenLock != null)
			inactivateChildrenWhenLock.gameObject.SetActive(unlock);

		// While the button is locked, a second BoxCollider sized like the button is added to this
		// object, so taps can still land on it. It is added only once and removed again on unlock.
		if (!buttonCollider.enabled)
		{
			if(m_tap_detector == null)
			{
				m_tap_detector = gameObject.AddComponent<BoxCollider>();
				m_tap_detector.size = buttonCollider.size;
			}
		}
		else
		{
			if (m_tap_detector != null)
			{
				GameObject.Destroy(m_tap_detector);
				m_tap_detector = null;
			}
		}

		if (lockReasonLabel != null)
		{
			lockReasonLabel.text = reason_text;
		}
	}

	#endregion

	#region Abstract

	public abstract void Apply();

	#endregion
}

public class UIButtonLock_Quest : UIButtonLock
{
	#region Public settings
	public int unlockTriggerQuestId;
	#endregion
	
	#region Public Method

	public void SetUnlockTriggerQuestId(int quest_id)
	{
		unlockTriggerQuestId = quest_id;
	}

	#endregion

    #region Overridden abstract Method

	public override void Apply()
	{
		// Unlocks once the quest id is a key in the user's quest data.
		bool unlock = UserDataManager.Quests.ContainsKey(unlockTriggerQuestId);

        this.ApplyButonState(unlock, string.Empty);
    }

	private void OnClick()
	{
		DialogMessage.Open(DIALOG_KIND.TUTORIAL_LOCK, null, null);
	}

	#endregion
}

public class UIButtonLock_ServerLock : UIButtonLock
{
	#region Public param

	public GameFunction.EnableType type;

	#endregion

	#region Overridden abstract Method

	public override void Apply()
	{
		var enable = GameFunction.IsEnabled(type);
		// The reason text is passed even when the function is enabled.
		string lockReason = Localization.Get("SERVER_LOCK");
		this.ApplyButonState(enable, lockReason);
	}

	private void OnClick()
	{
		DialogMessage.Open(DIALOG_KIND.SERVER_LOCK, null, null);
	}

	#endregion
}
