/*
 * Wraps one model instance built from a prefab. The prefab comes either from ResourceLoader by
 * path or from the caller, and is instantiated under a parent transform. After instancing, the
 * class caches every transform in the hierarchy. It also caches the up-to-four transforms whose
 * names match BtlFunc.s_btl_node_name. Callers must load before using the accessors: Load does
 * both steps, or ResourceLoadOnly can run earlier and CreateInstance later. The node accessors use
 * the enum value as the array index. When a node is NONE or was not found, they log a warning and
 * return an identity or zero value.
 */
using System;
using UnityEngine;

public class CModelBase
{
    /// <summary>
    /// Root of the instantiated hierarchy; null until CreateInstance succeeds and again after
    /// Release.
    /// </summary>
    public GameObject m_mdl;
    /// <summary>
    /// Four slots filled by SetNodeList; a slot stays null when the model has no transform with
    /// that name.
    /// </summary>
    public Transform[] m_node_trans;

    /// <summary>
    /// Every transform under the instance, inactive ones and the root included, searched by name in
    /// GetNodeTransform(string).
    /// </summary>
    private Transform[] m_all_node_trans;

    /// <summary>
    /// Holds the prefab only between loading and instancing; CreateInstance clears it once an
    /// instance exists.
    /// </summary>
    private GameObject m_prefab;

    void Start()
    {}

    private void SetNodeList(GameObject mdl)
    {
        // Passing true includes inactive children, so nodes under disabled objects are still
        // found.
        m_all_node_trans = mdl.GetComponentsInChildren<Transform>(true);
        
        // 有効なノード作る
        foreach (Transform node_trans in m_all_node_trans)
        {
            // If two transforms share a node name, the one later in the hierarchy order overwrites
            // the earlier one.
            for (int j = 0; j < 4; j++)
            {
                if (node_trans.name == BtlFunc.s_btl_node_name[j])
                {
                    m_node_trans[j] = node_trans;
                }
            }
        }
        
    }

    public void Load(string mdl_path, Transform parent)
    {
        ResourceLoadOnly(mdl_path);
        CreateInstance(parent);
    }

    public void Load(GameObject mdl_prefab, Transform parent)
    {
        m_prefab = mdl_prefab;
        CreateInstance(parent);
    }

    public void ResourceLoadOnly(string mdl_path)
    {
        // A failed load or a non-GameObject asset both leave m_prefab null, which CreateInstance
        // then reports through DEBUG_BREAK.
        m_prefab = ResourceLoader.Load(mdl_path) as GameObject;
        
        if (m_prefab == null)
        {
            BtlFunc.DEBUG_WARNING("モデルが読み込めませんでした : " + mdl_path);
            BtlFunc.DEBUG_BREAK();
        }
    }

    public void CreateInstance(Transform parent)
    {
        // A second call while an instance exists does nothing, so the model is never duplicated;
        // call Release first to rebuild it.
        if (m_mdl != null)
        {
            return;
        }

        if (m_prefab != null)
        {
            m_mdl = SceneManager.Instantiate(m_prefab) as GameObject;
            m_mdl.transform.parent = parent;

            // The array is recreated before the scan so slots from a previous instance cannot
            // survive.
            m_node_trans = new Transform[4];

            SetNodeList(m_mdl);
        
            m_prefab = null;
        }
        else
        {
            BtlFunc.DEBUG_BREAK();
        }
    }

	public void Release()
	{
		if( m_mdl != null )
		{
			// Test mode destroys at once, whereas Destroy only takes effect at the end of the
			// frame.
			if( TestDefine.TEST_MODE )
			{
				UnityEngine.Object.DestroyImmediate( m_mdl );
			}
			else
			{
				UnityEngine.Object.Destroy( m_mdl );
			}
		}
		m_mdl = null;
	}
    
    // アクティブの切り替え
    public void SetActive(bool flag)
    {
        if (m_mdl == null)
        {
            BtlFunc.DEBUG_WARNING("モデルをまだ読み込んでいません : " + "SetActive");
            BtlFunc.DEBUG_BREAK();
            return;
        }

        // The model is touched only when its own active flag differs from the request.
        if (m_mdl.activeSelf == !flag)
        {
            m_mdl.SetActive(flag);
        }
    }

    // ノードtransform
    public Matrix4x4 GetNodeMtx(BTL_NODE node)
    {
        // The second test uses Unity's object truthiness, so a missing or destroyed transform also
        // falls through to the warning.
        if (node != BTL_NODE.NONE && m_node_trans[(int)node])
        {
            // This matrix maps the node's local space into world space, which is its world
            // transform.
            return m_node_trans[(int)node].localToWorldMatrix;
        }

        BtlFunc.DEBUG_WARNING("ERROR : GetNodeMtx : " + node.ToString());
        return Matrix4x4.identity;
    }

    // ノード位置
    public Vector3 GetNodePos(BTL_NODE node)
    {
        if (node != BTL_NODE.NONE && m_node_trans[(int)node])
        {
            return m_node_trans[(int)node].position;
        }

        BtlFunc.DEBUG_WARNING("ERROR : GetNodePos : " + node.ToString());
        return Vector3.zero;
    }

    // ノードローカル位置
    public Vector3 GetNodeLocalPos(BTL_NODE node)
    {
        if (node != BTL_NODE.NONE && m_node_trans[(int)node])
        {
            return m_node_trans[(int)node].localPosition;
        }

        BtlFunc.DEBUG_WARNING("ERROR : GetNodeLocalPos : " + node.ToString());
        return Vector3.zero;
    }
    
    // ノード回転
    public Quaternion GetNodeRotation(BTL_NODE node)
    {
        if (node != BTL_NODE.NONE && m_node_trans[(int)node])
        {
            return m_node_trans[(int)node].rotation;
        }

        BtlFunc.DEBUG_WARNING("ERROR : GetNodeRotation : " + node.ToString());
        return Quaternion.identity;
    }

    // ノードトランスフォーム
    public Transform GetNodeTransform(BTL_NODE node)
    {
        if (node != BTL_NODE.NONE && m_node_trans[(int)node])
        {
            return m_node_trans[(int)node];
        }
        
        // Unlike the other accessors, a missing node returns the model root silently, which
        // requires an instance to exist.
        return m_mdl.transform;
    }

    // ノードトランスフォーム
    public Transform GetNodeTransform(string node_name)
    {
        // The name "none" skips the search and goes straight to the model root; otherwise the
        // first transform with that exact name wins.
        if (node_name != "none")
        {
            foreach (Transform trans in m_all_node_trans)
            {
                if (trans.name == node_name)
                {
                    return trans;
                }
            }
        }
        
        return m_mdl.transform;
    }
}
