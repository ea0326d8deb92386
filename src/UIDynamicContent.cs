/*
 * Shows a long data list through a fixed pool of cell objects under the nearest UIPanel's
 * UIScrollView. The pool holds itemLines × itemsParLine cells, capped at itemMax. Initialize, or
 * Reset once Initialize has run, builds the pool in CreateEmptyCell and hooks OnMove to the
 * panel's onClipMove, so RecycleContent runs as the view scrolls. RecycleContent moves cells that
 * drift past the pool's span to the opposite end, gives them new data indices and reports each
 * change through eventScrollOut and eventScrollIn. It also sets the scroll bar's value and size
 * from the panel offset. Update can nudge the view until a given index comes into place.
 */
using UnityEngine;
using System;

[AddComponentMenu("NGUI/UI/DynamicContent")]

public class UIDynamicContent : MonoBehaviour
{

	/// <summary>
	/// Pairs a pooled cell with the data index it currently shows. The index may reach itemMax or
	/// more for cells parked out of view past the last item.
	/// </summary>
	public class Child
	{
		public int index;
		public Transform transform;
	}

	public GameObject prefab;
	public int itemWidth = 100;
	public int itemHeight = 100;
	public int itemsParLine = 1;	// 一行に表示する数 縦なら横に何個。横なら縦に何個。
	public int itemLines = 7;		// セルが何行あるか。縦に何行。横に何行。
	/// <summary>
	/// Replaced by Initialize and Reset.
	/// </summary>
	private int itemMax = 100;		// データ上のセルの数

	/// <summary>
	/// Each callback gets a data index and a cell transform. Scroll-in fires when a cell is created
	/// and each time it takes a new valid index. Scroll-out fires before a cell gives up a valid
	/// index.
	/// </summary>
	public Action<int,Transform> eventScrollIn;
	public Action<int,Transform> eventScrollOut;
	public Action<int,Transform> eventRefresh;

	public UIProgressBar mScrollBar;
	private BetterList<Child> mChildren = new BetterList<Child>();
	private Vector3 mScrollRootOrg;	// 本来のスクロール位置
	private Vector3 mScrollRootBack;// 小数点以下を切り上げ、最近ちらっと見たスクロール位置
	/// <summary>
	/// Update compares this against cell indices; any nonzero value means an automatic scroll is
	/// still pending.
	/// </summary>
	private int initLine;					// どの行にスクロールするか

	// 自分情報
	private Transform mTrans;
	private UIPanel mPanel;

	private UIScrollView mScroll;
	private bool mHorizontal = false;

	/// <summary>
	/// The order matters: CreateEmptyCell caches mPanel and mScroll, which the following calls use.
	/// </summary>
	public void Initialize(
		int item_max, 
		Action<int,Transform> scroll_in_callback,
		Action<int,Transform> scroll_out_callback = null,
		int init_line=0,
		Action<int,Transform> refresh_callback = null 
	)
	{
		itemMax = item_max;
		eventScrollIn = scroll_in_callback;
		eventScrollOut = scroll_out_callback;
		eventRefresh = refresh_callback;
		initLine = init_line;
		
		// 最大数と一致するか最大数を超える数のセルを作る
		CreateEmptyCell();
		RecycleContent();

		SetScrollBarResizeEvent();

		mPanel.Invalidate(true);
	}
	public void Reset(int item_max,int init_line=0)
	{
		// Reset is ignored until Initialize has run.
		if(mPanel==null)
		{
			return;
		}
		itemMax = item_max;
		initLine = init_line;
		
		// 最大数と一致するか最大数を超える数のセルを作る
		CreateEmptyCell();
		RecycleContent();
		
		mPanel.Invalidate(true);
	}
	
	
	// 表示を更新する。
	public void RefreshItem()
	{
		// Cells parked with an index outside 0 to itemMax-1 are skipped.
		for(int i=0;i<mChildren.size;i++)
		{
			if((eventRefresh!=null) && (mChildren[i].index>=0)&&(mChildren[i].index<itemMax))
			{
				eventRefresh(mChildren[i].index,mChildren[i].transform);
			}
		}
		
		
		mPanel.Invalidate(true);
		
	}
	public BetterList<Child> GetChildren()
	{
		return mChildren;
	}

