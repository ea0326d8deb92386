/*
 * Delegate that gives the path string for a Unity asset object.
 */
using UnityEngine;

public delegate string GetAssetPathDelegate(Object asset);
