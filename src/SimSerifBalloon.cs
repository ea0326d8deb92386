/*
 * Speech balloon for sim characters, driven by a small state machine. Begin plays the pop
 * animation forward and, once it ends, types the text. A click after typing plays the animation in
 * reverse, then hides the balloon and sets IsFinished. Update runs the current wait step each
 * frame through m_proc.
 */
using System;
using UnityEngine;

public class SimSerifBalloon : TalkBox
{
    /// <summary>
    /// The balloon placed last by any instance; the next balloon's widgets are pushed above its
    /// depth.
    /// </summary>
    private static GameObject s_prev_balloon = null;
    public bool IsFinished { get; private set; }
    public Animation m_anim;
    public UITexture m_texture;

    string m_cach_text;
    Procedure m_proc = new Procedure();

    protected override void Awake()
    {
        gameObject.layer = (int)UILayer.NpcBalloonTyping;

        //  ウィジェットのコライダを作成する
        NGUITools.AddWidgetCollider(this.gameObject);

        // 待ち時間中が分からないので、完了フラグをデフォルトでtrueにしておく
        this.IsFinished = true;

        // Falls back to the Animation component on this object when none is assigned.
        if (this.m_anim == null)
            this.m_anim = this.animation;


        base.Awake();
    }

    void CalcDepth()
    {
        // 吹き出し同士が被らないように深度値を計算する
        if (s_prev_balloon != null)
        {
            int depth = NGUITools.CalculateNextDepth(s_prev_balloon);

            foreach (var widget in base.gameObject.GetComponentsInChildren<UIWidget>())
            {
                // Depth is added to the current values, so each Begin on the same balloon raises
                // it again.
                widget.depth += depth;
            }
        }

        s_prev_balloon = base.gameObject;
    }

	public void Begin(string text, CrewWork work) 
	{
		this.Begin(text);
		CrewTexture.AttachTo(m_texture, work.Visual, CrewTexture.Size.S, true);
	}

    public void Begin(string text)
    {
		transform.rotation = Quaternion.LookRotation(Camera.main.transform.forward);

		SetEnable(true);
	
        this.m_label.text = string.Empty;
        this.gameObject.SetActive(true);
        this.IsFinished = false;
        this.m_cach_text = text;

        var clip = this.m_anim.clip.name;
        this.m_anim[clip].speed = 1.0f;
        this.m_anim[clip].normalizedTime = 0.0f;
        this.m_anim.Play();
        this.m_proc.Func = this.WaitForAnimEnd_Begin;

        CalcDepth();
    }

    void WaitForAnimEnd_Begin()
    {
        if (this.m_anim.isPlaying)
            return;

        this.SetText(this.m_cach_text, true);
        this.m_proc.Func = null;
    }

	private void OnClick()
	{
		// Clicks while the text is typing or while an animation wait is pending are ignored.
		if (this.IsTyping)
			return;
		
		if (this.m_proc.Func != null)
			return;
		
		this.CloseBalloon();
	}

    void CloseBalloon()
    {
        var clip = this.m_anim.clip.name;
        // Playing the same clip at speed -1 from time 1 runs the pop animation backwards.
        this.m_anim[clip].speed = -1.0f;
        this.m_anim[clip].normalizedTime = 1.0f;
        this.m_anim.Play();
        this.m_proc.Func = this.WaitForAnimEnd_Finish;
    }

    void WaitForAnimEnd_Finish()
    {
        if (this.m_anim.isPlaying)
            return;

        this.SetText(string.Empty, false);
        this.gameObject.SetActive(false);
        this.IsFinished = true;
        this.m_proc.Func = null;
    }

    protected override void Update()
    {
        base.Update();
        this.m_proc.Execute();
    }

    public static SimSerifBalloon Create()
    {
        // Returns null if the prefab lacks this component.
        var prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/sim_serif_balloon.prefab");
     	var go = (GameObject)GameObject.Instantiate(prefab);
        return go.GetComponent<SimSerifBalloon>();
    }
}
