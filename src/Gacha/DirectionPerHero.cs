/*
 * Groups the objects shown for one hero in a gacha scene: the animation root, the model, its
 * material switcher and a list of effect objects. Callers use it to register all their animations
 * with a frame skipper, to toggle them together, and to destroy them.
 */
namespace Gacha
{
	public class DirectionPerHero
	{
		public SvUserHeroData m_hero_data;
		public SvUnlockData m_unlock_data;
		public UnityEngine.GameObject m_anim_root;
		public UnityEngine.GameObject m_model;
		public CharaMaterialSwitcher m_mat;
		public System.Collections.Generic.List<UnityEngine.GameObject> m_effect = new System.Collections.Generic.List<UnityEngine.GameObject>();
		
		/// <summary>
		/// Registers the root's animation, the model's animation and every animation under each
		/// effect object, including inactive children, with the skipper.
		/// </summary>
		public void AddSkipAnimation(ref AnimationFrameSkipper skipper)
		{
			skipper.AddAnimation(m_anim_root.GetComponent<UnityEngine.Animation>());
			skipper.AddAnimation(m_model.animation);
			m_model.animation.enabled = true;
			
			// The referense is lost, you should accedd animation component again.
			m_anim_root.animation.enabled = false;
			// Toggling the root animation off and then on again re-enables it after the component
			// was fetched again.
			m_anim_root.animation.enabled = true;
			
			foreach (UnityEngine.GameObject obj in m_effect)
			{
				skipper.AddAnimation(obj.GetComponentsInChildren<UnityEngine.Animation>(true));
			}
		}
		
		/// <summary>
		/// Destroys the material switcher, model, root and each effect object, but does not empty
		/// m_effect.
		/// </summary>
		public void Destroy()
		{
			UnityEngine.Object.DestroyObject(m_mat);
			UnityEngine.Object.Destroy(m_model);
			UnityEngine.Object.Destroy(m_anim_root);
			
			for(int i=0; i < m_effect.Count; ++i)
			{
				UnityEngine.Object.Destroy(m_effect[i]);
			}
		}
		
		public void Activate(bool sw)
		{
			// Only m_model is null-checked; the root and the effects are toggled whenever a model
			// exists.
			if(null != m_model)
			{
				m_model.SetActive(sw);
				m_anim_root.SetActive(sw);
				
				foreach(UnityEngine.GameObject obj in m_effect)
				{
					obj.SetActive(sw);
				}
			}
		}
	}
}
