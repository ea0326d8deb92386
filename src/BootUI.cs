/*
 * Shows the boot loading screen. Each frame, LoadProgress reads the data-check, download and load
 * singletons and chooses what the progress bar, size text, caption and cancel button show, and
 * lowers the frame rate while downloading. BootMain calls EnableFadeTween to fade the screen in
 * and start the loading animation. FadeOut, registered with SceneManager, waits for the "sim"
 * scene, plays the animation backwards while fading out, then fades the background and destroys
 * the object.
 */
using System.Collections;
using UnityEngine;

public class BootUI : MonoBehaviour {

	/// <summary>
	/// The remaining time appears only after 5 seconds of downloading and is recalculated at most
	/// once per 1-second sample.
	/// </summary>
	const float START_TIME = 5.0f;
	const float SAMPLE_TIME = 1.0f;

	public Animation m_loading_anime;
	
	public TweenAlpha		m_fade_tween;
	public UIProgressBar	m_progress;
	public UILabel			m_progress_text;
	public UILabel			m_loading_caption;

	public UIEventListener	m_cancel;

	public Tips				m_tips;
	public GameObject		m_bg;

	//============================================================
	// インスタンス.
	//============================================================
	public static BootUI Instance = null;

	private float	m_total_time;
	private float	m_sample_time;
	/// <summary>
	/// Progress already reported when this UI woke, subtracted so the rate covers only what was
	/// fetched while it was showing.
	/// </summary>
	private float	m_start_loaded_size;
	private float	m_remain_time;
	private bool	m_fading;

	// フェードが定義でルートのアルファの状態をEnableにする
	public void EnableFadeTween()
	{
		// Acts only while the fade value is still 0, so later calls do not restart the loading
		// animation.
		if(m_fade_tween.value == 0.0f)
		{
			m_fade_tween.enabled = true;
			m_tips.enabled		 = true;
			
			//LOADINGアニメーション開始
			m_loading_anime[m_loading_anime.clip.name].time = 0;
			m_loading_anime[m_loading_anime.clip.name].speed = 1;
			m_loading_anime.Play();
		}
	}

