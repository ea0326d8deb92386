/*
 * Shows a long vertical list with a small, fixed pool of cell objects that are reused as the NGUI
 * panel scrolls. Create builds m_object_num cells, stacks them m_height apart and gives cell i the
 * list index i. Each frame, Update checks whether any cell transform has moved. If one has, it
 * takes at most one hidden cell off one end and moves it to the other end of the shown run, firing
 * m_event_scroll_out for the old index and m_event_scroll_in for the new one. It then recomputes
 * the scroll bar. Create must run before Update does anything, and DestroyList puts the component
 * back into that idle state.
 */
using UnityEngine;

public class DynamicScrollList : MonoBehaviour {

    public UIPanel m_panel; //スクロールビューぱねる
    /// <summary>
    /// Called with a list index and the cell that now shows it, once per cell in Create and each
    /// time a cell is recycled to a new index.
    /// </summary>
    public System.Action<int, GameObject> m_event_scroll_in;
    /// <summary>
    /// Called with the index a cell is leaving, just before m_event_scroll_in gives it its new
    /// index.
    /// </summary>
    public System.Action<int, GameObject> m_event_scroll_out;

    public GameObject m_cell;   //生成するもの
    public Transform m_root;    //ルート
    public int m_object_num;    //最低画面分+2以上のオブジェクト数
    public int m_max_list;      //リスト最大数
    public UIProgressBar m_scroll_bar;  //スクロールバー
    public float m_width;   //幅
    public float m_height;  //高さ
    public int m_init_position; //初期表示位置(0～max_list-m_object_num)
    public int m_max_par_line;  //1行のセル数
    public Vector3 old_panel_pos;   //リストの初期表示位置

    /// <summary>
    /// The next four arrays are parallel and indexed by pool slot: cell transform, its widgets, a
    /// flag, and the list index the slot currently shows.
    /// </summary>
    Transform[] m_objects;
    UIWidget[][] m_widgets;
    bool[] m_visible;
    int[] m_index;
	public UIScrollView m_scroll_view;
    Vector3 m_root_pos_old;
    Vector3 m_scroll_root_org;
    float m_panel_height;


    //cell生成
    public void Create()
    {
        // Hides the bar when all rows fit in the panel; with m_height 100, 5 rows (500) under a
        // 600-high panel, the bar gets alpha 0.
        if( m_max_list * m_height < m_panel.height )     //表示出来ないならスクロールバー消す
        {
            m_scroll_bar.alpha = 0;
        }
        else
        {
            m_scroll_bar.alpha = 1;
        }
        // Clamps the pool and the start row so neither runs past the list; with m_max_list 3 and
        // m_object_num 5 the pool shrinks to 3, and an m_init_position of 2 then becomes 0.
        if( m_max_list < m_object_num )
        {
            m_object_num = m_max_list;
        }
        if( m_init_position + m_object_num > m_max_list )
        {
            m_init_position = m_max_list - m_object_num;
        }
        m_objects = new Transform[ m_object_num ];
        m_widgets = new UIWidget[ m_object_num ][];
        m_visible = new bool[m_object_num];
        m_index = new int[ m_object_num ];
        for( int i = 0; i < m_object_num; i++ )
        {
            m_objects[i] = ( SceneManager.Instantiate( m_cell ) as GameObject ).transform;
            m_objects[ i ].transform.parent = m_root;
            // Row r always sits at local y = -m_height * r; recycling below keeps this rule.
            m_objects[ i ].localPosition = new Vector3( 0, -m_height * i, 0 );
            m_objects[ i ].localRotation = Quaternion.identity;
            m_objects[ i ].localScale = Vector3.one;
            // Clears the flag so that placing a fresh cell is not read as a scroll on the first
            // Update.
            m_objects[ i ].hasChanged = false;
            m_widgets[i] = m_objects[ i ].GetComponentsInChildren<UIWidget>();
            m_visible[ i ] = false;
            m_index[ i ] = i;
            
            //生成イベント
            if( m_event_scroll_in != null )
            {
                m_event_scroll_in( i, m_objects[ i ].gameObject );
            }
        }
        m_root.hasChanged = false;
        m_root_pos_old = m_root.position;
        // Drops the bar's own callbacks; its value and size are written only by Update.
        m_scroll_bar.onChange = null;
        m_scroll_bar.onDragFinished = null;
		// Panel position at creation, the zero point for the scroll bar value in Update.
		m_scroll_root_org = m_panel.transform.localPosition;
		m_scroll_view = m_panel.GetComponent<UIScrollView>();
        old_panel_pos = m_panel.transform.localPosition;
    }

    //対象が表示範囲内にあるかどうかを返す
    bool IsVisible( UIWidget[] widgets )
    {
        // A cell counts as shown if any one of its widgets is inside the panel; a cell with no
        // widgets never does.
        foreach( var sprite in widgets )
        {
            if( m_panel.IsVisible( sprite ) == true )
            {
                return true;
            }
        }
        return false;
    }

    //最大値
    int Max( params int[] v )
    {
        // Returns int.MinValue for an empty argument list; Min below returns int.MaxValue in the
        // same case.
        var max = int.MinValue;
        foreach( var i in v )
        {
            if( i > max ) max = i;
        }
        return max;
    }

    //最小値
    int Min( params int[] v )
    {
        var min = int.MaxValue;
        foreach( var i in v )
        {
            if( i < min ) min = i;
        }
        return min;
    }

    void OnDisable()
    {
        m_scroll_bar.gameObject.SetActive( false );
    }

