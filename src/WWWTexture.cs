using UnityEngine;

/// <summary>
/// WWWTexture is a MonoBehavior to download the texture from the string path.
/// The result will be keep the picture for other scrips.
/// </summary>

public class WWWTexture : MonoBehaviour {
	private Procedure m_proc = new Procedure();
	private string m_url = "http://203.0.113.23/contents/banner/";

	[SerializeField]
	protected UITexture m_texture;	// set the mainTexture of UITexture

	bool is_done;
	Texture2D m_texture2d;
	WWW m_www;

	public bool IsDone{
		get{ return is_done; }
	}

	public Texture2D Texture{
		get{ return m_texture2d; }
	}

	void OnDestroy(){
		if(m_texture2d != null){
			Destroy(m_texture2d);
		}
	}

	public void SetUrl(string url){
		m_url = url;
	}

	/// <summary>
	/// The download starts here, and Update then polls WaitForLoad each frame until it completes.
	/// </summary>
	public void StartDownLoad(string file_name){
		is_done = false;

		// add the png postfix to file name.
		if(!file_name.EndsWith(".png")){
			file_name += ".png";
		}

		// connect the url with the file name.
		m_www = new WWW(m_url + file_name);

		// wait for loading.
		m_proc.Func = WaitForLoad;
		enabled = true;
	}

	void WaitForLoad(){
		if(!m_www.isDone){
			return;
		}

		// no error
		if(m_www.error == null){
			// textureNonReadable saves memory, but it leaves the pixels unreadable from script.
			m_texture2d = m_www.textureNonReadable;
			m_www.Dispose();
			if(m_texture != null){
				m_texture.mainTexture = m_texture2d;
			}
		}
		// is_done is also set on an error, so callers do not wait forever.
		is_done = true;

		// stop wait for loading.
		m_proc.Func = null;
		// Disabling the component stops Update; a later StartDownLoad enables it again.
		enabled = false;
	}

	void Update(){
		m_proc.Execute();
	}
}
