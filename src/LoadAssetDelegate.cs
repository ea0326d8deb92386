using UnityEngine;

/// <summary>
/// The parameter names of the two string delegates below are the reverse of what their own names
/// suggest.
/// </summary>
public delegate UnityEngine.Object LoadAssetDelegate(string path);
public delegate string GUIDFromPathDelegate(string guid);
public delegate string PathFromGUIDDelegate(string path);
