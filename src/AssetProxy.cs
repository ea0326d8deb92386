/*
 * Lets several components wait on the same asset. Info holds the head of a doubly linked chain of
 * AssetProxy components, and Insert pushes a proxy onto the head. Complete walks the next links
 * and passes the object to each delegate. A destroyed proxy unlinks itself, patching its
 * neighbours and the head.
 */
using UnityEngine;

public class AssetProxy : MonoBehaviour
{
	public class Info
	{
		public Object               obj   = null;
		public AssetProxy           proxy = null;
		public Type					type = Type.None;
	}

	// Private.
	Info                root = null;
	AssetProxy          prev = null;
    AssetProxy          next = null;

	// Public.
    public System.Action<Object, AssetProxy>      dlgt { get; set; }
    public Info                 info { get { return root; } }

    // MonoBehaviour.
	void OnDestroy()
    {
        Remove();
    }

	public enum Type
	{
		None,
		AssetBundle,
		Resource,
	}

    public void Complete(Object obj)
    {
        // A null object skips this proxy's delegate but is still passed down the chain.
        if (obj != null)
        {
            if (dlgt != null)
                dlgt(obj, this);
        }

        if (next != null)
        {
            next.Complete(obj);
        }
    }

    public void Insert(Info root)
    {
        // Unlinks from any previous chain first, so a proxy is never in two chains at once.
        Remove();

        if (root.proxy != null)
        {
            next = root.proxy;

            if (next != null)
            {
                next.prev = this;
            }
        }

        root.proxy = this;
        this.root = root;
    }

    void Remove()
    {
        if (prev != null)
        {
            prev.next = next;
        }
        else
        {
            if (root != null)
            {
                root.proxy = next;
                root = null;
            }
        }

        if (next != null)
        {
            next.prev = prev;
        }

        prev = null;
        next = null;
    }
}
