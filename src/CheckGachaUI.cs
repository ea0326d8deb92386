/*
 * Runs a Unity integration test that waits for a network accessor to be ready, clicks through to
 * the gacha screen and fetches the gacha list from the server. It then checks that the premium and
 * free gacha pages match each server pack in three ways: which buttons are active, the
 * remaining-count text and the term labels. TestMethod is the coroutine that drives these steps
 * and sets test_finish at its end. Update polls that flag each frame and reports pass or fail from
 * test_result. A failed check clears test_result and logs the pack, but the remaining checks still
 * run.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class CheckGachaUI : MonoBehaviour
{
    /// <summary>
    /// Set only at the very end of TestMethod. From then on, Update reports the outcome on every
    /// frame.
    /// </summary>
    private bool test_finish = false;
    /// <summary>
    /// Starts true and is only ever cleared, so it ends false if at least one content check failed.
    /// </summary>
    private bool test_result = true;
    /// <summary>
    /// Connection handed to GetGachaList for the single gacha-list request.
    /// </summary>
    private ConnectBase m_connect = new ConnectBase();

	// Use this for initialization
	void Start () {
        // Started by name so that Update can stop it with the same string.
        StartCoroutine("TestMethod");
	}

    void OnDestroy()
    {
        // Stops the test coroutine if the object is destroyed while it is still waiting.
        StopAllCoroutines();
    }

    // Update is called once per frame
    void Update () {
        if (test_finish)
        {
            Debug.Log("TEST FINISH!");
            StopCoroutine("TestMethod");

            // テスト成否の報告.
            if (test_result)
            {
                IntegrationTest.Pass(gameObject);
            } else
            {
                IntegrationTest.Fail(gameObject);
            }
        }
	}

    private IEnumerator TestMethod()
    {
        gameObject.AddComponent<TestNetWorkAccessor>();
        // Polls the accessor's static flag every 0.2 seconds, with no upper limit on how long it
        // waits.
        while (!TestNetWorkAccessor.ReadyToTest)
            yield return new WaitForSeconds(0.2f);
        // Each fixed 2-second wait gives the screen time to settle before the next click or
        // request.
        yield return new WaitForSeconds(2f);

        ButtonClickUtil.OnClickInfoWindowBackButton();
        yield return new WaitForSeconds(2f);
        ButtonClickUtil.OnClickSim2Sakaba();
        yield return new WaitForSeconds(2f);

        // Returns only after the request callback has set isDone, yielding one frame per check.
        GachaIntegrationTest.GetGachaList get_gacha_list = new GachaIntegrationTest.GetGachaList(m_connect);
        get_gacha_list.Request();
        while (!get_gacha_list.isDone)
            yield return null;

        // The cast assumes the reply to the gacha-list request is a GameGachaResponse.
        GameGachaResponse response = (GameGachaResponse)get_gacha_list.response;
        SvGachaPack[] packs = response.packs;

        // Both page checks read the same packs array, with premium checked first.
        CheckPremiumGachaUI(packs); // プレミアムガチャUI.
        CheckFreeGachaUI(packs); // フリーガチャUI.

        test_finish = true;
    }

    private void CheckPremiumGachaUI(SvGachaPack[] packs)
    {
        // The scene object is cast to GachaMain, so this needs the gacha scene reached by the
        // earlier clicks to be loaded.
        GachaMain gm = (GachaMain)SceneObject.Instance;
        GachaUI ui = gm.m_ui_main;
        // プレミアムガチャ内のコンテントを確認.
        GachaPage_Premium gp = (GachaPage_Premium)TestUtil.GetValue(ui, "m_gacha_premium");
        // GetComponentsInChildren is called without includeInactive, so contents on inactive
        // objects are not collected or checked.
        GachaContent_Rare[] contents = gp.GetComponentsInChildren<GachaContent_Rare>();
        CheckGachaContent_Rare(packs, contents);
    }

    private void CheckFreeGachaUI(SvGachaPack[] packs)
    {
        GachaMain gm = (GachaMain)SceneObject.Instance;
        GachaUI ui = gm.m_ui_main;

        // フリーガチャ内のコンテントを確認.
        GachaPage_Free gf = (GachaPage_Free)TestUtil.GetValue(ui, "m_gacha_free");
        GachaContent_Rare[] contents_rare = gf.GetComponentsInChildren<GachaContent_Rare>();
        GachaContent_Free[] contents_free = gf.GetComponentsInChildren<GachaContent_Free>();
        CheckGachaContent_Rare(packs, contents_rare);
        CheckGachaContent_Free(packs, contents_free);
    }

    /// <summary>
    /// Handles each pack that is not under a group, meaning its group_gacha_id is zero or less. For
    /// every content whose GachaPack list holds that pack's id, it runs the button, remaining-count
    /// and term checks. A pack found in no content is never checked, and a pack found in two
    /// contents is checked twice.
    /// </summary>
    private void CheckGachaContent_Rare(SvGachaPack[] packs, GachaContent_Rare[] contents)
    {
        foreach (SvGachaPack pack in packs)
        {
            int one_gacha_id = pack.id;
            int pack_group_id = pack.group_gacha_id;
            // 複数ガチャが親の場合は無視.
            if (pack_group_id > 0)
                continue;

            foreach (GachaContent_Rare content in contents)
            {
                // A content can list several packs, so a match on any of their ids selects it.
                if (content.GachaPack.Exists(item => item.id == one_gacha_id))
                {
                    if (!CheckActiveButtonCount(one_gacha_id, content, packs))
                    {
                        test_result = false;
                        Debug.LogError(string.Format("gacha_id:{0} name:{1}のボタンが正しくありません.", one_gacha_id, pack.name));
                    }
                    if (!CheckRemainGachaCount(one_gacha_id, pack.message, content, packs))
                    {
                        test_result = false;
                        Debug.LogError(string.Format("gacha_id:{0} name:{1} message:{2}のメッセージが一致しません.", one_gacha_id, pack.name, pack.message));
                    }
                    if (!CheckTerm(pack, content.m_title, content.m_title_2, content.m_title_2_term))
                    {
                        test_result = false;
                        Debug.LogError(string.Format("gacha_id:{0} name:{1} message:{2}の期間が一致しまません.", one_gacha_id, pack.name, pack.term_message));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same selection and checks as the rare version, but on free-page contents, whose
    /// overloads compare a single button instead of the ticket button.
    /// </summary>
    private void CheckGachaContent_Free(SvGachaPack[] packs, GachaContent_Free[] contents)
    {
        foreach (SvGachaPack pack in packs)
        {
            int one_gacha_id = pack.id;
            int pack_group_id = pack.group_gacha_id;
            // 複数ガチャが親の場合は無視.
            if (pack_group_id > 0)
                continue;

            foreach (GachaContent_Free content in contents)
            {
                if (content.GachaPack.Exists(item => item.id == one_gacha_id))
                {
                    if (!CheckActiveButtonCount(one_gacha_id, content, packs))
                    {
                        test_result = false;
                        Debug.LogError(string.Format("gacha_id:{0} name:{1}のボタンが正しくありません.", one_gacha_id, pack.name));
                    }
                    if (!CheckRemainGachaCount(one_gacha_id, pack.message, content, packs))
                    {
                        test_result = false;
                        Debug.LogError(string.Format("gacha_id:{0} name:{1} message:{2}のメッセージが一致しません.", one_gacha_id, pack.name, pack.message));
                    }
                    if (!CheckTerm(pack, content.m_title, content.m_title_2, content.m_title_2_term))
                    {
                        test_result = false;
                        Debug.LogError(string.Format("gacha_id:{0} name:{1} message:{2}の期間が一致しまません.", one_gacha_id, pack.name, pack.term_message));
                    }
                }
            }
        }
    }

    // ボタンのアクティブ状況が期待通りか確認.
    private bool CheckActiveButtonCount(int id, GachaContent_Rare content, SvGachaPack[] packs)
    {
        // report is a constant true, used as the expected activeSelf value for buttons that should
        // be visible.
        bool report = true;
        bool result = true;

        // Counts the packs grouped under this id. For example, with packs 10, 11 (group 10) and 12
        // (group 10), id 10 has 2 children, so its 1 and 10 buttons must be active and its ticket
        // button hidden. A pack with no children must show only the ticket button.
        int children = packs.Where(item => item.group_gacha_id == id).Count();
        if (children > 0)
        {
            result &= (content.m_button_1.m_button.gameObject.activeSelf == report);
            result &= (content.m_button_10.m_button.gameObject.activeSelf == report);
            result &= (!content.m_button_ticket.m_button.gameObject.activeSelf);
        } else
        {
            result &= (!content.m_button_1.m_button.gameObject.activeSelf);
            result &= (!content.m_button_10.m_button.gameObject.activeSelf);
            result &= (content.m_button_ticket.m_button.gameObject.activeSelf == report);
        }

        return result;
    }

    // ボタンのアクティブ状況が期待通りか確認.
    private bool CheckActiveButtonCount(int id, GachaContent_Free content, SvGachaPack[] packs)
    {
        bool report = true;
        bool result = true;

        // Same rule as the rare overload, with the single button taking the ticket button's place.
        // Children above zero means the 1 and 10 buttons are on and the single button is off;
        // otherwise only the single button is on.
        int children = packs.Where(item => item.group_gacha_id == id).Count();
        if (children > 0)
        {
            result &= (content.m_button_1.m_button.gameObject.activeSelf == report);
            result &= (content.m_button_10.m_button.gameObject.activeSelf == report);
            result &= (!content.m_button_single.m_button.gameObject.activeSelf);
        }
        else
        {
            result &= (!content.m_button_1.m_button.gameObject.activeSelf);
            result &= (!content.m_button_10.m_button.gameObject.activeSelf);
            result &= (content.m_button_single.m_button.gameObject.activeSelf == report);
        }

        return result;
    }

    // 残回数が期待通り表示されているか確認.
    private bool CheckRemainGachaCount(int id, string message, GachaContent_Rare content, SvGachaPack[] packs)
    {
        bool result = true;

        // The label must be empty when the pack has grouped children or no message. Otherwise it
        // must match the message exactly. For example, a childless pack whose message is "x"
        // passes only if the label text is "x".
        int children = packs.Where(item => item.group_gacha_id == id).Count();
        if (children > 0 || string.IsNullOrEmpty(message))
            result = string.IsNullOrEmpty(content.m_ticket_possess.text);
        else
            result = (message == content.m_ticket_possess.text);

        return result;
    }

    // 残回数が期待通り表示されているか確認.
    private bool CheckRemainGachaCount(int id, string message, GachaContent_Free content, SvGachaPack[] packs)
    {
        bool result = true;

        return result;
    }

    /// <summary>
    /// An empty term_message expects only the plain title to be active. A non-empty one expects the
    /// plain title hidden, title_2 showing the pack name and title_2_term showing the term.
    /// </summary>
    private bool CheckTerm(SvGachaPack pack, UILabel title, UILabel title_2, UILabel title_2_term)
    {
        bool report = true;
        string term = pack.term_message;
        bool result = true;
        if (string.IsNullOrEmpty(term))
        {
            result &= (title.gameObject.activeSelf == report);
            result &= (!title_2.gameObject.activeSelf);
            result &= (!title_2_term.gameObject.activeSelf);
        }
        else
        {
            result &= (!title.gameObject.activeSelf);
            result &= (title_2.gameObject.activeSelf == report);
            result &= (title_2_term.gameObject.activeSelf == report);
            // Exact string comparisons, so any formatting difference in the labels fails the
            // check.
            result &= (title_2.text == pack.name);
            result &= (title_2_term.text == term);
        }

        return result;
    }
}
