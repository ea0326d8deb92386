/*
 * Singleton component whose Start sets up a procedure. On the first Update, that procedure clears
 * its own Func and requests a change to the "battle" scene.
 */
using UnityEngine;

public class ContinueMain : SingletonBase<ContinueMain>
{
	private Procedure m_Proc;
	
	
	//--------------------------------------------------

	void Start()
	{
		m_Proc = new Procedure(Init);
	}
	
	//--------------------------------------------------

	void Update()
	{
		m_Proc.Execute();
	}
	
	//--------------------------------------------------

	protected override void OnSingletonAwake()
	{
	}
	
	//--------------------------------------------------

	protected override void OnSingletonDestroy()
	{
		m_Proc = null;
	}
	
	//--------------------------------------------------
	
	void Init()
	{
		m_Proc.Func = null;
		SceneManager.ChangeScene("battle", SceneManager.Type.Object);
	}
	
	//--------------------------------------------------

}
