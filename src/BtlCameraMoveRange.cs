/*
 * Sizes and positions the UIWidget on this GameObject from a serialized preset chosen by Type;
 * Load copies the preset's center, width and height onto the widget.
 */
using UnityEngine;
using System;


public class BtlCameraMoveRange : MonoBehaviour
{
    public enum Type
    {
        Normal,
        Fort
    }

    // Data定義
    [Serializable]
    private class DefineData
    {
        [SerializeField] private string name;

        [SerializeField] private Vector3 m_center_pos;
        [SerializeField] private int m_width;
        [SerializeField] private int m_height;

        public string Name { get { return name; } }
        public Vector3 Center { get { return m_center_pos; } }
        public int Width { get { return m_width; } }
        public int Height { get { return m_height; } }
    }


    /// <summary>
    /// Indexed by the Type value, so entry 0 is Normal and entry 1 is Fort.
    /// </summary>
    [SerializeField] private DefineData[] datas;


    public void Load(Type type)
    {
        DefineData data = this.datas[(int)type];
        UIWidget widget = this.gameObject.GetComponent<UIWidget>();

        // Center is applied as a world position.
        widget.transform.position = data.Center;
        widget.width = data.Width;
        widget.height = data.Height;
    }
}
