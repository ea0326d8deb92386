/*
 * Base for item box tabs that subclasses extend to load items and build cells. The base CreateCell
 * only resets the cell list. CreateCellOne instantiates a prefab under the parent, attaches an
 * item icon and name, and records the cell. DisableTab destroys every recorded cell and clears the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemBoxTab
{
	public System.Action m_refesh_callback;
	public System.Action m_close_callback;
	protected List<ItemBoxCell> m_cells;
	protected Dictionary<int,SvItemData> m_items;
	private Object m_prefab;
	
	public ItemBoxTab()
	{
	}
	
	public virtual void LoadItemData()
	{
	}
	
	public virtual bool CreateCell(Object prefab, Transform parent)
	{
		// Must run before CreateCellOne, which adds to this list.
		m_cells = new List<ItemBoxCell>();
		return true;
	}

	public virtual ItemBoxCell CreateCellOne(Object prefab, Transform parent, SvItemData item)
	{
		// The clone is reparented with zero position, identity rotation and unit scale so it sits
		// at the parent's origin.
		GameObject obj = (GameObject)SceneManager.Instantiate(prefab);
		Transform tr = obj.transform;
		tr.parent = parent;
		tr.localPosition = Vector3.zero;
		tr.localRotation = Quaternion.identity;
		tr.localScale = Vector3.one;
		ItemBoxCell cell = obj.GetComponent<ItemBoxCell>();
		cell.SetItem(item);
		
		ItemIcon icon = IconBase.Create<ItemIcon>(IconType.Item);
		icon.SetItem(item);
		icon.SetButtonStyle(false);
		icon.Extend_TouchInfoFrame();
		cell.SetIcon(icon);
		cell.SetName(ItemUtil.GetItemName(item.category, item.id));
		
		m_cells.Add(cell);
   
		return cell;
	}
	
	public virtual void DisableTab()
	{
		if (m_cells != null) {
			foreach (ItemBoxCell cell in m_cells) {
				Object.Destroy(cell.gameObject);
			}
		}
		// Null after destruction, so a second DisableTab does nothing and CreateCell must run
		// again before new cells are added.
		m_cells = null;
	}
	
	public virtual void OnClickButtonDelegate(GameObject go)
	{
		// The base handler only plays the select sound.
		SeManager.PlaySelect();
	}
}
