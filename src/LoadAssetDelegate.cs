/*
 * Delegates to load an asset by path and to convert between paths and GUIDs.
 */
using UnityEngine;

public delegate UnityEngine.Object LoadAssetDelegate(string path);
public delegate string GUIDFromPathDelegate(string path);
public delegate string PathFromGUIDDelegate(string guid);
