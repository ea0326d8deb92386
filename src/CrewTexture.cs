/*
 * Builds layered crew portraits from prefabs. A prefab for the crew type and size is instantiated,
 * and its placer (SizeS for parts taken from a sprite atlas, SizeL for separate per-part textures)
 * is handed to a CrewTextureHandler. The handler loads the needed assets, then places hair and up
 * to three accessories over the base texture. AttachTo moves the part widgets under an existing
 * UITexture, scales them to its size and destroys the prefab instance, while the public Create
 * keeps the instance and adds the handler to it. A placer must collect its part widgets before
 * Set, because collecting clones the extra accessory widgets that Set later fills.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class CrewTexture : UITexture
{
	private const string TEXTURE_PATH = "Assets/Download/Textures/Crew";

	private const string PREFAB_PATH = "Assets/Resources/Prefabs/Interfaces/Crew";

	private const string PREFAB_S = "Assets/Resources/Prefabs/Interfaces/Crew/S/s_crew_tex_";

	private const string PREFAB_L = "Assets/Resources/Prefabs/Interfaces/Crew/L/l_crew_tex_";

	/// <summary>
	/// Filled lazily by LoadPrefabs on the first Create; both arrays hold seven entries, and index
	/// i is loaded from file number i+1.
	/// </summary>
	private static UnityEngine.Object[] s_prefabs_s;

	private static UnityEngine.Object[] s_prefabs_l;

	/// <summary>
	/// Tells which placer this prefab carries; AttachTo copies size_l or size_s according to this
	/// value.
	/// </summary>
	public CrewTexture.Size size;

	public CrewTexture.SizeS size_s;

	public CrewTexture.SizeL size_l;

	private static void LoadPrefabs()
	{
		CrewTexture.s_prefabs_s = new UnityEngine.Object[7];
		CrewTexture.s_prefabs_l = new UnityEngine.Object[7];
		// Loads the files numbered 1 to 7, so crew type N is found at index N-1 in both arrays.
		for (int i = 0; i < CrewTexture.s_prefabs_s.Length; i++)
		{
			CrewTexture.s_prefabs_s[i] = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Crew/S/s_crew_tex_" + (i + 1) + ".prefab");
			CrewTexture.s_prefabs_l[i] = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Crew/L/l_crew_tex_" + (i + 1) + ".prefab");
		}
	}

	/// <summary>
	/// Clones a widget next to the original under the same parent and returns the requested
	/// component of the clone. Assigning parent keeps the clone's world pose, so local position,
	/// rotation and scale are copied again afterwards to line the clone up with the original.
	/// </summary>
	private static T Duplicate<T>(GameObject original) where T : MonoBehaviour
	{
		GameObject copy = UnityEngine.Object.Instantiate(original) as GameObject;
		copy.transform.parent = original.transform.parent;
		copy.transform.localPosition = original.transform.localPosition;
		copy.transform.localRotation = original.transform.localRotation;
		copy.transform.localScale = original.transform.localScale;
		return copy.GetComponent<T>();
	}

	/// <summary>
	/// crew_type is 1-based: type 1 instantiates index 0, and only types 1 to 7 fit the loaded
	/// arrays. Returns null for a size other than S or L. Only s_prefabs_l is checked because
	/// LoadPrefabs fills both arrays together.
	/// </summary>
	private static CrewTexture Create(int crew_type, CrewTexture.Size size)
	{
		if (CrewTexture.s_prefabs_l == null)
		{
			CrewTexture.LoadPrefabs();
		}
		GameObject instance;
		if (size == CrewTexture.Size.S)
		{
			instance = (UnityEngine.Object.Instantiate(CrewTexture.s_prefabs_s[crew_type - 1]) as GameObject);
		}
		else
		{
			if (size != CrewTexture.Size.L)
			{
				return null;
			}
			instance = (UnityEngine.Object.Instantiate(CrewTexture.s_prefabs_l[crew_type - 1]) as GameObject);
		}
		return instance.GetComponent<CrewTexture>();
	}

	/// <summary>
	/// Draws a crew onto an existing UITexture. A throwaway prefab instance supplies the part
	/// widgets, which are reparented under target, and the instance is then destroyed. Logs and
	/// returns null when target is null, and returns null when no prefab instance could be made.
	/// </summary>
	public static CrewTextureHandler AttachTo(UITexture target, CrewVisual data, CrewTexture.Size size, bool auto_apply = false)
	{
		if (target == null)
		{
			Debug.LogError("target cannot be null.");
			return null;
		}
		CrewTexture crewTexture = CrewTexture.Create(data.CrewType, size);
		if (crewTexture == null)
		{
			return null;
		}
		// Reuses a handler already on target, so LoadRequest can unload its earlier portrait when
		// the data or size changes.
		CrewTextureHandler crewTextureHandler = target.gameObject.GetComponent<CrewTextureHandler>();
		if (crewTextureHandler == null)
		{
			crewTextureHandler = target.gameObject.AddComponent<CrewTextureHandler>();
		}
		// The copy holds references to the prefab instance's widgets rather than new widgets;
		// these are the objects later moved under target.
		if (crewTexture.size == CrewTexture.Size.L)
		{
			if (crewTextureHandler.size_l == null)
			{
				crewTextureHandler.size_l = new CrewTexture.SizeL();
			}
			crewTextureHandler.size_l.CopyFrom(crewTexture.size_l);
		}
		else if (crewTexture.size == CrewTexture.Size.S)
		{
			if (crewTextureHandler.size_s == null)
			{
				crewTextureHandler.size_s = new CrewTexture.SizeS();
			}
			crewTextureHandler.size_s.CopyFrom(crewTexture.size_s);
		}
		crewTextureHandler.auto_apply = auto_apply;
		// Must come before the loop below, because LoadRequest fills m_using_parts through
		// CorrectPartsWidgets, which also clones the extra accessory widgets.
		crewTextureHandler.LoadRequest(data, size);
		// Stretches parts by the ratio of target size to prefab size: a 200x100 target over a
		// 100x100 prefab gives scale (2, 1). Positions keep their prefab-local values.
		float scale_x = (float)target.width / (float)crewTexture.width;
		float scale_y = (float)target.height / (float)crewTexture.height;
		foreach (Transform part in crewTextureHandler.m_using_parts)
		{
			Vector3 localPosition = part.localPosition;
			Quaternion localRotation = part.localRotation;
			// Local position and rotation are saved before this step, because reparenting keeps
			// the world pose and would change the local values.
			part.parent = target.transform;
			part.transform.localScale = new Vector3(scale_x, scale_y, 1f);
			part.transform.localPosition = localPosition;
			part.transform.localRotation = localRotation;
		}
		// Adds color inheritance only once, then re-sends OnEnable so its enable logic runs again
		// now that the parts are children of target.
		NGUIColorInheritance colorInheritance = target.GetComponent<NGUIColorInheritance>();
		if (colorInheritance == null)
		{
			colorInheritance = target.gameObject.AddComponent<NGUIColorInheritance>();
			colorInheritance.target = target;
		}
		colorInheritance.SendMessage("OnEnable");
		// The parts in m_using_parts were moved under target before this point, so they outlive
		// the destroyed prefab instance.
		UnityEngine.Object.Destroy(crewTexture.gameObject);
		return crewTextureHandler;
	}

	/// <summary>
	/// Keeps the prefab instance as the portrait itself and adds the handler to it. The handler
	/// shares the prefab's placer objects rather than copies, so its clones and texture assignments
	/// act on that instance. Returns null when no instance is made.
	/// </summary>
	public static CrewTextureHandler Create(CrewVisual data, CrewTexture.Size size, bool auto_apply = false)
	{
		CrewTextureHandler result = null;
		CrewTexture crewTexture = CrewTexture.Create(data.CrewType, size);
		if (crewTexture != null)
		{
			result = crewTexture.gameObject.AddComponent<CrewTextureHandler>();
			result.size_s = crewTexture.size_s;
			result.size_l = crewTexture.size_l;
			result.auto_apply = auto_apply;
			result.LoadRequest(data, size);
		}
		return result;
	}

	/// <summary>
	/// Base for placers that set hair and up to three accessories at depths offset from base_depth.
	/// Subclasses supply a widget per slot: slot 0 is the prefab's own widget, and slots 1 and 2
	/// are clones made on demand.
	/// </summary>
	public abstract class AvatarPlacer
	{
		/// <summary>
		/// Depth offset that matches the literal 9 passed by both SetHair overrides.
		/// </summary>
		public const int HAIR_DEPTH = 9;

		public int base_depth;

		public abstract void Load(CrewVisual data);

		public abstract Texture2D GetBaseTexture();

		protected abstract void SetHair(int crew_type, int base_visual_id);

		protected abstract void SetTop(CrewAccessoryData acce, int index);

		protected abstract void SetUnder(CrewAccessoryData acce, int index);

		protected abstract Transform GetHair();

		protected abstract Transform GetTop(int index);

		protected abstract Transform GetUnder(int index);

		/// <summary>
		/// Returns the transforms a portrait uses: hair first, then one per non-null accessory.
		/// Each accessory's slot is the number of earlier accessories that share its position, so
		/// TOP, UNDER, TOP gives slots 0, 0, 1. Asking for slot 1 or 2 clones a widget and stores
		/// it, which Set relies on, so this must run before Set for the same data.
		/// </summary>
		public List<Transform> CorrectPartsWidgets(CrewVisual data)
		{
			List<Transform> parts = new List<Transform>();
			Action<Transform> action = delegate(Transform trs)
			{
				if (trs != null)
				{
					parts.Add(trs);
				}
			};
			// Hair is added without the null check that the accessories go through.
			parts.Add(this.GetHair());
			action(this.GetAccessory(data.Accessory_1, 0));
			int samePositionCount = this.GetSamePositionCount(data.Accessory_2, new CrewAccessoryData[]
			{
				data.Accessory_1
			});
			action(this.GetAccessory(data.Accessory_2, samePositionCount));
			samePositionCount = this.GetSamePositionCount(data.Accessory_3, new CrewAccessoryData[]
			{
				data.Accessory_1,
				data.Accessory_2
			});
			action(this.GetAccessory(data.Accessory_3, samePositionCount));
			return parts;
		}

		/// <summary>
		/// Repeats the slot computation of CorrectPartsWidgets so each accessory lands on the
		/// widget collected for it there.
		/// </summary>
		public void Set(CrewVisual data)
		{
			this.SetHair(data.CrewType, data.BaseVisual);
			this.SetAccessory(data.Accessory_1, 0);
			int samePositionCount = this.GetSamePositionCount(data.Accessory_2, new CrewAccessoryData[]
			{
				data.Accessory_1
			});
			this.SetAccessory(data.Accessory_2, samePositionCount);
			samePositionCount = this.GetSamePositionCount(data.Accessory_3, new CrewAccessoryData[]
			{
				data.Accessory_1,
				data.Accessory_2
			});
			this.SetAccessory(data.Accessory_3, samePositionCount);
		}

		/// <summary>
		/// Counts the non-null targets that have the same pos as acce; a null acce counts 0.
		/// </summary>
		private int GetSamePositionCount(CrewAccessoryData acce, params CrewAccessoryData[] targets)
		{
			if (acce == null)
			{
				return 0;
			}
			int count = 0;
			foreach (CrewAccessoryData crewAccessoryData in targets)
			{
				if (crewAccessoryData != null)
				{
					if (crewAccessoryData.pos == acce.pos)
					{
						count++;
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Accessories whose pos is neither TOP nor UNDER are ignored, here and in GetAccessory.
		/// </summary>
		protected void SetAccessory(CrewAccessoryData acce, int index)
		{
			if (acce != null)
			{
				if (acce.pos == CREW_ACCESSORY_POS.TOP)
				{
					this.SetTop(acce, index);
				}
				else if (acce.pos == CREW_ACCESSORY_POS.UNDER)
				{
					this.SetUnder(acce, index);
				}
			}
		}

		protected Transform GetAccessory(CrewAccessoryData acce, int index)
		{
			Transform result = null;
			if (acce != null)
			{
				if (acce.pos == CREW_ACCESSORY_POS.TOP)
				{
					result = this.GetTop(index);
				}
				else if (acce.pos == CREW_ACCESSORY_POS.UNDER)
				{
					result = this.GetUnder(index);
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Placer whose parts are sprites from one shared atlas; only the base is a separate texture,
	/// which the handler applies to its own UITexture.
	/// </summary>
	[Serializable]
	public class SizeS : CrewTexture.AvatarPlacer
	{
		public const string ATLAS_PATH = "Assets/Download/Textures/Crew/Atlas/crew_atlas.prefab";

		public UISprite m_hair;

		public UISprite m_top_acce;

		public UISprite m_under_acce;

		[HideInInspector]
		public UISprite m_top_acce_2;

		[HideInInspector]
		public UISprite m_under_acce_2;

		[HideInInspector]
		public UISprite m_top_acce_3;

		[HideInInspector]
		public UISprite m_under_acce_3;

		public UIAtlas m_atlas;

		private Texture2D m_base_tex;

		/// <summary>
		/// Loads the atlas only when none is assigned, then reloads the base texture for this data
		/// every time. Expects the paths from GetAssetPathes to be reachable through
		/// ResourceLoader.
		/// </summary>
		public override void Load(CrewVisual data)
		{
			if (this.m_atlas == null)
			{
				GameObject atlas_prefab = (GameObject)ResourceLoader.Load("Assets/Download/Textures/Crew/Atlas/crew_atlas.prefab");
				this.m_atlas = atlas_prefab.GetComponent<UIAtlas>();
			}
			this.m_base_tex = (ResourceLoader.Load(CrewTexture.SizeS.GetBasePath(data.CrewType, data.BaseVisual)) as Texture2D);
		}

		/// <summary>
		/// Asset list the handler requests before Load; it matches what Load reads.
		/// </summary>
		public static List<string> GetAssetPathes(CrewVisual data)
		{
			return new List<string>
			{
				"Assets/Download/Textures/Crew/Atlas/crew_atlas.prefab",
				CrewTexture.SizeS.GetBasePath(data.CrewType, data.BaseVisual)
			};
		}

		/// <summary>
		/// Copies atlas and widget references only; m_base_tex is filled later by Load.
		/// </summary>
		public void CopyFrom(CrewTexture.SizeS target)
		{
			this.m_atlas = target.m_atlas;
			this.m_hair = target.m_hair;
			this.m_top_acce = target.m_top_acce;
			this.m_under_acce = target.m_under_acce;
			this.m_top_acce_2 = target.m_top_acce_2;
			this.m_under_acce_2 = target.m_under_acce_2;
			this.m_top_acce_3 = target.m_top_acce_3;
			this.m_under_acce_3 = target.m_under_acce_3;
		}

		public static string GetBasePath(int crew_type, int base_visual_id)
		{
			return string.Format("Assets/Download/Textures/Crew/S/s_crew_base_{0}_{1}.png", crew_type, base_visual_id);
		}

		public override Texture2D GetBaseTexture()
		{
			return this.m_base_tex;
		}

		protected override void SetHair(int crew_type, int base_visual_id)
		{
			string spr_name = string.Format("s_crew_hair_{0}_{1}", crew_type, base_visual_id);
			this.SetImage(this.m_hair, spr_name, 9);
		}

		protected override void SetTop(CrewAccessoryData acce, int index)
		{
			// Slots 0, 1 and 2 map to the prefab widget and the two clones stored by GetTop.
			string spr_name = string.Format("s_crew_acces_top_{0}_{1}", acce.crew_type, acce.number);
			UISprite target;
			switch (index)
			{
			case 0:
				target = this.m_top_acce;
				break;
			case 1:
				target = this.m_top_acce_2;
				break;
			case 2:
				target = this.m_top_acce_3;
				break;
			default:
				target = null;
				break;
			}
			this.SetImage(target, spr_name, acce.priority);
		}

		protected override void SetUnder(CrewAccessoryData acce, int index)
		{
			string spr_name = string.Format("s_crew_acces_under_{0}_{1}", acce.crew_type, acce.number);
			UISprite target;
			switch (index)
			{
			case 0:
				target = this.m_under_acce;
				break;
			case 1:
				target = this.m_under_acce_2;
				break;
			case 2:
				target = this.m_under_acce_3;
				break;
			default:
				target = null;
				break;
			}
			this.SetImage(target, spr_name, acce.priority);
		}

		protected override Transform GetHair()
		{
			return this.m_hair.transform;
		}

		/// <summary>
		/// Slots 1 and 2 clone the slot-0 widget each time they are asked for and store the clone,
		/// replacing any earlier reference in that field.
		/// </summary>
		protected override Transform GetTop(int index)
		{
			if (index == 0)
			{
				return this.m_top_acce.transform;
			}
			if (index == 1)
			{
				UISprite copy = CrewTexture.Duplicate<UISprite>(this.m_top_acce.gameObject);
				this.m_top_acce_2 = copy;
				return copy.transform;
			}
			if (index == 2)
			{
				UISprite copy = CrewTexture.Duplicate<UISprite>(this.m_top_acce.gameObject);
				this.m_top_acce_3 = copy;
				return copy.transform;
			}
			return null;
		}

		protected override Transform GetUnder(int index)
		{
			if (index == 0)
			{
				return this.m_under_acce.transform;
			}
			if (index == 1)
			{
				UISprite copy = CrewTexture.Duplicate<UISprite>(this.m_under_acce.gameObject);
				this.m_under_acce_2 = copy;
				return copy.transform;
			}
			if (index == 2)
			{
				UISprite copy = CrewTexture.Duplicate<UISprite>(this.m_under_acce.gameObject);
				this.m_under_acce_3 = copy;
				return copy.transform;
			}
			return null;
		}

		/// <summary>
		/// Depth is base_depth plus the part's priority, which orders the parts relative to the
		/// base; for example, base depth 5 and priority 3 give depth 8.
		/// </summary>
		private void SetImage(UISprite target, string spr_name, int prio)
		{
			target.atlas = this.m_atlas;
			target.spriteName = spr_name;
			target.depth = this.base_depth + prio;
		}
	}

	/// <summary>
	/// Placer whose base, hair and each accessory are separate textures, loaded into m_textures
	/// keyed by asset path.
	/// </summary>
	[Serializable]
	public class SizeL : CrewTexture.AvatarPlacer
	{
		public UITexture m_hair;

		public UITexture m_top_acce;

		public UITexture m_under_acce;

		private string m_base_path;

		[HideInInspector]
		public UITexture m_top_acce_2;

		[HideInInspector]
		public UITexture m_under_acce_2;

		[HideInInspector]
		public UITexture m_top_acce_3;

		[HideInInspector]
		public UITexture m_under_acce_3;

		/// <summary>
		/// Keys are built by the same path helpers that the setters use, so a part resolves only if
		/// its path was in GetAssetPathes when Load ran.
		/// </summary>
		public Dictionary<string, Texture2D> m_textures = new Dictionary<string, Texture2D>();

		/// <summary>
		/// Loads every path from GetAssetPathes and remembers the base path for GetBaseTexture.
		/// </summary>
		public override void Load(CrewVisual data)
		{
			List<string> assetPathes = CrewTexture.SizeL.GetAssetPathes(data);
			foreach (string path in assetPathes)
			{
				this.m_textures[path] = (ResourceLoader.Load(path) as Texture2D);
			}
			this.m_base_path = CrewTexture.SizeL.GetBasePath(data.CrewType, data.BaseVisual);
		}

		/// <summary>
		/// The list runs base, hair, then each non-null accessory with TOP or UNDER pos; the
		/// handler downloads exactly this list.
		/// </summary>
		public static List<string> GetAssetPathes(CrewVisual data)
		{
			List<string> list = new List<string>();
			Action<CrewAccessoryData> action = delegate(CrewAccessoryData cad)
			{
				if (cad != null)
				{
					if (cad.pos == CREW_ACCESSORY_POS.TOP)
					{
						list.Add(CrewTexture.SizeL.GetTopPath(cad.crew_type, cad.number));
					}
					else if (cad.pos == CREW_ACCESSORY_POS.UNDER)
					{
						list.Add(CrewTexture.SizeL.GetUnderPath(cad.crew_type, cad.number));
					}
				}
			};
			list.Add(CrewTexture.SizeL.GetBasePath(data.CrewType, data.BaseVisual));
			list.Add(CrewTexture.SizeL.GetHairPath(data.CrewType, data.BaseVisual));
			action(data.Accessory_1);
			action(data.Accessory_2);
			action(data.Accessory_3);
			return list;
		}

		public static string GetBaseName(int crew_type, int base_visual_id)
		{
			return string.Format("l_crew_base_{0}_{1}", crew_type, base_visual_id);
		}

		public static string GetBasePath(int crew_type, int base_visual_id)
		{
			return "Assets/Download/Textures/Crew/L/" + CrewTexture.SizeL.GetBaseName(crew_type, base_visual_id) + ".png";
		}

		private static string GetHairPath(int crew_type, int base_visual_id)
		{
			return string.Format("Assets/Download/Textures/Crew/L/l_crew_hair_{0}_{1}.png", crew_type, base_visual_id);
		}

		private static string GetTopPath(int crew_type, int acce_number)
		{
			return string.Format("Assets/Download/Textures/Crew/L/l_crew_acces_top_{0}_{1}.png", crew_type, acce_number);
		}

		private static string GetUnderPath(int crew_type, int acce_number)
		{
			return string.Format("Assets/Download/Textures/Crew/L/l_crew_acces_under_{0}_{1}.png", crew_type, acce_number);
		}

		/// <summary>
		/// Valid only after Load, which stores both the base path and its texture.
		/// </summary>
		public override Texture2D GetBaseTexture()
		{
			return this.m_textures[this.m_base_path];
		}

		/// <summary>
		/// Copies widget references only; the textures and the base path come from Load.
		/// </summary>
		public void CopyFrom(CrewTexture.SizeL target)
		{
			this.m_hair = target.m_hair;
			this.m_top_acce = target.m_top_acce;
			this.m_under_acce = target.m_under_acce;
			this.m_top_acce_2 = target.m_top_acce_2;
			this.m_under_acce_2 = target.m_under_acce_2;
			this.m_top_acce_3 = target.m_top_acce_3;
			this.m_under_acce_3 = target.m_under_acce_3;
		}

		protected override void SetHair(int crew_type, int base_visual_id)
		{
			string hairPath = CrewTexture.SizeL.GetHairPath(crew_type, base_visual_id);
			this.SetImage(this.m_textures[hairPath], this.m_hair, 9);
		}

		protected override void SetTop(CrewAccessoryData acce, int index)
		{
			string topPath = CrewTexture.SizeL.GetTopPath(acce.crew_type, acce.number);
			UITexture target;
			switch (index)
			{
			case 0:
				target = this.m_top_acce;
				break;
			case 1:
				target = this.m_top_acce_2;
				break;
			case 2:
				target = this.m_top_acce_3;
				break;
			default:
				target = null;
				break;
			}
			this.SetImage(this.m_textures[topPath], target, acce.priority);
		}

		protected override void SetUnder(CrewAccessoryData acce, int index)
		{
			string underPath = CrewTexture.SizeL.GetUnderPath(acce.crew_type, acce.number);
			UITexture target;
			switch (index)
			{
			case 0:
				target = this.m_under_acce;
				break;
			case 1:
				target = this.m_under_acce_2;
				break;
			case 2:
				target = this.m_under_acce_3;
				break;
			default:
				target = null;
				break;
			}
			this.SetImage(this.m_textures[underPath], target, acce.priority);
		}

		protected override Transform GetHair()
		{
			return this.m_hair.transform;
		}

		protected override Transform GetTop(int index)
		{
			if (index == 0)
			{
				return this.m_top_acce.transform;
			}
			if (index == 1)
			{
				UITexture copy = CrewTexture.Duplicate<UITexture>(this.m_top_acce.gameObject);
				this.m_top_acce_2 = copy;
				return copy.transform;
			}
			if (index == 2)
			{
				UITexture copy = CrewTexture.Duplicate<UITexture>(this.m_top_acce.gameObject);
				this.m_top_acce_3 = copy;
				return copy.transform;
			}
			return null;
		}

		protected override Transform GetUnder(int index)
		{
			if (index == 0)
			{
				return this.m_under_acce.transform;
			}
			if (index == 1)
			{
				UITexture copy = CrewTexture.Duplicate<UITexture>(this.m_under_acce.gameObject);
				this.m_under_acce_2 = copy;
				return copy.transform;
			}
			if (index == 2)
			{
				UITexture copy = CrewTexture.Duplicate<UITexture>(this.m_under_acce.gameObject);
				this.m_under_acce_3 = copy;
				return copy.transform;
			}
			return null;
		}

		private void SetImage(Texture2D texture, UITexture target, int prio)
		{
			target.mainTexture = texture;
			target.depth = this.base_depth + prio;
		}
	}

	public enum Size
	{
		S,
		L
	}
}
