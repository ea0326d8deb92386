/*
 * Validates ship prefab hierarchies as a Unity integration test. Start runs ShipHierarchyTest over
 * the prefab files directly under PREFAB_PATH and marks the test passed or failed. Each file that
 * passes both IsValidModel filters is loaded and handed to CheckHierarchy, which picks
 * MOTHER_HIERARCHY when the name contains a MOTHER_TYPE entry and STANDARD_HIERARCHY otherwise. A
 * hierarchy is a tree of Node objects: each ChildNode finds its same-named child Transform, runs
 * its Checker list on it, then recurses into its children, and problems go to the Unity console
 * through Logger. A result is false if any node or checker reports false, and checking continues
 * past failures so every problem is logged.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

// 船のプレハブの構造をテストするクラス
public class ShipModelHierarchyTest : MonoBehaviour {

	// プレハブの格納場所
	private const string PREFAB_PATH = "Assets/Download/Prefabs/Models/Ship";

	// ログ出力用のクラス
	private static class Logger {
		private static List<string> error_list = new List<string>();
		private static string file_path = "C:/ship_hierarchy_error.txt";

		/// <summary>
		/// Empties the message list; Start calls this before each run.
		/// </summary>
		public static void Clear() {
			error_list.Clear();
		}

		/// <summary>
		/// Messages go straight to the Unity console; the boolean result is decided separately by
		/// the caller.
		/// </summary>
		public static void LogError(string msg) {
			Debug.LogError(msg);
		}

		public static void LogWarning(string msg) {
			Debug.LogWarning(msg);
		}

		public static void OutErrorFile() {
		}
	}


	// 以下船の構造定義
	/*
	必須かどうかはそのノードをプレハブ側に再現しないといけないかどうかを表す。
	*/
	/**
	 * Node - 船のノードツリーの構造を管理する
	 */ 
	private abstract class Node {
		public string name { get; private set; }
		/// <summary>
		/// When true, a missing Transform for this node makes ChildNode.Check fail and log an
		/// error; when false, absence is accepted and the subtree is skipped.
		/// </summary>
		public bool is_need { get; private set; }
		/// <summary>
		/// Null means there are no child nodes to check; both Check overrides test for null before
		/// iterating.
		/// </summary>
		public Node[] children { get; private set; }
		/// <summary>
		/// Null means there are no checkers; the shorter constructor overloads pass null here.
		/// </summary>
		public Checker[] checkers { get; private set; }

		// 子ノードなしの場合
		public Node(string name, bool is_need) : this(name, is_need, null, null) {
		}
		// 子ノードありの場合
		public Node(string name, bool is_need, Node[] children) : this(name, is_need, children, null) {
		}
		// 検証オプション付き
		public Node(string name, bool is_need, Node[] children, params Checker[] checkers) {
			this.name = name;
			this.is_need = is_need;
			this.children = children;
			this.checkers = checkers;
		}

		// 構造検証用の関数
		public abstract bool Check(string model_name, Transform parent);

	}

	/*
	 * ChildNode - Nodeツリー上で親をもつNode 
	 */
	private class ChildNode : Node {
		// 子ノードなしの場合
		public ChildNode(string name, bool is_need) : base(name, is_need, null, null) {
		}
		// 子ノードありの場合
		public ChildNode(string name, bool is_need, Node[] children) : base(name, is_need, children, null) {
		}

		// 検証オプション付き
		public ChildNode(string name, bool is_need, Node[] children, params Checker[] checkers) : base(name, is_need, children, checkers) {
		}

		// 名前なし
		public ChildNode(Node[] children) : base(null, true, children, null) {
		}

		// 名前なし、検証オプション付き
		public ChildNode(Node[] children, params Checker[] checkers) : base(null, true, children, checkers) {
		}

		// ノードをチェック
		public override bool Check(string model_name, Transform parent) {
			// Looks up only a direct child of parent with this node's name; a missing child yields
			// null, which the else branch handles.
			Transform t = parent.FindChild(name);
			bool result = true;
			if(t) {

				// 検証オプションのチェック
				if(checkers != null) {
					foreach(var checker in checkers) {
						// Every checker runs even after one fails, so all naming and animation
						// problems for this node are logged in one pass.
						if(!checker.Check(model_name, t, this)) {
							result = false;
						}
					}
				}

				// 子ノードのチェック
				if(children != null) {
					foreach(var child in children) {
						// Children are searched under t, the Transform found for this node, not
						// under the original parent.
						if(!child.Check(model_name, t)) {
						result = false;
						}
					}
				}
			} else {
				// An optional node that is absent returns true silently, and its children are not
				// visited.
				if(is_need) {
					result = false;
					Logger.LogError(string.Format("{0}の{1}がありません.", model_name, name));
				}
			}
			return result;
		}
	}

	/*
	 * RootNode - ルートノード。Nodeの総合である
	 */
	private class RootNode : Node {
		// 子ノードありの場合
		public RootNode(Node[] children) : base(null, true, children, null) {
		}

		// 検証オプション付き
		public RootNode(Node[] children, params Checker[] checkers) : base(null, true, children, checkers) {
		}
		
		
		// ノードをチェック
		public override bool Check(string model_name, Transform root) {
			bool result = true;

			// Root checkers receive the prefab root itself, since the root node has no name to
			// look up.
			if(checkers != null) {
				foreach(var checker in checkers) {
					if(!checker.Check(model_name, root, this)) {
						result = false;
					}
				}
			}

			// 子ノードのチェック
			if(children != null) {
				// The foreach casts each entry to ChildNode, so every child of a root must be a
				// ChildNode or the loop throws InvalidCastException.
				foreach(ChildNode child in children) {
					if(!child.Check(model_name, root)) {
					result = false;
					}
				}
			}

			return result;

			
		}
	}

	/*
	 * Checker - Nodeの構造検証をするためのクラス群
	 */
	private abstract class Checker {
		/// <summary>
		/// Returns false to mark the node as failed; each implementation logs its own message. node
		/// may be null when the call comes from PartMatchNodeChecker.
		/// </summary>
		public abstract bool Check(string model_name, Transform t, Node node);
	}


	/*
	 * AnimationChecker - Animationが実装されているかチェック
	 */
	private class AnimationChecker : Checker {
		public override bool Check(string model_name, Transform t, Node node) {
			// Uses the legacy Animation component shortcut; a Transform without one fails and is
			// reported under the node's name.
			if(t.animation == null) {
				Logger.LogError(string.Format("{0}の{1}にアニメーションがついてません.", model_name, node.name));
				return false;
			}

			return true;
		}
	}

	/*
	 * NameChecker - 名前が一致しているかどうかチェック
	 */
	private class NameChecker : Checker {
		private string name;

		public NameChecker(string name) {
			this.name = name;
		}

		public override bool Check(string model_name, Transform t, Node node) {
			// Exact, case-sensitive comparison of the whole Transform name with the expected name.
			bool result = (name == t.name);
			if(!result) {
				Logger.LogError(string.Format("{0}の{1}は命名に誤りがあります. 想定:{2}", model_name, t.name, name));
			}
			return result;
		}
	}

	/*
	 * RegExpChecker - 正規表現でチェック
	 */
	private class RegExpChecker : Checker {
		private string word;

		public RegExpChecker(string word) {
			this.word = word;
		}

		public override bool Check(string model_name, Transform t, Node node) {
			// word is used as a regular expression pattern, so the name passes if the pattern
			// matches anywhere in it.
			bool result = Regex.IsMatch(t.name, word);
			if(!result) {
				Logger.LogError(string.Format("{0}の{1}は命名に誤りがあります.{2}という文字列を含む必要があります", model_name, t.name, word));
			}
			return result;
		}
	}

	/*
	 * PartMatchNodeChecker - 特定のnameを含んでいる場合だけ、checkerの評価を行う。
	 */
	private class PartMatchNodeChecker : Checker {
		private string match_word;
		private Checker checker;

		public PartMatchNodeChecker(string match_word, Checker checker) {
			this.match_word = match_word;
			this.checker = checker;
		}

		public override bool Check(string model_name, Transform t, Node node) {
			bool result = true;
			// Passing true includes t itself and inactive descendants at any depth. For example,
			// with match_word hide and a NameChecker for _baseobj_01_hide_01_, a descendant named
			// _baseobj_01_hide_02_ contains hide and fails the exact name check, while a tree with
			// no name containing hide passes.
			foreach(var over_drive in t.GetComponentsInChildren<Transform>(true)) {
				if(over_drive.name.IndexOf(match_word) > -1) {
					// The inner checker receives null for node, so it must not depend on node.
					if(!checker.Check(model_name, over_drive, null)) {
						result = false;
					}
				}
			}
			return result;
		}
	}

	/*
	 * 登録した関数をすべて呼び、いずれか一つでも失敗していればNGとする。
	 */
	private class AnyChecker : Checker {
		/// <summary>
		/// Delegates share Check's signature, which lets static lambdas such as CheckLocalPosZero
		/// act as checkers.
		/// </summary>
		private Func<string, Transform, Node, bool>[] Funcs;

		public AnyChecker(params Func<string, Transform, Node, bool>[] Funcs) {
			this.Funcs = Funcs;
		}

		public override bool Check(string model_name, Transform t, Node node) {
			bool result = true;
			// All delegates run even after a false result; the checker fails if any one of them
			// returns false.
			foreach(var checkFunc in Funcs) {
				if(!checkFunc(model_name, t, node)) {
					result = false;
				}
			}

			return result;
		}
	}

	// いろんなチェックメソッド
	/**
	 * ルート付近をチェック
	 * localPositionが0であるべき
	 *
	 * model_name : モデル名、パスカット済み
	 * node : ノードの情報
	 */ 
	private static Func<string, Transform, Node, bool> CheckLocalPosZero =
		(string model_name, Transform t, Node node) => {
		// Uses exact vector equality, so any nonzero offset triggers the warning; the lambda still
		// returns true, so this check only warns and never fails the test.
		bool result = (t.localPosition == Vector3.zero);
		if(!result) {
			Logger.LogWarning(string.Format("{0}の{1}は親ノードから大きく位置がずれている可能性があります.(想定ではX:0 Y:0 Z:0のはず).", model_name, t.name));
		}
		return true;
	};

	/**
	 * _grid_と甲板の高さのノードのyの差があるか
	 *
	 * model_name : モデル名 パスカット済み
	 * node : ノードの情報
	 */
	private static Func<string, Transform, Node, bool> CheckObjectPosY =
		(string model_name, Transform t, Node node) => {
		// Allowed difference in world Y between _grid_ and each deck-height node.
		const float TOLERANCE = 1.0f;

		// 甲板の高さのノード一覧
		List<string> deckNodeLists = new List<string>()
		{
			"_baseobjroot_01_",
			"_baseobjroot_02_",
			"_baseobjroot_03_",
			"_baseobjroot_04_",
			"_baseobjroot_05_",
			"_shipobj_01_",
			"_shipobj_02_",
			"_shipobj_03_",
		};

		// Maps a substring of the model name to the deck node names to skip for that model; the
		// first key found in model_name wins.
		Dictionary<string, List<string>> ignore_node_lists = new Dictionary<string, List<string>>()
		{
		};


		// モデル名で特例あったらそっち見る
		List<string> ignore_node_list = null;
		foreach(string key in ignore_node_lists.Keys) {
			if(model_name.IndexOf(key) > -1) {
				ignore_node_list = ignore_node_lists[key];
				break;
			}
		}

		// 必須ノードのチェック
		Transform grid = t.FindChild("_grid_");
		// _grid_ is looked up as a direct child of the checked Transform; without it there is no
		// reference height, so the check fails here.
		if(grid == null) {
			Logger.LogError(string.Format("{0}の{1}がありません.", model_name, "_grid_"));
			return false;
		}
		// Uses world position, not local position, so parent offsets count toward the comparison.
		float base_y = grid.position.y;

		// オブジェクトのチェックはここから
		bool result = true;
		// Walks every descendant, including inactive ones, and compares only the names listed in
		// deckNodeLists.
		foreach(var child in t.GetComponentsInChildren<Transform>(true)) {
			string name = child.name;
			if(deckNodeLists.Contains(name)) {
				if(ignore_node_list != null) {
					if(ignore_node_list.Contains(name)) {
						continue;
					}
				}

				// For example, base_y 2.0 and a node at y 3.5 give y_diff -1.5; its absolute value
				// exceeds 1.0, so a warning is logged. Height mismatches only warn and leave
				// result true.
				float y_diff = base_y - child.position.y;
				if(TOLERANCE < Mathf.Abs(y_diff)) {
					Logger.LogWarning(
						string.Format(
						"{0}の{1}のpostion.Y が甲板の高さと大きく異なります,(衝角用ノードの場合,Ignoreに設定するのでご連絡ください）."
						 , model_name, name));
				}
			}
		}

		return result;
		
	};



	// 通常の船の構造
	static readonly RootNode STANDARD_HIERARCHY = 
		new RootNode(new ChildNode[]{
			new ChildNode("_base_broken_01_", true, new ChildNode[]{ 
				new ChildNode("_baseobjroot_01_", true, new ChildNode[]{
					new ChildNode("_baseobj_01_", true, 
						null, new Checker[]{
								new AnimationChecker(),
								new AnyChecker(CheckLocalPosZero),
								new PartMatchNodeChecker("hide", new NameChecker("_baseobj_01_hide_01_")),
								new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_01_roty_01_"))
							}),
				}),

				new ChildNode("_baseobjroot_02_", false, new ChildNode[]{
					new ChildNode("_baseobj_02_", true, 
						null, new Checker[]{
								new AnimationChecker(),
								new AnyChecker(CheckLocalPosZero),
								new PartMatchNodeChecker("hide", new NameChecker("_baseobj_02_hide_01_")),
								new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_02_roty_01_"))
							}),
				}),

				new ChildNode("_baseobjroot_03_", false, new ChildNode[]{
					new ChildNode("_baseobj_03_", true, 
						null, new Checker[]{
								new AnimationChecker(),
								new AnyChecker(CheckLocalPosZero),
								new PartMatchNodeChecker("hide", new NameChecker("_baseobj_03_hide_01_")),
								new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_03_roty_01_"))
							}),
				}),

				new ChildNode("_shipobj_01_", false),
				new ChildNode("_shipobj_02_", false),
				new ChildNode("_shipobj_03_", false),
				new ChildNode("_heropos_01_", true)
			}),
			new ChildNode("_grid_",true),
		},
		new Checker[]{
			new AnimationChecker(),
			new AnyChecker(CheckObjectPosY),
		});

	// 母艦の構造
	static readonly RootNode MOTHER_HIERARCHY = 
		new RootNode(new ChildNode[]{
			new ChildNode("_base_broken_01_", true, new ChildNode[]{ 
				new ChildNode("_basecannonroot_01_", true, new ChildNode[]{
					new ChildNode("_basecannon_01_",true, new ChildNode[]{
						new ChildNode("_basecannon_01_roty_01_", true)
					}),
				}),
				new ChildNode("_basecannonroot_02_", false, new ChildNode[]{
					new ChildNode("_basecannon_02_",true, new ChildNode[]{
						new ChildNode("_basecannon_02_roty_01_", true)
					}),
				}),

				new ChildNode("_baseobjroot_01_", true, new ChildNode[]{
					new ChildNode("_baseobj_01_", true, 
						null, new Checker[]{
								new AnimationChecker(),
								new AnyChecker(CheckLocalPosZero),
								new PartMatchNodeChecker("hide", new NameChecker("_baseobj_01_hide_01_")),
								new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_01_roty_01_"))
							}),
				}),
				new ChildNode("_baseobjroot_02_", false, new ChildNode[]{
					new ChildNode("_baseobj_02_", true, 
						null, new Checker[]{
							new AnimationChecker(),
							new AnyChecker(CheckLocalPosZero),
							new PartMatchNodeChecker("hide", new NameChecker("_baseobj_02_hide_01_")),
							new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_02_roty_01_"))
							}),
					}),
				new ChildNode("_baseobjroot_03_", false, new ChildNode[]{
					new ChildNode("_baseobj_03_", true, 
						null, new Checker[]{
							new AnimationChecker(),
							new AnyChecker(CheckLocalPosZero),
							new PartMatchNodeChecker("hide", new NameChecker("_baseobj_03_hide_01_")),
							new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_03_roty_01_"))
							}),
					}),

				new ChildNode("_shipobj_01_", false),
				new ChildNode("_shipobj_02_", false),
			}),

			new ChildNode("_base_broken_02_", true, new ChildNode[]{
				new ChildNode("_basecannonroot_03_", false, new ChildNode[]{
					new ChildNode("_basecannon_03_",true, new ChildNode[]{
						new ChildNode("_basecannon_03_roty_01_", true)
					}),
				}),
				new ChildNode("_basecannonroot_04_", false, new ChildNode[]{
					new ChildNode("_basecannon_04_",true, new ChildNode[]{
						new ChildNode("_basecannon_04_roty_01_", true)
					}),
				}),

				new ChildNode("_shipobj_03_", false),
			}),

			new ChildNode("_grid_",true),
		},
		new Checker[]{
			new AnimationChecker(),
			new AnyChecker(CheckObjectPosY),
			new PartMatchNodeChecker("_heropos_01_", new NameChecker("_heropos_01_")),
			new PartMatchNodeChecker("_heropos_02_", new NameChecker("_heropos_02_")),
			new PartMatchNodeChecker("_heropos_03_", new NameChecker("_heropos_03_")),
			new PartMatchNodeChecker("_heropos_04_", new NameChecker("_heropos_04_")),
			new PartMatchNodeChecker("_heropos_05_", new NameChecker("_heropos_05_")),
		});

	// 母艦の種族
	static readonly string[] MOTHER_TYPE = new string[] {
		"_ship_mother_basic_",
		"_ship_enemy_ghost_",
		"_ship_enemy_meiryu_",
		"_ship_enemy_royalnavy_",
		"_ship_enemy_ref_",
	};

	// チェック対象外のモデル
	static readonly string[] IGNORE_MODEL = new string[] {
		 "_ship_fort_base_",
		 "_ship_fort_sub_"
	};

	// チェック開始
	private void Start() {
		Logger.Clear();
		// Passes or fails the integration test for this GameObject based on the combined result of
		// all checked prefabs.
		if(ShipHierarchyTest(IGNORE_MODEL)) {
			IntegrationTest.Pass(gameObject);
		} else {
			IntegrationTest.Fail(gameObject);
			Logger.OutErrorFile();
		}
	}

	// チェック本体
	public static bool ShipHierarchyTest(string[] ignore_model) {
		bool result = true;

		// ファイル一覧を取得
		string[] files = System.IO.Directory.GetFiles(PREFAB_PATH, "*", System.IO.SearchOption.TopDirectoryOnly);

		// Only files directly in PREFAB_PATH are listed; subfolders are not searched.
		foreach(string path in files) { // 直下のファイル一覧
			// The ignore-list filter runs first, then the extension and name filter.
			if(IsValidModel(path, ignore_model)) {
				if(IsValidModel(path)) {
					GameObject model = ResourceLoader.Load(path) as GameObject;
					string model_name = model.name;
					Transform root = model.transform;
					// An exception in one prefab is logged and counted as a failure, and the loop
					// continues with the remaining files.
					try {
						if(CheckHierarchy(model_name, root)) {
							// チェックOK
						} else {
							// チェック結果にNGがあれば記録しておく。
							result = false;
						}

					} catch(Exception e) {
						Debug.LogError(string.Format("{0}で例外が発生しました.", model_name));
						Debug.LogException(e);
						result = false;
					}
				}
			}
		}

		return result;
	}


	/*
	 * チェック対象になるかどうかを決める関数 
	 */
	private static bool IsValidModel(string model) {
		//ダウンロードされたリソースを見ている
		if(System.IO.Path.GetExtension(model) != ".prefab") {
			// Any file whose extension is not .prefab is skipped.
			return false;
		}

		// Paths containing _col_ are excluded, and the next test excludes paths lacking _ship_.
		if(model.IndexOf("_col_") >= 0) {
			return false;
		}

		if(model.IndexOf("_ship_") < 0) 
		{
			return false;
		}

		if(model.IndexOf("_idflag_") > 0)
		{
			return false; 
		}

		return true;
	}

	// チェック対象になるか、ignoreなどで
	private static bool IsValidModel(string path, string[] ignore_model) {
		// Plain substring match on the full path, so an entry can match anywhere in it, including
		// folder names.
		foreach(string model_name in ignore_model) {
			if(path.IndexOf(model_name) > -1) {
				return false;
			}
		}

		return true;
	}
	
	// モデル名から母艦型かどうか
	private static bool IsMotherShip(string model_name) {
		// The first MOTHER_TYPE entry found as a substring decides. For example, a name containing
		// _ship_enemy_ghost_ counts as a mother ship.
		foreach(string model in MOTHER_TYPE) {
			if(model_name.IndexOf(model) > -1) {
				return true;
			}
		}
		return false;
	}


	// 名前に合わせてチェックする。
	private static bool CheckHierarchy(string model_name, Transform t) {
		// Each call walks the whole chosen tree, starting from the prefab root.
		return IsMotherShip(model_name) ? MOTHER_HIERARCHY.Check(model_name, t) : STANDARD_HIERARCHY.Check(model_name, t);
	}

}
