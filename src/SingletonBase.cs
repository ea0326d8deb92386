///////////////////////////////////////////////////////////
// SingletonBase.cs

// Singletonクラスの基底クラス
// MonoBehaviourで実装しているため
// コンポーネントとして使用できる
///////////////////////////////////////////////////////////

using UnityEngine;
using System;

// Singletonクラスの基底クラス
public class SingletonBase<Type> : MonoBehaviour where Type : MonoBehaviour
{
    // Singletonのインスタンス
    private static Type s_Instance;

    // Instance取得
    public static Type Instance
    {
        get{ return( s_Instance ); }
    }

    // Awake
    private void Awake()
    {
		// 既にインスタンスが存在していたら、消す
        if( s_Instance != null )
        {
            // A second instance destroys its whole GameObject, including other components on it,
            // while the first stays registered.
            Destroy( gameObject );
            return;
        }

		// 新規インスタンス生成
        s_Instance = this as Type;
		// 新規インスタンスの作成に失敗した場合、消す
        if( s_Instance == null )
        {
            // Reached when this component is not of type Type.
            Destroy( gameObject );
            return;
        }

		// 消えないようにする
        OnSingletonAwake();
        // OnSingletonAwake runs before the object is marked to survive scene loads.
        DontDestroyOnLoad( gameObject );
    }

    // Destroy
    private void OnDestroy()
    {
        // Only the registered instance clears the reference, so destroying a rejected duplicate
        // leaves the original in place.
        if( s_Instance == this )
        {
            s_Instance = null;
            OnSingletonDestroy();
        }
    }

    // Singleton生成
    protected virtual void OnSingletonAwake(){}

    // Singleton破棄
    protected virtual void OnSingletonDestroy(){}

}
