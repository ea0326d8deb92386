/*
 * Declares a loader signature taking a path and System.Type, returning a UnityEngine.Object.
 */
using System;
using UnityEngine;

public delegate UnityEngine.Object AssetLoaderDelegate(string path, System.Type type);
