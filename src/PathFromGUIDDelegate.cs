using UnityEngine;

// ロケーションキーからアセットパスを取得するデリゲート
public delegate string PathFromGUIDDelegate( string guid );
