/*
 * Describes one course between two hub indices as a curve with start, control and end points,
 * serializes those values, and builds its line objects from a prefab. Load copies the curve into
 * all three Bezier lines and then applies the enabled state. That state is held in memory only and
 * can be set by Enable before Load runs. SetLineRate grows the main line and makes the dimmed line
 * trail behind it.
 */
using UnityEngine;
public class MapCourse:BinaryData {
	public int m_start;
	public int m_end;
	public Vector2 m_start_v;
	public Vector2 m_control_v;
	public Vector2 m_end_v;
	public MapCourseContainer m_container;
	private bool m_enable;
	public GameObject m_gameobject;
	public MapCourse() {
	}
	public MapCourse(int start_,int end_,Vector2 start_v_,Vector2 control_v_,Vector2 end_v_) {
		m_start=start_;
		m_end=end_;
		m_start_v=start_v_;
		m_control_v=control_v_;
		m_end_v=end_v_;
		m_enable=false;
	}
	public void Clear() {
		m_enable=false;
	}
	public override void TextWrite(TextWriter tw) {
		// The write order must match TextRead: two ints, then x and y of start, control and end.
		tw.WriteInt32(m_start);
		tw.WriteInt32(m_end);
		tw.WriteFloat(m_start_v.x);
		tw.WriteFloat(m_start_v.y);
		tw.WriteFloat(m_control_v.x);
		tw.WriteFloat(m_control_v.y);
		tw.WriteFloat(m_end_v.x);
		tw.WriteFloat(m_end_v.y);
	}
	public override void TextRead(TextReader tr) {
		m_start=tr.ReadInt32();
		m_end=tr.ReadInt32();
		m_start_v.x=tr.ReadFloat();
		m_start_v.y=tr.ReadFloat();
		m_control_v.x=tr.ReadFloat();
		m_control_v.y=tr.ReadFloat();
		m_end_v.x=tr.ReadFloat();
		m_end_v.y=tr.ReadFloat();
	}
	public void SetObjectToBezier(BezierLine line,Vector2 start_v_,Vector2 control_v_,Vector2 end_v_) {
		line.m_start_v=start_v_;
		line.m_controll_v=control_v_;
		line.m_end_v=end_v_;
		line.m_is_position_fixed=true;
		line.MeshChanged();
		line.SamplesChanged();
	}
	public void Load(GameObject obj,Transform parent) {
		m_gameobject=SceneManager.Instantiate(obj) as GameObject;
		Transform courseTransform=m_gameobject.transform;
		courseTransform.parent=parent;
		courseTransform.localPosition=new Vector3(0,0,0);
		courseTransform.localScale=new Vector3(1,1,1);
		m_container=m_gameobject.GetComponent<MapCourseContainer>();
		SetObjectToBezier(m_container.m_line_bezier,m_start_v,m_control_v,m_end_v);
		SetObjectToBezier(m_container.m_line_off_bezier,m_start_v,m_control_v,m_end_v);
		SetObjectToBezier(m_container.m_line_eff_bezier,m_start_v,m_control_v,m_end_v);
		if(m_enable) {
			Enable();
		}else {
			Disable();
		}
	}
	public void EnableLine() {
		m_container.m_line.SetActive(true);
		m_container.m_line_off.SetActive(true);
		SetLineRate(0);
	}
	public void Disable() {
		m_container.m_line.SetActive(false);
		m_container.m_line_eff.SetActive(false);
	}
	public void Enable() {
		// A null container means Load has not run yet; the flag is still set, so Load later shows
		// the line. Disable, EnableLine and Activate need Load to have run first.
		if(m_container!=null) {
			m_container.m_line.SetActive(true);
			m_container.m_line_eff.SetActive(false);
			m_container.m_line_off.SetActive(false);
			m_container.m_line_bezier.MaxRate=1.0f;
		}
		m_enable=true;
	}
	public void Activate() {
		Enable();
		m_container.m_line_eff.SetActive(true);
		m_container.m_line_animation.Play();
	}
	public bool GetActive() {
		return m_enable;
	}
	public void SetLineRate(float rate) {
		float a;
		m_container.m_line_bezier.MaxRate=rate;
		// The dimmed line starts 0.05 behind the main one; for example, rate 0.3 gives 0.25 and
		// rate 0.02 gives 0.
		a=rate-0.05f;
		if(a<0) {
			a=0;
		}
		m_container.m_line_off_bezier.MinRate=a;
		// At full rate the dimmed line is hidden.
		if(rate>=1.0f) {
			m_container.m_line_off.SetActive(false);
		}
	}
	public Vector2 GetLineEnd() {
		return m_container.m_line_bezier.m_endpoint;
	}
	public int GetStartIndex() {
		return m_start;
	}
	public int GetEndIndex() {
		return m_end;
	}
}
