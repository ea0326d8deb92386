/*
 * A singleton busy indicator that shows either a connecting or a downloading graphic with a
 * localized message. Create puts the prefab into the system layer, and the singleton hook hides it
 * immediately. Activate sets the label and shows the spinner, and Deactivate hides it. The back
 * key stays locked while the object is enabled.
 */
using UnityEngine;

public class Spinner : SingletonBase<Spinner>
{
	#region Member

	public enum Msg
	{
		Connecting = 0,
		Downloading = 1,
		Loading = 2,
	}

	public UILabel		label;
	public GameObject	downloading_node;
	public GameObject	connecting_node;

	public Vector2 offset = new Vector2(-35, -35);

	#endregion

	#region Public methods

	/// <summary>
	/// Create
	/// </summary>
	public static void Create()
	{
		string prefab_path = "Assets/Resources/Prefabs/Interfaces/Common/spinner_icon.prefab";
		Transform parent = UIManager.GetAnchorTransform(PANEL_TYPE.UI_SYSTEM, UIAnchor.Side.Center);

		Object asset = ResourceLoader.Load(prefab_path);
		GameObject instantiated = (GameObject)Instantiate(asset);
		instantiated.transform.parent = parent;
		instantiated.transform.localScale = Vector3.one;

		// The offset is read from the existing singleton, not from the new copy.
		if(Instance != null)
		{
			instantiated.transform.localPosition = new Vector3(Instance.offset.x, Instance.offset.y);
		}
	}

	#endregion

    /// <summary>
    /// SingletonBase<Spinner>.Instance のアクセスは必ずこのメソッド内でしないと
    /// </summary>
	protected override void OnSingletonAwake()
    {
		base.OnSingletonAwake();
        // Starts hidden, so the spinner appears only after Activate.
        Deactivate();
    }

    protected override void OnSingletonDestroy()
    {
        base.OnSingletonDestroy();
    }

    void OnEnable()
        { StaticManager.LockBackKey(); }
    void OnDisable()
        { StaticManager.UnlockBackKey(); }

    public void SetMessage(Msg msg)
    {
        if (this.label != null)
        {
            if (Msg.Connecting == msg)
            {
                this.label.text = Localization.Get("CONNECTING");
            }
            else if (Msg.Downloading == msg)
            {
                this.label.text = Localization.Get("DOWNLOADING");
            }
            else if (Msg.Loading == msg)
            {
                this.label.text = Localization.Get("LOADING");
            }
        }
    }

    public void SetActive(bool sw, Msg msg)
    {
        Instance.gameObject.SetActive(sw);
        if (sw)
        {
            // Downloading shows the downloading node; every other message shows the connecting
            // node.
            if (Msg.Downloading == msg)
            {
                Instance.connecting_node.SetActive(false);
                Instance.downloading_node.SetActive(true);
            }
            else
            {
                Instance.connecting_node.SetActive(true);
                Instance.downloading_node.SetActive(false);
            }
        }
    }

    public static void Activate(Msg msg)
    {
		Instance.SetMessage(msg);
        Instance.SetActive(true, msg);
    }

    public static void Deactivate()
    {
		// Connecting only fills the argument; the message has no effect when hiding.
		Instance.SetActive(false, Msg.Connecting);
    }
}
