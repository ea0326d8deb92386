/*
 * Runs a Procedure from Update. Start sets Init as its function, Init switches to WaitPvPOpponent,
 * and that function requests the "battle" scene and then clears the function.
 */
using System;
using UnityEngine;

public class NextEnemyMain : SingletonBase<NextEnemyMain>
{
    private Procedure m_Proc;

    void Start () 
    {
        m_Proc = new Procedure(Init);
    }

    void Update() 
    {
        m_Proc.Execute();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    protected override void OnSingletonAwake()
    {
    }

    protected override void OnSingletonDestroy()
    {
        m_Proc = null;
    }

    private void Init()
    {
        m_Proc.Func = WaitPvPOpponent;
    }

    private void WaitPvPOpponent()
    {
        SceneManager.ChangeScene("battle", SceneManager.Type.Object, false, false, true, true, true, true);
        m_Proc.Func = null;
    }
}