	private void Awake()
	{
		if(m_loading_anime)
		{
			// The clip is started paused at its first frame (speed 0); EnableFadeTween later sets
			// speed 1.
			m_loading_anime[m_loading_anime.clip.name].time = 0;
			m_loading_anime[m_loading_anime.clip.name].speed = 0;
			m_loading_anime.Play();
		}
		m_start_loaded_size = AssetBundleDownload.Instance.GetProgressFileSize();
		// The cancel button stays hidden until a cancellable download is running.
		m_cancel.gameObject.SetActive(false);
		m_cancel.onClick = CancelDownload;

		if(m_tips)
		{
			m_tips.enabled = false;
		}

		Instance = this;
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	void Update()
	{
		LoadProgress();
	}

	//============================================================
	// ダウンロードのキャンセル.
	//============================================================
	private void CancelDownload(GameObject go)
	{
		AssetBundleDownload.Instance.Abort();
	}

	private void LoadProgress()
	{
		float total_size = AssetBundleDownload.Instance.TotalSize + AssetBundleLoad.Instance.TotalSize;
		float loaded_size = AssetBundleDownload.Instance.GetProgressFileSize() + AssetBundleLoad.Instance.GetProgressFileSize();
		float progress = loaded_size / total_size;

		// While the data check is incomplete, its own progress replaces the size-based fraction
		// and no size text is shown.
		if(!AssetBundleData.Instance.IsComplete)
		{
			m_progress_text.gameObject.SetActive(false);
			m_progress.gameObject.SetActive(true);
			progress = AssetBundleData.Instance.Progress;
			m_loading_caption.text = Localization.Get("DOWNLOAD_CHECK_PROGRESS");
		}
		//ダウンロード中.
		else if(AssetBundleDownload.Instance.IsDownload)
		{
			m_sample_time += Time.deltaTime;
			m_total_time += Time.deltaTime;

			//プログレスバーがある程度動いたら残り時間を表示する.
			if(m_total_time > START_TIME && m_sample_time > SAMPLE_TIME && loaded_size > 0)
			{
				// Elapsed time per unit fetched since wake, times the size left, plus 0.02 s per
				// current count, with a 1 s floor. Example: 10 s elapsed, start 0, loaded 20,
				// total 100 gives 10/20*80 = 40; a count of 50 adds 1, so 41 s.
				m_remain_time = (m_total_time / (loaded_size - m_start_loaded_size)) * (total_size - loaded_size);
				m_remain_time += 0.02f * AssetBundleDownload.Instance.GetCurrentCount();
				if(m_remain_time < 1.0f)
				{
					m_remain_time = 1.0f;
				}
				
				m_sample_time = 0.0f;
			}
			string total_size_string = DownloadMain.ConvertFileSize(total_size);
			string loaded_size_string = DownloadMain.ConvertFileSize(loaded_size);
			m_progress_text.text = loaded_size_string + " / " + total_size_string;

			m_progress_text.gameObject.SetActive(true);
			m_progress.gameObject.SetActive(true);
			m_loading_caption.text = Localization.Get("DOWNLOAD_PROGRESS") + " " + ((m_remain_time > 0.0f) ? (SimFunc.GetTimeString((int)m_remain_time)) : (string.Empty));
			// Cancel shows only while a non-tutorial DownloadMain exists and is not done.
			if(SingletonBase<DownloadMain>.Instance != null && !SingletonBase<DownloadMain>.Instance.isDone && !SingletonBase<DownloadMain>.Instance.isTutorialDownload)
			{
				m_cancel.gameObject.SetActive(true);
			}
			else
			{
				m_cancel.gameObject.SetActive(false);
			}
			// Downloads run at 10 frames per second unless FadeOut has begun; the load and idle
			// branches restore 60.
			if(!m_fading)
			{
				Application.targetFrameRate = 10;
			}
		}
		else if(AssetBundleLoad.Instance.IsLoad)
		{
			m_progress_text.text = string.Empty;
			m_progress_text.gameObject.SetActive(true);
			m_progress.gameObject.SetActive(true);
			m_loading_caption.text = Localization.Get("LOAD_PROGRESS");
			m_cancel.gameObject.SetActive(false);
			Application.targetFrameRate = 60;
		}
		else
		{
			m_sample_time = 0.0f;
			m_progress_text.gameObject.SetActive(false);
			m_progress.gameObject.SetActive(false);
			m_cancel.gameObject.SetActive(false);
			m_loading_caption.text = string.Empty;
			Application.targetFrameRate = 60;
		}

		m_progress.value = progress;
	}

	public void FadeOut()
	{
		SceneManager.RemoveLoadedSceneDelegate(FadeOut);
		m_fading = true;
		Application.targetFrameRate = 60;
		StartCoroutine(this.WaitChangeScene());
	}

	private IEnumerator WaitChangeScene()
	{
		GameObject scene = null;

		while(scene == null)
		{
			scene = SceneManager.GetSceneObject("sim");
			yield return null;
		}

		SceneObject scene_object = scene.GetComponent<SceneObject>();

		while(!scene_object.IsSceneLoadCompleted())
		{
			yield return null;
		}

		// Waits two more frames after the scene reports loaded before the fade-out starts.
		yield return null;
		yield return null;
		
		//LOADINGアニメーション終了フェードアウト開始
		m_loading_anime[m_loading_anime.clip.name].time = m_loading_anime.clip.length;
		m_loading_anime[m_loading_anime.clip.name].speed = -1;
		m_loading_anime.Play();
		m_fade_tween.PlayReverse();
		while (m_loading_anime.IsPlaying(m_loading_anime.clip.name) || m_fade_tween.enabled)
		{
			yield return null;
		}
		
		Application.targetFrameRate = 60;

		m_fade_tween.gameObject.SetActive(false);
		m_tips.gameObject.SetActive(false);

		// The background fades from 1 to 0 over 0.5 s, ignoring time scale, and the whole UI
		// destroys itself when that tween finishes.
		TweenAlpha ta = TweenAlpha.Begin(m_bg, 0.5f, 0.0f);
		ta.value = 1.0f;
		ta.SetStartToCurrentValue();
		ta.ignoreTimeScale = true;
		ta.onFinished.Add(new EventDelegate(delegate ()
		{
			GameObject.Destroy(this.gameObject);
		}
		));
	}
}
