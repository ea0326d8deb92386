/*
 * Turns the global FingerGestures callbacks into per-consumer slots. The singleton creates one
 * Event per Event.Type and subscribes its private handlers to FingerGestures. Each handler
 * forwards the gesture to every enabled slot holding a delegate for it. Consumers add or remove
 * delegates on Events[(int)Event.Type.X]. The static Events array is null until the singleton
 * wakes, so callers check the instance first. Slots are visited in enum order, TapPoint before
 * Camera, and on destroy the handlers are removed while the slots stay.
 */
using UnityEngine;

/// <summary>
/// 指のイベントを処理し、統一的に操作できるようにするためのクラス
/// </summary>
public class FingerGestureHandler : SingletonBase<FingerGestureHandler>
{
    //--------------------------------------------------------------
    #region プロパティ
    //--------------------------------------------------------------

    public static Event[] Events { get; private set; }

    #endregion
    //--------------------------------------------------------------
    #region 関数
    //--------------------------------------------------------------

    protected override void OnSingletonAwake()
    {
        // 最大数を確保
        Events = new Event[(int)Event.Type.Max];

        // Max is the slot count, not a slot, so indexes 0 to Max-1 each get a fresh Event.
        for( int i = 0; i < (int)Event.Type.Max; ++i )
        {
            Events[ i ] = new Event();
        }

        // Subscribing only after every slot exists means no handler can run over a null entry.
        FingerGestures.OnFingerUp += OnFingerUp;
        FingerGestures.OnLongPress += OnLongPress;
        FingerGestures.OnDragBegin += OnDragBegin;
        FingerGestures.OnDragMove += OnDragMove;
        FingerGestures.OnDragEnd += OnDragEnd;
        FingerGestures.OnTap += OnTap;
        FingerGestures.OnPinchBegin += OnPinchBegin;
        FingerGestures.OnPinchMove += OnPinchMove;
        FingerGestures.OnPinchEnd += OnPinchEnd;
    }

    /// <summary>
    /// シングルトンインスタンス破棄時のコール
    /// </summary>
    protected override void OnSingletonDestroy()
    {
        // Removing each added handler keeps FingerGestures from calling into a destroyed instance;
        // the Events array and its delegates are left as they are.
        FingerGestures.OnFingerUp -= OnFingerUp;
        FingerGestures.OnLongPress -= OnLongPress;
        FingerGestures.OnDragBegin -= OnDragBegin;
        FingerGestures.OnDragMove -= OnDragMove;
        FingerGestures.OnDragEnd -= OnDragEnd;
        FingerGestures.OnTap -= OnTap;
        FingerGestures.OnPinchBegin -= OnPinchBegin;
        FingerGestures.OnPinchMove -= OnPinchMove;
        FingerGestures.OnPinchEnd -= OnPinchEnd;
    }

    private void OnFingerUp( int fingerIndex, Vector2 fingerPos, float timeHeldDown )
    {
        foreach( Event evt in Events )
        {
            // A disabled slot is skipped without losing its delegates, so setting Enabled back to
            // true resumes delivery.
            if( evt.Enabled && evt.OnFingerUp != null )
            {
                evt.OnFingerUp( fingerIndex, fingerPos, timeHeldDown );
            }
        }
    }

    private void OnLongPress( Vector2 fingerPos )
    {
        foreach( Event evt in Events )
        {
            if( evt.Enabled && evt.OnLongPress != null )
            {
                evt.OnLongPress( fingerPos );
            }
        }
    }

    private void OnDragBegin( Vector2 fingerPos, Vector2 startPos )
    {
        foreach( Event evt in Events )
        {
            if( evt.Enabled && evt.OnDragBegin != null )
            {
                evt.OnDragBegin( fingerPos, startPos );
            }
        }
    }

    private void OnDragMove( Vector2 fingerPos, Vector2 delta )
    {
        foreach( Event evt in Events )
        {
            if( evt.Enabled && evt.OnDragMove != null )
            {
                evt.OnDragMove( fingerPos, delta );
            }
        }
    }

    private void OnDragEnd( Vector2 fingerPos )
    {
        foreach( Event evt in Events )
        {
            if( evt.Enabled && evt.OnDragEnd != null )
            {
                evt.OnDragEnd( fingerPos );
            }
        }
    }

    private void OnTap( Vector2 fingerPos )
    {
        foreach( Event evt in Events )
        {
            if( evt.Enabled && evt.OnTap != null )
            {
                evt.OnTap( fingerPos );
            }
        }
    }

    private void OnPinchBegin( Vector2 fingerPos1, Vector2 fingerPos2 )
    {
        foreach( Event evt in Events )
        {
            if( evt.Enabled && evt.OnPinchBegin != null )
            {
                evt.OnPinchBegin( fingerPos1, fingerPos2 );
            }
        }
    }

    private void OnPinchMove( Vector2 fingerPos1, Vector2 fingerPos2, float delta )
    {
        foreach( Event evt in Events )
        {
            if( evt.Enabled && evt.OnPinchMove != null )
            {
                // Both finger positions and the delta go through unchanged; GameCamera treats a
                // positive delta as shrinking its orthographic size.
                evt.OnPinchMove( fingerPos1, fingerPos2, delta );
            }
        }
    }

    private void OnPinchEnd( Vector2 fingerPos1, Vector2 fingerPos2 )
    {
        foreach( Event evt in Events )
        {
            if( evt.Enabled && evt.OnPinchEnd != null )
            {
                evt.OnPinchEnd( fingerPos1, fingerPos2 );
            }
        }
    }

    #endregion

    //--------------------------------------------------------------
    /// <summary>
    /// イベント管理
    /// </summary>
    public class Event
    {
        /// <summary>
        /// イベントの種類
        /// </summary>
        public enum Type
        {
            TapPoint = 0,   // タップポイント管理
            Camera,         // カメラ
            /// <summary>
            /// A new type must go before Max so the array grows to hold its slot.
            /// </summary>
            Max,
        }
        /// <summary>
        /// 有効・無効
        /// </summary>
        public bool Enabled;
        /// <summary>
        /// 指が離れた時のイベント
        /// </summary>
        public FingerGestures.FingerUpEventHandler OnFingerUp;
        /// <summary>
        /// 長押しした時のイベントハンドラ
        /// </summary>
        public FingerGestures.LongPressEventHandler OnLongPress;
        /// <summary>
        /// ドラッグ開始時のイベント
        /// </summary>
        public FingerGestures.DragBeginEventHandler OnDragBegin;
        /// <summary>
        /// ドラッグしたときのイベント
        /// </summary>
        public FingerGestures.DragMoveEventHandler OnDragMove;
        /// <summary>
        /// ドラッグ終了時のイベント
        /// </summary>
        public FingerGestures.DragEndEventHandler OnDragEnd;
        /// <summary>
        /// タッチしたときのイベントハンドラ
        /// </summary>
        public FingerGestures.TapEventHandler OnTap;
        /// <summary>
        /// ピンチ開始
        /// </summary>
        public FingerGestures.PinchEventHandler OnPinchBegin;
        /// <summary>
        /// ピンチハンドラ
        /// </summary>
        public FingerGestures.PinchMoveEventHandler OnPinchMove;
        /// <summary>
        /// ピンチ終了
        /// </summary>
        public FingerGestures.PinchEventHandler OnPinchEnd;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Event()
        {
            // Slots start enabled; a consumer can mute one by clearing Enabled instead of removing
            // its delegates.
            Enabled = true;
        }
    }
}