	void OnMove(UIPanel panel)
	{
		RecycleContent();
	}

	private void CreateEmptyCell()
	{
		// Nothing is built when there is no UIScrollView or its movement is not purely horizontal
		// or vertical.
		if(!CacheScrollView()) return;
		
		// 親が動いた時
		mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		// Old cells are destroyed so that a rebuild starts again from index 0.
		foreach(Child n in mChildren)
		{
			Destroy(n.transform.gameObject);
		}
		mChildren.Clear();
		
		// セルの数の初期化
		int createLength;
		// For example, 7 lines × 1 per line gives 7 cells. With itemMax 5, only 5 are made, so the
		// whole list fits. Dragging is then disabled when it fits, and the view springs back
		// inside the panel.
		createLength = itemLines*itemsParLine;
		if(createLength > itemMax)
		{
			createLength = itemMax;
			
			mScroll.disableDragIfFits = true;
			//当たり判定が詰まってしまっている時があるはず
			mScroll.restrictWithinPanel=true;
			mScroll.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
			
		}
		else
		{
			//手前の当たり判定が詰まってしまっている時があるはず
			mScroll.restrictWithinPanel=false;
		}

		// セルの生成と初期化
		for( int i = 0; i < createLength; ++i )
		{
			Child child = new Child();
			child.index = i;

			GameObject trailer;
			
			
			// Without a prefab, each cell is an empty UIWidget of itemWidth × itemHeight.
			if( prefab )
			{
				trailer = (GameObject)Instantiate(prefab);
			}
			else
			{
				trailer = new GameObject("dummy_cell");
				UIWidget ww = trailer.AddComponent<UIWidget>();
				ww.width = itemWidth;
				ww.height = itemHeight;
			}

			Transform t = trailer.transform;
			// Cells are parented here at unit scale, so their local positions use the same grid
			// units as ResetChildPositions.
			t.parent = mTrans;
			t.localScale = Vector3.one;

			child.transform = t;
			mChildren.Add(child);

			// Invoke Callback
			if(eventScrollIn!=null)
			{
				eventScrollIn(child.index,t);
			}

		}

		// セルの初期化の終了
		ResetChildPositions();
		mScrollRootBack = mPanel.transform.localPosition;
		
		// 一回手動でスクロール位置初期化
		mScroll.ResetPosition();

		// The panel position after ResetPosition becomes the zero point for the scroll bar value
		// and the baseline for the next direction check.
		mScrollRootOrg = mPanel.transform.localPosition;
		mScrollRootBack = mScrollRootOrg;

		// スクロールバー初期化
		if(mScrollBar!=null)
		{
			if(mHorizontal)
			{
				// The bar is hidden when all lines fit; the line count is rounded up. For example,
				// itemMax 10 with 3 per line gives (10+2)/3 = 4 lines; at 100 each that is 400,
				// which is less than a panel height of 500, so alpha becomes 0.
				if(((itemMax+itemsParLine-1) / itemsParLine)*itemWidth < mPanel.width) mScrollBar.alpha=0;
				else mScrollBar.alpha=1;
			}
			else
			{
				if(((itemMax+itemsParLine-1)/ itemsParLine)*itemHeight < mPanel.height) mScrollBar.alpha=0;
				else mScrollBar.alpha=1;
			}
		}
	}
	//--------------------------------------------------------------------------
	// 参照キャッシュ
	//--------------------------------------------------------------------------
	bool CacheScrollView()
	{
		// Only Horizontal or Vertical movement returns true; any other movement returns false.
		mTrans = transform;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = mPanel.GetComponent<UIScrollView>();
		if (mScroll == null)
		{
			return false;
		}
		// スクロールする向き
		if(mScroll.movement == UIScrollView.Movement.Horizontal)
		{
			mHorizontal = true;
		}
		else if(mScroll.movement == UIScrollView.Movement.Vertical)
		{
			mHorizontal = false;
		}
		// 斜めは不可
		else
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// 子供たちの位置を初期化したい
	/// </summary>
	private void ResetChildPositions()
	{
		for (int i = 0; i < mChildren.size; ++i) {
			Transform t = mChildren[i].transform;
			// Vertical layout puts i%itemsParLine in columns and i/itemsParLine in rows going
			// down. With 3 per line, i = 4 lands at (itemWidth, -itemHeight). Horizontal layout
			// swaps the two.
			mChildren[i].transform.localPosition =
				mHorizontal?
				new Vector3(i/itemsParLine*itemWidth, -(i%itemsParLine)*itemHeight, 0)
				:new Vector3(i%itemsParLine*itemWidth, -(i/itemsParLine)*itemHeight, 0);
				
		}
	}

	private int Max(BetterList<Child> nums)
	{
		// An empty pool gives int.MinValue here and int.MaxValue in Min.
		int temp = int.MinValue;
		foreach(Child n in nums)
		{
			if( temp < n.index ) temp = n.index;
		}
		return temp;
	}

	private int Min(BetterList<Child> nums)
	{
		int temp = int.MaxValue;
		foreach(Child n in nums)
		{
			if( temp > n.index ) temp = n.index;
		}
		return temp;
	}


	// 初期位置が０行目以外の場合で有効になる。
	void Update()
	{
		// Stops as soon as the user drags. Otherwise the view moves up by a quarter item height
		// each frame until the cell holding index initLine sits above the panel's centre.
		if(initLine != 0)
		{
			// ドラッグされたら中止
			if(mScroll.isDragging)
			{
				initLine =0;
				return;
			}
			
			// スクロールがとまっていると、緩やかな慣性では移動しない。
			// なので、場所をちょっと動かす。
			mScroll.MoveRelative(new Vector3(0,itemHeight/4,0));
			
			// 求めていたものが来たらすぐ止める。
			foreach(Child n in mChildren)
			{
				if( n.index == initLine )
				{
					Vector3[] corners = mPanel.worldCorners;
					Vector3 pivotPoint = Vector3.Lerp(corners[0],corners[2],0.5f);

					if(n.transform.position.y > pivotPoint.y)
					{
						initLine=0;
					}
				}
			}
		}
	}

	private void RecycleContent()
	{
		// Here the pool already holds every item, so no cell is recycled and only the bar is
		// updated. For example, 5 cells of height 100 make 500 of content; in a 300 high panel, an
		// offset of 100 gives value 100/(500-300) = 0.5 and bar size 300/500 = 0.6.
		if(itemLines*itemsParLine>itemMax)
		{
			// セルの数が少ない時にスクロールバーを更新
			if(mHorizontal)
			{
				if(mScrollBar!=null)
				{
					UIScrollBar b = mScrollBar as UIScrollBar;
					float gscale = transform.localScale.x;
					b.value = -(mPanel.transform.localPosition-mScrollRootOrg).x/((itemWidth*gscale)*(mChildren.size+itemsParLine-1)/ itemsParLine-mPanel.width);
					b.barSize = mPanel.width/((itemWidth*gscale)*(mChildren.size+itemsParLine-1)/ itemsParLine);
				}
			}
			else
			{
				if(mScrollBar!=null)
				{
					UIScrollBar b = mScrollBar as UIScrollBar;
					float gscale = transform.localScale.y;
					b.value = (mPanel.transform.localPosition-mScrollRootOrg).y/((itemHeight*gscale)*(mChildren.size+itemsParLine-1)/ itemsParLine-mPanel.height);
					b.barSize = mPanel.height/((itemHeight*gscale)*(mChildren.size+itemsParLine-1)/ itemsParLine);
				}
			}
			
			return;
		}
		
		float itemSize;
		// Half the pool's extent along the scroll axis. With 7 cells, 2 per line and height 100,
		// (7+1)/2 = 4 lines, giving 200. A cell farther than this from the panel centre is
		// recycled and moves by twice this amount, the full pool extent.
		if(mHorizontal) itemSize = itemWidth*((mChildren.size+itemsParLine-1)/ itemsParLine)/2f;
		else            itemSize = itemHeight*((mChildren.size+itemsParLine-1)/ itemsParLine)/2f;

		// パネルの４点の座標を求める
		Vector3[] corners = mPanel.worldCorners;
		// The panel corners are converted into this transform's space so they compare directly
		// with the cells' localPosition.
		for(int i = 0; i < 4; i++)
		{
			Vector3 v = corners[i]; 
			v = mTrans.InverseTransformPoint(v);
			corners[i] = v;
		}

		// パネルの真ん中の座標を求める
		Vector3 pivotPoint = Vector3.Lerp(corners[0], corners[2], 0.5f);

		// 生成されているセルの真ん中をパネルの真ん中に合わせる
		Vector3 panels  = mPanel.transform.localPosition;
		
		// These are refreshed at the start of each group of itemsParLine cells, so cells in one
		// line share one base even as recycled cells raise the maximum.
		int maxIndex=0;
		int minIndex=0;

		// フラグ
		bool modified = false;
		

		// 元の位置を上から下へ
		if(mHorizontal)
		{
			// The panel has moved left since the last call, so content is advancing; cells left of
			// centre by more than itemSize wrap to the right end.
			if (panels.x-mScrollRootBack.x < 0f)
			{
				for(int i = 0; i < mChildren.size; i++)
				{
					// 毎回Max/Minで調べるのたるいから一回やったら値使いまわしてね
					if(i%itemsParLine==0)
						maxIndex = Max(mChildren);
					
					Transform t = mChildren[i].transform;
					float visible = t.localPosition.x - pivotPoint.x;
					int index = mChildren[i].index;

					if( visible < -itemSize )
					{
						// Keeps the cell's column. With 2 per line and a maximum index of 9, cells
						// with index 4 and 5 become 10 and 11.
						int next = maxIndex + 1 + index%itemsParLine;

						// The target index is within the data: scroll-out for the old index, move
						// the cell, then scroll-in for the new one.
						if(next < itemMax)
						{
							// Invoke
							if(eventScrollOut!=null && index>=0 && index<itemMax)
							{
								eventScrollOut(index,t);
							}
							index = next;
							
							Vector3 pos = t.localPosition;
							pos.x += itemSize * 2f;
							pos.y = -(index%itemsParLine)*itemHeight;	// 横スクロールの際には行方向にスクロールできない
							t.localPosition = pos;

							// Invoke 
							if(eventScrollIn!=null)
							{
								eventScrollIn(index,t);
							}
							mChildren[i].index = index;

							modified = true;
							mScroll.restrictWithinPanel = false;
							mScroll.dragEffect = UIScrollView.DragEffect.Momentum;
						}
						else
						{
							// スクロールの最大値を超えた。
							if(next < ((itemMax+itemsParLine-1)/itemsParLine*itemsParLine))
							{
								// Past the last item but still inside the final line's slots, for
								// example index 11 when itemMax is 11 with 2 per line, which gives
								// 12 slots. The cell takes the index but is parked outside the
								// panel, and no callbacks fire.
								mChildren[i].index = next;
								
								Vector3 pos = t.localPosition;
								pos.x += itemSize * 2f;
								pos.y = mPanel.height + itemHeight;
								t.localPosition = pos;
							}
							
							modified = true;		// mChildren[i].indexを読み出してるので再配置が必要
							// At the end, restriction and spring are switched on so the view
							// bounces back.
							mScroll.restrictWithinPanel = true;
							mScroll.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
						}
					}				
				}
			}
			else
			{
				// The backward pass runs from the last cell, refreshing the minimum at the first
				// cell of each line met in that order.
				for(int i = mChildren.size-1; i >= 0; --i)
				{
					if(i%itemsParLine==itemsParLine-1)
						minIndex = Min(mChildren);

					Transform t = mChildren[i].transform;
					float visible = t.localPosition.x - pivotPoint.x;
					int index = mChildren[i].index;
					
					if( visible > itemSize )
					{
						// With 2 per line and a minimum of 6, cells with index 14 and 15 become 4
						// and 5. A negative result means the start has been reached, so the cell
						// stays put and spring-back is switched on.
						int next = minIndex - itemsParLine + index%itemsParLine;

						if(next>=0)
						{
							// Invoke
							if(eventScrollOut!=null && index>=0 && index<itemMax)
							{
								eventScrollOut(index,t);
							}

							index = next;
							
							Vector3 pos = t.localPosition;
							pos.x -= itemSize * 2f;
							pos.y = -(index%itemsParLine)*itemHeight;	// 横スクロールの際には行方向にスクロールできない
							t.localPosition = pos;
							
							// Invoke 
							if(eventScrollIn!=null)
							{
								eventScrollIn(index,t);
							}
							mChildren[i].index = index;

							modified = true;
							mScroll.restrictWithinPanel=false;
							mScroll.dragEffect = UIScrollView.DragEffect.Momentum;
						}
						else
						{
							// 上限満杯。
							// 制限つける。
							
							mScroll.restrictWithinPanel=true;
							
							mScroll.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
						}
						
					}				
				}
			}

			// ソートする必要があったらする
			if(modified)
			{				
				// Sorting by x keeps list order matching the layout, which the per-line Max and
				// Min refresh relies on.
				SortChildrenHorizontal();
			}
			
			// スクロールバー更新
			if(mScrollBar!=null)
			{
				UIScrollBar b = mScrollBar as UIScrollBar;
				float gscale = transform.localScale.x;
				// Uses the whole data set. For example, itemMax 50, 1 per line and width 100 make
				// 5000 of content; in a 1000 wide panel, an x offset of -2000 gives value 0.5 and
				// bar size 0.2.
				b.value = -(mPanel.transform.localPosition-mScrollRootOrg).x/((itemWidth*gscale)*(itemMax+itemsParLine-1)/ itemsParLine-mPanel.width);
				b.barSize = mPanel.width/((itemWidth*gscale)*(itemMax+itemsParLine-1)/ itemsParLine);
			}
		}
		else	// Vertical
		{
			// 元の位置を上から下へ
			if (panels.y-mScrollRootBack.y > 0f)
			{
				// The panel has moved up since the last call; cells above centre by more than
				// itemSize wrap to the bottom.
				for(int i = 0; i < mChildren.size; i++)
				{
					if(i % itemsParLine==0)
						maxIndex = Max(mChildren);
					
					Transform t = mChildren[i].transform;
					float visible = t.localPosition.y - pivotPoint.y;
					int index = mChildren[i].index;
					
					if( visible > itemSize )
					{
						int next = maxIndex + 1 + index%itemsParLine;
						if(next < itemMax)
						{
							// Invoke
							if(eventScrollOut!=null && index>=0 && index<itemMax)
							{
								eventScrollOut(index,t);
							}

							index = next;
							
							Vector3 pos = t.localPosition;
							pos.y -= itemSize * 2f;
							// The column is recomputed from the new index.
							pos.x = (index%itemsParLine)*itemWidth;
							t.localPosition = pos;
							
							// Invoke 
							if(eventScrollIn!=null)
							{
								eventScrollIn(index,t);
							}
							mChildren[i].index = index;

							modified = true;
							mScroll.restrictWithinPanel=false;
							mScroll.dragEffect = UIScrollView.DragEffect.Momentum;
						}
						else
						{
							// スクロールの最大値を超えた。
							if(next < ((itemMax+itemsParLine-1)/itemsParLine*itemsParLine))
							{
								mChildren[i].index = next;
								
								Vector3 pos = t.localPosition;
								pos.y -= itemSize * 2f;
								// A parked cell is placed right of the panel, at panel width plus
								// one item width.
								pos.x = mPanel.width + itemWidth;
								t.localPosition = pos;
							}
							
							modified = true; // mChildren[i].indexを読み出してるので再配置が必要
							mScroll.restrictWithinPanel = true;
							mScroll.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
						}
					}				
				}
			}
			else
			{
				// The reverse vertical pass wraps cells below centre by more than itemSize back to
				// the top.
				for(int i = mChildren.size-1; i >=0 ; --i)
				{
					if(i % itemsParLine==itemsParLine-1)
						minIndex = Min(mChildren);

					Transform t = mChildren[i].transform;
					float visible = t.localPosition.y - pivotPoint.y;
					int index = mChildren[i].index;
					
					if( visible < -itemSize )
					{
						int next = minIndex-itemsParLine + index%itemsParLine;
						
						if(next >=0 )
						{
							// Invoke
							if(eventScrollOut!=null && index>=0 && index<itemMax)
							{
								eventScrollOut(index,t);
							}

							index = next;
							
							Vector3 pos = t.localPosition;
							pos.y += itemSize * 2f;
							pos.x = (index%itemsParLine)*itemWidth;
							t.localPosition = pos;
							
							// Invoke Callback 
							if(eventScrollIn!= null)
							{
								eventScrollIn(index,t);
							}
							mChildren[i].index = index;

							modified = true;
							mScroll.restrictWithinPanel=false;
							mScroll.dragEffect = UIScrollView.DragEffect.Momentum;
						}
						else 
						{
							mScroll.restrictWithinPanel=true;
							mScroll.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
						}
						
					}				
				}
			}
			
			// ソートする必要があったらする
			if(modified)
			{
				
				// Sorting top-first keeps list order matching the layout for the next pass.
				SortChildrenVirtical();
			}

			// スクロールバーを更新
			if(mScrollBar!=null)
			{
				UIScrollBar b = mScrollBar as UIScrollBar;
				float gscale = transform.localScale.y;
				b.value = (mPanel.transform.localPosition-mScrollRootOrg).y/((itemHeight*gscale)*(itemMax+itemsParLine-1)/ itemsParLine-mPanel.height);
				b.barSize = mPanel.height/((itemHeight*gscale)*(itemMax+itemsParLine-1)/ itemsParLine);
			}
		}


		// Stored so the next call can tell which direction the panel moved.
		mScrollRootBack = panels;
	}


	void SortChildrenVirtical()
	{
		mChildren.Sort(delegate(Child a,Child b)
		{
			// Higher y comes first, so the lowest indices in the layout lead the list.
			float sub = a.transform.localPosition.y - b.transform.localPosition.y;
			if(sub < 0) return 1;
			if(sub > 0) return -1;
			return 0;
		});
	}

	void SortChildrenHorizontal()
	{
		mChildren.Sort(delegate(Child a,Child b)
		{
			// Lower x comes first, matching the horizontal layout, where indices grow to the
			// right.
			float sub = a.transform.localPosition.x - b.transform.localPosition.x;
			if(sub < 0) return -1;
			if(sub > 0) return 1;
			return 0;
		});
	}

	void SetScrollBarResizeEvent()
	{
		// An optional ScrollBarAutoResizer on the scroll view's object is given the view and the
		// bar.
		ScrollBarAutoResizer resizer = mScroll.GetComponent<ScrollBarAutoResizer>();
		if(resizer)
		{
			resizer.SetResizeEvent(mScroll,mScrollBar);
		}
	}

	// 破棄防止の為falseにする
	void OnDisable()
	{
		if(mScrollBar!=null)
		{
			mScrollBar.gameObject.SetActive(false);
		}
	}
	void OnEnable()
	{
		if(mScrollBar!=null)
		{
			mScrollBar.gameObject.SetActive(true);
		}
	}
}
