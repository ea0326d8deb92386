/*
 * Component that puts a ShipIcon into a non-selectable state. The situation flags decide whether
 * Apply disables the button, sets the state label and keeps the component enabled. They also
 * choose which message a tap on the disabled icon shows.
 */
using BitEnumExtension;

/// <summary>
/// 艦船アイコンへ追加する
/// 選択不可能の状態にするためのコンポーネント
/// </summary>
[UnityEngine.RequireComponent(typeof(ShipIcon))]
public class ShipIconExtend_UnableSelect : IconExtend_UnableSelect
{
    /// <summary>
    /// 状況
    /// </summary>
    [System.FlagsAttribute]
    public enum Situation : int
    {
        None = 0,

        /// <summary>
        /// 出撃編成で編成可能数の上限に達している
        /// </summary>
        SortieSelectNoMore = 1,

        /// <summary>
        /// 出撃編成で編成可能艦船タイプの上限に達している
        /// </summary>
        SortieSelectNoMoreType = 2,
    }

    /// <summary>
    /// 状況
    /// </summary>
    public Situation situation;

    /// <summary>
    /// ボタンを無効状態にするタイミングで呼ばれる処理
    /// </summary>
    protected override void DisableButton()
    {
        // Comparison is by equality, so only a single flag picks a message; a value with both
        // flags set, 3, matches neither branch and the click handler is cleared.
        base.DisableButton();

        if (situation == Situation.SortieSelectNoMore)
        {
            target.eventClicked = (IconBase icon) =>
            {
                SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_OVER_REMAIN"));
            };
        }
        else if (situation == Situation.SortieSelectNoMoreType)
        {
            target.eventClicked = (IconBase icon) =>
            {
                SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_NOMORE_SHIP_KIND"));
            };            
        }
        else
        {
            target.eventClicked = null;
        }
    }

    /// <summary>
    /// Applyが呼ばれるタイミング
    /// 1. Initで手動で拡張コンポーネントを追加した時
    /// 2. IconBaseを継承したクラスのSetDataを呼んだ時
    /// 3. IconManager.DataSetで設定した情報でIconを生成した時
    /// </summary>
    public override void Apply()
    {
        bool enabled = false;

        // Flags are split into single values, and the first one matching either case is applied,
        // after which the loop stops.
        var sit_list = BitEnum.ToEnumArray<Situation>(this.situation);
        foreach (var sit in sit_list)
        {
            if (sit == Situation.SortieSelectNoMore)
            {
                this.DisableButton();
                this.target.m_state_label.text = Localization.Get("SORTIE_SELECT_ICON_OVER_REMAIN");
                enabled = true;
                break;
            }
            else if (sit == Situation.SortieSelectNoMoreType)
            {
                this.DisableButton();
                this.target.m_state_label.text = Localization.Get("SORTIE_SELECT_ICON_OVER_REMAIN");
                enabled = true;
                break;
            }
        }

        // The component stays enabled only when a flag was applied; with None it disables itself.
        this.enabled = enabled;
    }
}
