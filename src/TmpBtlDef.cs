/**
 * @note テスト中にBtlDefをかえても次のテストにひきつがないように
 * ので一時的に退避させておく
 * テストケースの大域変数ではなぜかうまくいかない
 */

using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

public class TmpBtlDef
{
  public Dictionary<string, object> default_data;

  /// <summary>
  /// Snapshots each public field of BtlDef by name, reading it statically with a null instance.
  /// </summary>
  public TmpBtlDef()
  {
    default_data = new Dictionary<string, object>();
    Type t = typeof(BtlDef);
    foreach (FieldInfo info in t.GetFields())
    {
      default_data.Add(info.Name, info.GetValue(null));
    }
  }

  /// <summary>
  /// Writes every snapshot value back through SetStaticValue, undoing changes a test made.
  /// </summary>
  public void RestoreInitValueBtlDef()
  {
    foreach(KeyValuePair<string, object> pair in default_data)
    {
      TestUtil.SetStaticValue<BtlDef>(pair.Key, pair.Value);
    }
  }
}
