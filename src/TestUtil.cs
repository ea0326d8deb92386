/*
 * Reflection helpers let tests read, write and invoke members of any access level. Rounding and
 * field-by-field equality helpers support assertions. CreateTestBtlMain builds a minimal battle
 * scene around a BtlMain installed as the static instance, and DestroyTestBtlMain tears it down.
 * JSON fixtures under Assets are parsed into user, base and scout data objects. TryClick sends a
 * synthetic NGUI click to whatever lies under a point.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

public class TestUtil
{
  /* Reflectionを利用したTestになるべく依存しない関数郡 */

  // privateフィールドの値を取得する
  public static object GetValue<T>(object instance, string field_name)
  {
    // The field is looked up on T rather than on the instance's runtime type, so private fields
    // declared on T are found even for a derived instance.
    return _GetValue<T>(instance, field_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.GetField);
  }

  // staticprivateフィールドの値を取得する
  public static object GetStaticValue<T>(string field_name)
  {
    return _GetValue<T>(null, field_name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.GetField);
  }

  private static object _GetValue<T>(object instance, string field_name, BindingFlags binding_flags)
  {
    // GetField returns null when no field matches, and the next line then throws a
    // NullReferenceException.
    FieldInfo field = typeof(T).GetField(field_name, binding_flags);
    return field.GetValue(instance);
  }

  // privateフィールドに値を設定する
  public static void SetValue<T>(object instance, string field_name, object value)
  {
    _SetValue<T>(instance, field_name, value, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.SetField);
  }

  // staticprivateフィールドに値を設定する
  public static void SetStaticValue<T>(string field_name, object value)
  {
    _SetValue<T>(null, field_name, value, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.SetField);
  }

  private static void _SetValue<T>(object instance, string field_name, object value, BindingFlags binding_flags)
  {
    FieldInfo field = typeof(T).GetField(field_name, binding_flags);
    field.SetValue(instance, value);
  }

  // privateメソッドを呼び出す
  public static object Invoke<T>(object instance, string function_name, params object[] args)
  {
    return _Invoke<T>(instance, function_name, args, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.InvokeMethod);
  }

  // staticprivateメソッドを呼び出す
  public static object InvokeStatic<T>(string function_name, params object[] args)
  {
    return _Invoke<T>(null, function_name, args, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.InvokeMethod);
  }

  private static object _Invoke<T>(object instance, string function_name, object[] args, BindingFlags binding_flags)
  {
    // The method is chosen from args, so the argument types must match one overload.
    return typeof(T).InvokeMember(function_name, binding_flags, null, instance, args);
  }

  // The forms without a type argument look the member up on the instance's own type (which also
  // sees protected members of its base classes, but not private ones).
  public static object GetValue(object instance, string field_name)
  {
    // A null instance throws here, before any lookup happens.
    return instance.GetType().GetField(field_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(instance);
  }

  public static void SetValue(object instance, string field_name, object value)
  {
    instance.GetType().GetField(field_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(instance, value);
  }

  public static object Invoke(object instance, string function_name, params object[] args)
  {
    return instance.GetType().InvokeMember(function_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.InvokeMethod, null, instance, args);
  }

  // メソッドをデリゲートに変換
  public static System.Delegate GetMethodAsDelegate<T>(Type delegate_type, object instance, string function_name)
  {
    // The method name must be unique on T, because overloads make GetMethod throw. The delegate is
    // bound to the given instance.
    MethodInfo method = typeof(T).GetMethod(function_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
    return Delegate.CreateDelegate(delegate_type, instance, method);
  }

  // ベクトルとデータの丸め専用関数
  public static float RoundFloat(float value, int digit = -2)
  {
    // digit is the power of ten of the rounding step. With digit -2, 1.23456 becomes 123.456,
    // rounds to 123 and gives about 1.23. With digit 2, 1234 becomes 12.34, rounds to 12 and gives
    // 1200.
    float edit_mul = value * Mathf.Pow(10, -(float)digit);
    float round_over = Mathf.Round(edit_mul);
    float round = round_over * Mathf.Pow(10, (float)digit);
    return round;
  }

  public static Vector3 RoundFloat(Vector3 value, int digit = -2)
  {
    // Each component is rounded on its own with the same digit.
    return new Vector3(RoundFloat(value.x, digit), RoundFloat(value.y, digit), RoundFloat(value.z, digit));
  }

  // 濃度Equal(全部nullになる)
  public static bool FieldEqual<T>(T self, T to, params string[] ignore) where T : class
  {
    // When both are null, or either is null, the result comes from the reference check at the end:
    // both null gives true, one null gives false.
    if (self != null && to != null)
    {
      Type type = typeof(T);
      var ignoreList = new List<string>(ignore);
      // The fields come from T's declaration list. Private fields of T's base classes are not
      // compared, and names in ignore are skipped.
      foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
      {
        if (ignoreList.Contains(field.Name))
        {
          continue;
        }

        object selfValue = field.GetValue(self);
        object toValue = field.GetValue(to);

        // Values are equal if they are the same reference or Equals says so. Two boxed 3s are
        // different references, but Equals returns true.
        if (selfValue != toValue && (selfValue == null || !selfValue.Equals(toValue)))
        {
          return false;
        }
      }
      return true;
    }

    return self == to;
  }


  /* BtlMainTest 起動処理 */
  public static void CreateTestBtlMain()
  {
    // datatableの値は使わないので、適当にする
    // 船と、兵の数
    int SHIP_NUM = 1;
    // These counts only size the empty per-player arrays below.
    int CREW_NUM = 1;

    // battleシーンPrefabで置き換えをかける
    GameObject scene_prefab = Resources.Load<GameObject>("Prefabs/Scenes/battle");
    GameObject scene = SceneManager.Instantiate(scene_prefab) as GameObject;
    BtlMain btl_main = scene.GetComponent<BtlMain>();

    // The instance is stored in BtlMain's static s_battle_main before GetBtlMain is called on the
    // next line.
    SetStaticValue<BtlMain>("s_battle_main", btl_main);
    BtlMain.GetBtlMain().m_btl_world = new GameObject("btl_world");

    // 海作成
    Ocean ocean = BtlFunc.CreateOcean("_other_rtsarea_ocean_01_01_");
    SetValue<BtlMain>(btl_main, "m_ocean", ocean);

    // FlyManagerをシーンに突っ込む
    FlyManager fm_cmp = (FlyManager)scene.AddComponent("FlyManager");
    fm_cmp.Load();
    btl_main.m_fly_manager = fm_cmp;

    // SpriteManager を突っ込む
    BtlSpriteManager sprite_mgr = (BtlSpriteManager)btl_main.GetComponentInChildren(typeof(BtlSpriteManager));
    sprite_mgr.Load();
    btl_main.m_sprite_manager = sprite_mgr;

    // One target mark is created and handed to a new mark manager, which is then placed in the
    // sprite manager's private field.
    BtlTargetMarkManager mark_mgr = btl_main.gameObject.AddComponent<BtlTargetMarkManager>();
    SetValue<BtlSpriteManager>(sprite_mgr, "m_target_mark_mgr", mark_mgr);

    BtlTargetMark[] mark_array = new BtlTargetMark[1];
    mark_array[0] = btl_main.gameObject.AddComponent<BtlTargetMark>();
    SetValue<BtlTargetMarkManager>(mark_mgr, "m_target_mark", mark_array);

    // プレイヤ作成
    btl_main.m_player = new BtlPlayer[2];
    btl_main.m_player[(int)TEAM.TEAM_A] = new BtlPlayer((int)TEAM.TEAM_A);
    btl_main.m_player[(int)TEAM.TEAM_A].m_ad = AD_TYPE.ATTACK;
    btl_main.m_player[(int)TEAM.TEAM_A].m_index = 0;
    // The ship and soldier arrays are allocated with their sizes, but their elements are left
    // null.
    btl_main.m_player[(int)TEAM.TEAM_A].m_ship = new Ship[SHIP_NUM];
    btl_main.m_player[(int)TEAM.TEAM_A].m_soldier = new CharaBase[CREW_NUM];
    btl_main.m_player[(int)TEAM.TEAM_A].m_ship_manager = new ShipManager((int)TEAM.TEAM_A, true);

    btl_main.m_player[(int)TEAM.TEAM_B] = new BtlPlayer((int)TEAM.TEAM_B);
    btl_main.m_player[(int)TEAM.TEAM_B].m_ad = AD_TYPE.DEFENSE;
    btl_main.m_player[(int)TEAM.TEAM_B].m_index = 1;
    btl_main.m_player[(int)TEAM.TEAM_B].m_ship = new Ship[SHIP_NUM];
    btl_main.m_player[(int)TEAM.TEAM_B].m_soldier = new CharaBase[CREW_NUM];
    btl_main.m_player[(int)TEAM.TEAM_B].m_ship_manager = new ShipManager((int)TEAM.TEAM_B, false);
  }

  // testの最後に書いてほしい
  public static void DestroyTestBtlMain()
  {
    // DestroyImmediate removes the objects at once rather than at the end of the frame, so the
    // next test starts without them.
    Ocean ocean = (Ocean)TestUtil.GetValue<BtlMain>(BtlMain.GetBtlMain(), "m_ocean");
    GameObject.DestroyImmediate(ocean.gameObject);
    // ここはしょうがない
    GameObject btl_world = BtlMain.GetBtlMain().m_btl_world;
    GameObject.DestroyImmediate(btl_world);
    GameObject.DestroyImmediate(BtlMain.GetBtlMain().gameObject);
  }

  static Dictionary<string, object> ParseJSONFromFile(string path)
  {
    // The path must be an asset path such as "Assets/...". A missing asset leaves text_asset null,
    // and the next line then throws.
    TextAsset text_asset = Resources.LoadAssetAtPath<TextAsset>(path);
    // jsonはオブジェクトで分かれるので正規化をかける
    ServerSimpleJSON json = new ServerSimpleJSON(text_asset.text, true);
    return json.parse();
  }

  public static UserData CreateUserDataFromJSON(string path)
  {
    StringBuilder error_summary = new StringBuilder();

    UserData user_data = new UserData();

    ServerResponseParseHelper.ParseStruct_UserData(ParseJSONFromFile(path), "user_data", ref user_data, ref error_summary);

    return user_data;
  }

  public static UserData CreateUserDataFromJSON()
  {
    return CreateUserDataFromJSON("Assets/Editor/TestCase/JSON/UserData_sample.json");
  }

  public static BaseData CreateBaseDataFromJSON(string path)
  {
    StringBuilder error_summary = new StringBuilder();

    BaseData base_data = new BaseData();
    ServerResponseParseHelper.ParseStruct_BaseData(ParseJSONFromFile(path), "basedata", ref base_data, ref error_summary);

    return base_data;
  }

  public static BaseData CreateBaseDataFromJSON()
  {
    return CreateBaseDataFromJSON("Assets/Editor/TestCase/JSON/BaseData_sample.json");
  }

  public static GameGetUserScoutLineupResponse CreateScoutLineupFromJSON(string path)
  {
    GameGetUserScoutLineupResponse scout_lineup_data = new GameGetUserScoutLineupResponse();
    // ParseResponse is an iterator, and draining MoveNext runs it to completion right away,
    // ignoring whatever it yields.
    IEnumerator enumerator = scout_lineup_data.ParseResponse(ParseJSONFromFile(path));
    while(enumerator.MoveNext());
    return scout_lineup_data;
  }

  public static GameObject FindObjectWithName(GameObject go, string name)
  {
    // The search includes inactive objects and the root itself, and it returns the first match in
    // the order the array lists them.
    Transform[] array = go.GetComponentsInChildren<Transform>(true);
    foreach (var t in array)
    {
      if (t.name == name)
        return t.gameObject;
    }
    return null;
  }

  public static GameObject TryClick(Vector3 position)
  {
    Vector3 screen_position = UICamera.mainCamera.WorldToScreenPoint(position);

    UICamera uicamera = UICamera.mainCamera.GetComponent<UICamera>();

    // When the UI camera takes neither mouse nor touch input, no click is attempted.
    if (!uicamera.useMouse && !uicamera.useTouch)
      return null;

    RaycastHit hit;
    // When the raycast hits nothing, the click goes to the fall-through target, such as a camera
    // that registered itself.
    GameObject hoverIn = UICamera.fallThrough;

    if (UICamera.Raycast(screen_position, out hit))
    {
      hoverIn = hit.collider.gameObject;
    }

    if (hoverIn == null)
      return null;

    UICamera.currentTouch = new UICamera.MouseOrTouch();
    UICamera.currentTouch.pressed = hoverIn;
    UICamera.currentTouch.dragged = hoverIn;
    UICamera.currentTouch.current = hoverIn;
    UICamera.currentTouch.pos = screen_position;
    UICamera.currentTouch.clickNotification = UICamera.ClickNotification.Always;

    // The fake touch is processed as a release (pressed false, unpressed true) of a touch already
    // on hoverIn, and clickNotification Always allows the click to be sent.
    uicamera.ProcessTouch(false, true);

    return hoverIn;
  }

  public static GameObject TryClick(Vector2 screen_position)
  {
    // The Vector2 is given z 0. The Vector3 overload converts it back to the same screen x and y.
    Vector3 position = UICamera.mainCamera.ScreenToWorldPoint(screen_position);

    return TryClick(position);
  }
}
