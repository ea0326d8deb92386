using UnityEngine;
using System;

// 指定したロケーションキーが指し示すアセットを読み込む
public delegate UnityEngine.Object LoadAssetDelegate( string path, Type type );
