/*
 * Drives the map's orthographic camera. Each frame it finds which area the screen shows and
 * retitles the map on a change, locks vertical panning at maximum zoom, and locks horizontal
 * panning when a single-area map is narrower than the screen. When the transform has changed, it
 * pulls the camera back inside bounds once motion has settled and no spring is running, then
 * refreshes hub positions.
 */
using UnityEngine;
public class MapCamera:GameCamera {
	private int m_map_area;
	public MapMain m_map_main;
	private float m_aspect;
	public MapCamera() {
	}
	public float GetAspect() {
		return m_aspect;
	}
	public override void Start() {
		m_aspect=(float)Screen.width/(float)Screen.height;
		// -1 means no area yet, so the first match in CalcMapBlock retitles the map.
		m_map_area=-1;
		base.Start();
	}
	public override void Update() {
		Vector3 screenMin;
		Vector3 screenMax;
		base.Update();
		CalcMapBlock();
		m_is_freeze_y=m_camera.orthographicSize==m_max_camera_size;
		if(m_map_main.m_map_func.GetAreaMax()==1&&m_bounds_one!=null) {
			screenMin=m_camera.WorldToScreenPoint(m_bounds_one[0].min);
			screenMax=m_camera.WorldToScreenPoint(m_bounds_one[0].max);
			m_is_freeze_x=screenMax.x-screenMin.x<Screen.width;
		}
	}
	void LateUpdate() {
		if(transform.hasChanged) {
			SpringPosition spring=GetComponent<SpringPosition>();
			if(m_momentum.magnitude<0.01f&&!m_pressed) {
				if(spring==null||!spring.enabled) {
					m_map_main.m_map_camera.ConstrainToBounds(true);
				}
			}
			m_map_main.m_map_func.UpdateHubPosition(false);
			transform.hasChanged=false;
		}
	}
	public override void OnDrag(Vector2 delta) {
		base.OnDrag(delta);
		if(!m_is_freeze_x) {
			Vector3 offset=CalculateConstrainOffset();
			// A rightward correction shrinks by 0.7 and is clamped at 0 unless the current area is
			// the last; for example 0.5 becomes 0. An area of -1 also counts as not last.
			if(offset.x>0&&m_map_area<m_map_main.m_map_func.GetAreaMax()-1) {
				offset.x-=0.7f;
				if(offset.x<0) {
					offset.x=0;
				}
			}
			if(offset.sqrMagnitude>1e-5f) {
				m_transform.position-=offset;
				m_momentum=Vector2.zero;
			}
		}
	}
	public override void OnPinchMove(Vector2 fingerPos1,Vector2 fingerPos2,float delta) {
		base.OnPinchMove(fingerPos1,fingerPos2,delta);
		m_map_main.m_map_func.UpdateHubPosition(false);
	}
	public void SetMapBlock(int map_area,float duraration=0.2f) {
		if(m_map_area!=map_area) {
			MoveHorizontal(m_bounds_one[map_area].center,m_transform.rotation,m_camera.orthographicSize,duraration,UITweener.Method.EaseInOut);
			// Resetting to -1 makes CalcMapBlock retitle the map once the move lands, even for the
			// same area.
			m_map_area=-1;
		}
	}
	private void CalcMapBlock() {
		Vector3 screenMin;
		Vector3 screenMax;
		for(int i=0;i<m_bounds_one.Length;i++) {
			screenMin=m_camera.WorldToScreenPoint(m_bounds_one[i].min);
			screenMax=m_camera.WorldToScreenPoint(m_bounds_one[i].max);
			float widthOnScreen=screenMax.x-screenMin.x;
			// A wider area counts when it covers the full screen width, and a narrower one when it
			// is wholly on screen; with several matches the last index is kept.
			if(widthOnScreen>Screen.width) {
				if(screenMin.x<=0&&screenMax.x>=Screen.width) {
					ChangeArea(i);
				}
			}else {
				if(screenMin.x>=0&&screenMax.x<=Screen.width) {
					ChangeArea(i);
				}
			}
		}
	}
	private void ChangeArea(int area) {
		if(m_map_area!=area) {
			m_map_area=area;
			m_map_main.m_map_func.ChangeAreaTitle(m_map_area);
		}
	}
}