    void OnEnable()
    {
        m_scroll_bar.gameObject.SetActive( true );
    }

    void Update()
    {
        // Nothing to do until Create has built the pool, or after DestroyList has cleared it.
        if( m_objects == null )
        {
            return;
        }

        // Applies the start row once, as a drag fraction. For example, with m_height 100, 20 rows,
        // a 500-high panel and a start of 5, the fraction is 500 / (2000 - 500) = 0.333.
        if( m_init_position != 0)
        {
            m_scroll_view.SetDragAmount( 0, m_init_position * m_height / ( (float)m_height * m_max_list - m_panel.height ), false );
            m_init_position = 0;
        }

        bool changed = false;
        // Every set flag is cleared here, because nothing else resets them and a stale flag would
        // trigger this work every frame.
        foreach( var obj in m_objects )
        {
            if( obj.hasChanged )
            {
                changed = true;
                obj.hasChanged = false;
            }
        }
        if( changed )
        {
            // Highest and lowest list indices in the pool, taken before any recycling this frame.
            var i_right = Max( m_index );
            var i_left = Min( m_index );
            // The sign of root_move.y tells the scroll direction used to pick which end to
            // recycle.
            Vector3 root_move = m_root.position - m_root_pos_old;
            m_root_pos_old = m_root.position;

            int right_around_count = 0;
            int left_around_count = 0;
            for( int i = 0 ; i < m_objects.Length ; i++ )
            {
                var visible = IsVisible( m_widgets[ i ] );
                var sides = m_panel.GetSides( null );

                if( visible == false )
                {
                    //右詰まり
                    if( m_index[ i ] <= i_left + 1 )
                    {
                        if( sides[ 1 ].y < m_objects[ i ].position.y ) //上にはみ出ている
                        {
                            ++left_around_count;
                        }
                    }

                    //左詰まり
                    if( m_index[ i ] >= i_right - 1 )
                    {
                        if( sides[ 1 ].y > m_objects[ i ].position.y ) //下にはみ出ている
                        {
                            ++right_around_count;
                        }
                    }
                }
            }

            // Moves the lowest-index cell to just past the highest one. For example, with indices
            // 0 to 6, the slot showing 0 becomes 7 at y = -700. Past the last row (i_right
            // reaching m_max_list) nothing moves. The break limits this to one cell per frame.
            if( left_around_count >= 1 && root_move.y > 0 )
            {
                for( int i = 0 ; i < m_objects.Length ; i++ )
                {
                    if( m_index[ i ] == i_left )
                    { 
                        ++i_right;
                        if( i_right < m_max_list )
                        {
                            if( m_event_scroll_out != null )
                            {
                                m_event_scroll_out( m_index[ i ], m_objects[ i ].gameObject );
                            }
                            m_index[ i ] = i_right;
                            if( m_event_scroll_in != null )
                            {
                                m_event_scroll_in( m_index[ i ], m_objects[ i ].gameObject );
                            }
                            m_objects[ i ].localPosition = new Vector3( m_objects[ i ].localPosition.x, -m_height * m_index[ i ], m_objects[ i ].localPosition.z );
                            // Keeps this repositioning from counting as a scroll on the next
                            // frame.
                            m_objects[ i ].hasChanged = false;
                        }
                        break;
                    }
                }
            }

            // The mirror case moves the highest-index cell to just before the lowest one, and
            // stops at index 0.
            if( right_around_count >= 1 && root_move.y < 0 )
            {
                for( int i = 0 ; i < m_objects.Length ; i++ )
                {
                    if( m_index[ i ] == i_right )
                    {
                        --i_left;
                        if( i_left >= 0 )
                        {
                            if( m_event_scroll_out != null )
                            {
                                m_event_scroll_out( m_index[ i ], m_objects[ i ].gameObject );
                            }
                            m_index[ i ] = i_left;
                            if( m_event_scroll_in != null )
                            {
                                m_event_scroll_in( m_index[ i ], m_objects[ i ].gameObject );
                            }
                            m_objects[ i ].localPosition = new Vector3( m_objects[ i ].localPosition.x, -m_height * m_index[ i ], m_objects[ i ].localPosition.z );
                            m_objects[ i ].hasChanged = false;
                        }
                        break;
                    }
                }
            }

            // scroll bar 
            var bar = m_scroll_bar as UIScrollBar;
            // Maps the panel's offset over the scrollable height to 0..1, and the visible share to
            // the bar size. For example, with m_height 100, 20 rows, a 500-high panel and a 300
            // offset, value = 300 / 1500 = 0.2 and barSize = 500 / 2000 = 0.25.
            bar.value = ( m_panel.transform.localPosition - m_scroll_root_org ).y / ( (float)m_height * m_max_list - m_panel.height );
            bar.barSize = m_panel.height / ( (float)m_height * (float)m_max_list);
        }
    }

    //生成物削除
    public void DestroyList()
    {
        for( int i = 0 ; i < m_objects.Length ; i++ )
        {
            if( m_objects[ i ] != null )
            {
                GameObject.Destroy( m_objects[ i ].gameObject );
            }
        }
        // With the arrays null, Update returns at once until Create is called again.
        m_objects = null;
        m_widgets = null;
        m_visible = null;
        m_index = null;
        m_scroll_bar.alpha = 0;
    }

    //最初に戻る
    public void ResetPosition()
    {
        // Puts the panel back where it stood at the end of Create.
        m_panel.transform.localPosition = old_panel_pos;
    }
}
