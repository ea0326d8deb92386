/*
 * Shows explanation pictures from asset bundles in an NGUI scroll view, with left and right paging
 * buttons and an OK button that closes it. Create instantiates the prefab, and SetPictures
 * prefixes the paths and starts the bundle load. Once AssetBundleManager reports done, Apply puts
 * the first picture into the original texture and registers it. Button paging goes through
 * SendPage, and both button clicks and drag-centering end in SetButtonsActive, which turns the
 * centered object back into an index through m_indices. Closing raises eventClosed and destroys
 * the object, and OnDestroy pops the StaticManager entry and unloads the bundles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PictureExplanation : MonoBehaviour
{
	public event System.Action eventClosed;

	[SerializeField]
	private UIScrollView 		scrollView		= null;

	[SerializeField]
	private UIGrid 				grid			= null;

	[SerializeField]
	private	UICenterOnChild 	centering		= null;

	[SerializeField]
	private UITexture 			original		= null;

	[SerializeField]
	private UIEventListener 	left			= null;

	[SerializeField]
	private UIEventListener 	right			= null;
	
	[SerializeField]
	private UIEventListener 	ok				= null;

	[SerializeField]
	private BoxCollider 		tapDetector		= null;

	/// <summary>
	/// Non-null once SetPictures has run; Unload uses it to release the same paths that were
	/// loaded.
	/// </summary>
	private string[] 			m_pict_paths	= null;

	private int 				m_currentIndex	= 0;

	/// <summary>
	/// Maps a page GameObject's instance ID to its position in m_ui_textures, so the centered
	/// object reported by UICenterOnChild can be turned back into a page index.
	/// </summary>
	private Dictionary<int, int> 		m_indices		= new Dictionary<int, int>();

	private List<UITexture> 			m_ui_textures	= new List<UITexture>();


	/************************************/
	void Awake()
	{
		left.onClick	= OnClick_Paging;
		right.onClick	= OnClick_Paging;
		ok.onClick		= OnClick_Ok;
		centering.onPageSend = OnPageSend;
		scrollView.restrictWithinPanel = true;
		scrollView.disableDragIfFits = true;
		// Gives one grid cell per screen width in pixels, so each page spans the screen
		// horizontally.
		grid.cellWidth = Screen.width;
	}

	/****************************************/
	void OnDestroy()
	{
		StaticManager.Pop(gameObject);
		Unload();
	}

	/**************************************/
	public void SetPictures(params string[] paths)
	{
		// On a second call, this releases the previous bundles and page list before the new set is
		// loaded.
		if(m_pict_paths != null)
		{
			Unload();
			m_ui_textures.Clear();
		}
		for(int i=0; i<paths.Length; ++i)
		{
			// Writes into the caller's array: when an explicit array is passed, its elements
			// afterwards hold the prefixed paths.
			paths[i] = "Assets/Download/Textures/Explain/TW/" + paths[i];
		}
		m_pict_paths = paths;
		StartCoroutine(WaitForLoad(paths));
	}

	/****************************************/
	void Unload()
	{
		if(m_pict_paths != null)
		{
			AssetBundleManager.UnloadFile(m_pict_paths);
		}
	}

	/**************************************/
	IEnumerator WaitForLoad(string[] paths)
	{
		AssetBundleManager.LoadFile(paths, false);
		// Polls once per frame; Apply runs only after the loader reports done.
		while(AssetBundleManager.IsDone == false)
		{
			yield return null;
		}
		Apply();
	}

	/**************************************/
	void Apply()
	{
		UITexture utexture = original.GetComponent<UITexture>();
		// Only the first path is shown, in the existing original texture, which gets index 0 on
		// the first load.
		utexture.mainTexture = (Texture2D)ResourceLoader.Load(m_pict_paths[0]);
		m_ui_textures.Add(utexture);
		m_indices[utexture.gameObject.GetInstanceID()] = m_ui_textures.Count - 1;
		StartCoroutine(WaitForTapInterval());
	}

	/********************************************/
	void SendPage(int send_amount, bool do_center_on = true)
	{
		m_currentIndex += send_amount;
		// Keeps the index inside the loaded pages. For example, index 0 with send_amount -1
		// becomes -1 and is clamped back to 0, which then hides the left button.
		m_currentIndex = Mathf.Clamp(m_currentIndex, 0, m_ui_textures.Count-1);
		if(m_currentIndex-1 < 0)
		{
			SetGameObjectActive(left.gameObject, false);
		}
		else if(m_ui_textures.Count <= m_currentIndex)
		{
			SetGameObjectActive(right.gameObject, false);
		}
		// OnPageSend passes false because the centering component has already moved to that page.
		if(do_center_on)
		{
			UITexture utex = m_ui_textures[m_currentIndex];
			centering.CenterOn(utex.transform);
		}
		SetButtonsActive();
	}
	
	/*****************************************/
	void SetButtonsActive()
	{
		if(centering.centeredObject == null)
		{
			return;
		}
		// Throws KeyNotFoundException if the centered object was never registered in Apply.
		m_currentIndex = m_indices[centering.centeredObject.GetInstanceID()];

		// A single page leaves nothing to page through, so the OK button is hidden and closing is
		// left to the tap detector.
		if(m_ui_textures.Count < 2)
		{
			SetGameObjectActive(ok.gameObject, false);
			StartCoroutine(WaitForTapInterval());
			return;
		}
		if(m_currentIndex == 0)
		{
			SetGameObjectActive(right.gameObject, true);
			SetGameObjectActive(left.gameObject, false);
			SetGameObjectActive(ok.gameObject, false);
		}
		else if(m_currentIndex == m_indices.Count-1)
		{
			SetGameObjectActive(right.gameObject, false);
			SetGameObjectActive(left.gameObject, true);
			SetGameObjectActive(ok.gameObject, true);
		}
		else
		{
			SetGameObjectActive(right.gameObject, true);
			SetGameObjectActive(left.gameObject, true);
			SetGameObjectActive(ok.gameObject, false);
		}
	}

	/************************************/
	void SetGameObjectActive(GameObject target, bool sw)
	{
		// Skips SetActive when the object is already in the requested state.
		if(target.activeSelf != sw)
		{
			target.SetActive(sw);
		}
	}

	/**********************************************/
	IEnumerator WaitForTapInterval()
	{
		// Any tap on the detector collider closes the view just like OK; this also pushes the
		// object onto StaticManager, which OnDestroy pops.
		UIEventListener listner = UIEventListener.Get(tapDetector.gameObject);
		listner.onClick = OnClick_Ok;
		StaticManager.Push(gameObject);
		yield break;
	}

	/********************************************/
	void OnPageSend(int to_page)
	{
		// Converts the absolute page from the centering component into a relative step; for
		// example, current 1 and to_page 3 give 2.
		int send_amount = to_page - m_currentIndex;
		SendPage(send_amount, false);
	}

	/**************************************/
	void OnClick_Paging(GameObject go)
	{
		SeManager.PlaySelect();
		// Buttons are told apart by GameObject name; any other name only plays the sound.
		if(go.name == "left")
		{
			SendPage(-1);
		}
		else if(go.name == "right")
		{
			SendPage(1);
		}
	}

	/************************************/
	void OnClick_Ok(GameObject go)
	{
		SeManager.PlaySelect();
		if(eventClosed != null)
		{
			eventClosed();
		}
		// Destruction leads to OnDestroy, which pops StaticManager and unloads the bundles.
		Destroy();
	}

	/********************************/
	void SendMessageBack()
	{
		// OnClick_Ok ignores its argument, so null is accepted.
		OnClick_Ok(null);
	}

	/***********************************/
	public void	Destroy()
	{
		UIManager.DestroyUIObject(gameObject);
	}

	/*****************************************/
	public static PictureExplanation Create()
	{
		// Places the prefab on the dialog panel layer; the caller must still call SetPictures.
		GameObject go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Tutorial/tutorial_explanation.prefab", PANEL_TYPE.UI_DIALOG);
		return go.GetComponent<PictureExplanation>();
	}
}
