/// <summary>
/// 色定義.
/// </summary>
public static class ColorCode
{
    /// <summary>
    /// テキスト色つけ
    /// </summary>
    public static string GetTextColorCode(string source, ColorType code)
    {
        if (!string.IsNullOrEmpty(source))
        {
            // The enum value is written as hex inside NGUI color markup, so "abc" becomes
            // "[hex]abc[-]". A null or empty source is returned unchanged.
            int colorCode = ((int)code);
            string strCode = NGUIMath.DecimalToHex(colorCode);
            string strResult = "[" + strCode + "]" + source + "[-]";
            return strResult;

        }
        return source;
    }
   
    /// <summary>
    /// 置き換え
    /// </summary>
    public static void ApplyColor_String(ref string source, ColorType code)
    {
        source = GetTextColorCode(source, code);
    }

    public static void ApplyColor_Label(UILabel label,  ColorType code)
    {
        // JackBlack gets no outline, and every other color is outlined.
        if (code == ColorType.JackBlack)
        {
            label.effectStyle = UILabel.Effect.None;
        }
        else 
        {
            label.effectStyle = UILabel.Effect.Outline;
        }
        
        // １色１色の取得.
        uint src_code = (uint)code;
        // Splits the value into 8-bit channels: 0x12AB34 gives rrr 0x12, ggg 0xAB and bbb 0x34.
        // The value is expected to be no larger than 0xFFFFFF.
        uint rrr = src_code >> 16;
        src_code -= (rrr << 16);
        uint ggg = src_code >> 8;
        src_code -= (ggg << 8);
        uint bbb = src_code;

        // The label's existing alpha is kept.
        label.color = new UnityEngine.Color(rrr / 255f, ggg / 255f, bbb / 255f, label.color.a);
    }
}
