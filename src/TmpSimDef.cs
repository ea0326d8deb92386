/**
 * @file
 * @brief BtlTestをたてるときに、SimDefの初期化でよく使ってるっぽいので
 * ひとまとめにしてみましたー
 */

using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

public class TmpSimDef
{
  public Dictionary<string, object> default_data;

  /// <summary>
  /// Snapshots each public field of SimDef by name, reading it statically with a null instance.
  /// </summary>
  public TmpSimDef()
  {
    default_data = new Dictionary<string, object>();
    Type t = typeof(SimDef);
    foreach (FieldInfo info in t.GetFields())
    {
      default_data.Add(info.Name, info.GetValue(null));
    }
  }

  /// <summary>
  /// Writes every snapshot value back through SetStaticValue, undoing changes a test made.
  /// </summary>
  public void RestoreInitValueSimDef()
  {
    foreach(KeyValuePair<string, object> pair in default_data)
    {
      TestUtil.SetStaticValue<SimDef>(pair.Key, pair.Value);
    }
  }
}
