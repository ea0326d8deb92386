using System;
using System.Linq;
namespace BitEnumExtension
{
    public static class BitEnum
    {
        /// <summary>
        /// enumの整数情報をバイナリに変換を行う関数。
        /// </summary>
        /// <returns>処理エラーはnull</returns>
        public static string GetEnumFlagString<T>(this T self) where T : struct
        {
            // Non-enum structs return null rather than throwing.
            if (!self.GetType().IsEnum)
            {
                return null;
            }
            // Convert.ToInt32 throws for enums whose values do not fit an int. Example: a value of
            // 5 gives "101".
            string flag2values = System.Convert.ToString(System.Convert.ToInt32(self), 2);
            return flag2values;
        }

        /// <summary>
        /// enumの中でflagが立っている数を返す
        /// </summary>
        /// <returns>処理エラーは-1</returns>
        public static int GetEnumFlagCount<T>(this T self) where T : struct
        {
            if (!self.GetType().IsEnum)
            {
                return -1;
            }

            string flag2values = System.Convert.ToString(System.Convert.ToInt32(self), 2);
            // 立っているビットの数を出力
            int count = flag2values.Count(c => c == '1');

            return count;
        }

        /// <summary>
        /// Returns each declared enum member sharing a bit with this value, or null for a non-enum.
        /// </summary>
        public static T[] ToEnumArray<T>(this T self) where T : struct
        {

            if (!self.GetType().IsEnum)
            {
                return null;
            }

            int flag = System.Convert.ToInt32(self);
	
            // Sized by matching members, so a declared member covering several bits, or two members
            // sharing a bit, each get a slot; zero-valued members are always skipped by
            // the mask test.
            T[] results = new T[System.Enum.GetValues(typeof(T)).Cast<T>().Count(v => (System.Convert.ToInt32(v) & flag) != 0)];
            int index = 0;

            foreach (T val in System.Enum.GetValues(typeof(T)))
            {
                if ((System.Convert.ToInt32(val) & flag) == 0)
                {
                    continue;
                }
                results[index] = val;
                index ++;
            }

            return results;
        }
    }
}
