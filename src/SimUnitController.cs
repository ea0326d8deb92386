/*
 * Moves a simulation character either between course points, idling at each, or after a follow
 * target, switching between walk and idle motions. Start picks the mode from whether dest was set
 * before it ran; from then on Update drives whichever step m_proc holds, and Walk, StartIdle,
 * WaitIdle and Stop replace that step.
 */
using UnityEngine;
using System.Collections;


public class SimUnitController : MonoBehaviour
{
    [HideInInspector]
	public SimChara m_chara;
	[HideInInspector]
	public SimUnitSpawnPointManager.Cource m_cource;

	/// <summary>
	/// Followターゲット
	/// </summary>
	[HideInInspector]
	public Transform dest;

	public float moveSpeed = 7.0f;
    public float rotSpeed  = 7.0f;
    /// <summary>
    /// Pause at each course point, and the base for the random start delay.
    /// </summary>
    private float idlingSec = 5f;

    private Drama.TimeCounter timer;

    private bool isMoving;
	private Procedure m_proc = new Procedure();

    IEnumerator Start()
	{
		// An unset dest means wandering along m_cource; a dest assigned before Start means
		// following it.
		if(null==dest)
		{
			// Unit間の移動
			dest = m_cource.GetNextDest();

			// Unit の発生ズレ 切替時刻が全員一緒便だと動きがどうしても重なるので・・・
			float sec = UnityEngine.Random.Range(0.5f, (idlingSec*1.2f));
			// The delay lies between 0.5 and 6 seconds (idlingSec * 1.2).
			yield return new WaitForSeconds(sec);

			// 探しに行く
			StartMove();
		}
		else
		{
			// ヒロインFollow
			moveSpeed = 6;

			// 最初は立ち止まっているので、歩行モーション終わってます
			isMoving = false;

			// モーションは立ち止まるとき専用のにする方が。。。
			m_chara.PlayMotion(BTL_MOTION.IDLE);

			// Followに直入れ
			m_proc.Func = new System.Action(Follow);
			// Also called directly so the first follow step runs now rather than on the next
			// Update.
			Follow();
		}
	}

	void Update()
	{
		m_proc.Execute();
	}

	/// <summary>
	/// Moves by moveDir scaled by speed and frame time, and turns toward that displacement by at
	/// most rotSpeed radians per second, keeping the facing level; the displacement is returned so
	/// Follow can tell whether the unit really moved.
	/// </summary>
	private Vector3 _Move(Vector3 moveDir)
	{
		Vector3 goDir = moveDir * moveSpeed * Time.deltaTime;
        transform.position += goDir;

        //********************
        // 向きを進行方向に滑らかに変更
        //********************
        Vector3 v = Vector3.RotateTowards( transform.forward, goDir.normalized, rotSpeed * Time.deltaTime, 0);
        v.y = 0f;
        transform.rotation = Quaternion.LookRotation( v);

		return goDir;
    }

	private void Follow()
	{
		// Move
        Vector3 moveDir = (dest.position - transform.position);
        // Stops within 5 units of the target (25 is 5 squared), so the follower keeps a gap
        // instead of pushing into it.
        if (moveDir.sqrMagnitude < 25.0f)
        {
            moveDir = Vector3.zero;
        }
        else
        {
            moveDir.y = 0;
            moveDir.Normalize();
        }
        Vector3 infactMoveDir = _Move(moveDir);

        // 滑り状態をなくすために、実際の移動量で判断
		if(isMoving)
		{
			// 移動していて、止まった
			if(0f == infactMoveDir.sqrMagnitude )
			{
				m_chara.PlayMotion(BTL_MOTION.IDLE);
				isMoving = false;
			}
		}
		else
		{
			// 先ほど止まっていて、動いている
			if(0f < infactMoveDir.sqrMagnitude )
			{
				// 移動継続
				m_chara.PlayMotion(BTL_MOTION.WALK);
				isMoving = true;
			}
		}
	}

	private void Walk()
	{
        // Move
        Vector3 moveDir = (dest.position - transform.position);
        // Counts as arrived within 0.1 units (0.01 is 0.1 squared).
        if (moveDir.sqrMagnitude < 0.01f)
        {
			// 到着
			StartIdle();
            return;
            
        }
        else
        {
            moveDir.y = 0;
            moveDir.Normalize();
        }

        // 移動処理
		_Move(moveDir);

    }

    public void StartMove()
    {
        m_proc.Func = new System.Action(Walk);
        m_chara.PlayMotion(BTL_MOTION.WALK);
    }

    private void StartIdle()
    {
        timer = new Drama.TimeCounter(idlingSec, true);
        m_proc.Func = new System.Action(WaitIdle);
        m_chara.PlayMotion(BTL_MOTION.IDLE);
    }

    /// <summary>
    /// The next destination is taken only once the idle timer started in StartIdle has run out.
    /// </summary>
    private void WaitIdle()
    {
        if (!timer.IsReached)
        {
            return;
        }

        dest = m_cource.GetNextDest();
		StartMove();
    }

	/// <summary>
	/// 移動終了
	/// </summary>
	public void Stop()
	{
		// Leaves no step for Update to run until StartMove assigns one.
		m_proc.Func = null;
		m_chara.PlayMotion(BTL_MOTION.IDLE);
	}
}
