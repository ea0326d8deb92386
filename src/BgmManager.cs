/*
 * Plays scene music on two CriAtomSource objects, alternating between them so a new track can
 * start while the previous one fades out. All state is static. Initialize creates the sources once
 * the CRI library is ready and the BGM cue sheet has loaded. Update then drives the fade-out
 * started by StopBGM and the ducking set by Attenuate. m_fade_volume is a 0 to 1 multiplier
 * applied on top of m_current_volume to the source that m_fade_source names.
 */
using UnityEngine;
using System;

using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

public class BgmManager : MonoBehaviour
{
    private static CriAtomSource[] m_bgm_source;

    private static string m_bgm_name = string.Empty;
    private static int m_current_source = 0;
    private static float m_current_volume = 0.0f;

    private static float m_fade_volume = 0.0f;
    private static bool m_fade_flag = false;
    /// <summary>
    /// -1 when no source is fading or ducked; otherwise, the index that Update adjusts.
    /// </summary>
    private static int m_fade_source = -1;

    private static bool m_attenuate_flag = false;
    private static bool m_attenuate_continuous = false;

    private static bool m_enable = true;

    private void Update()
    {
        if (!CriWareInitializer.IsInitialized())
        {
            return;
        }

        if (m_bgm_source == null)
        {
            return;
        }

        // Fades out at 2 per second, so a full fade from 1 takes about half a second. At zero, the
        // source is stopped and cleared.
        if (m_fade_flag)
        {
            m_fade_volume -= Time.deltaTime * 2.0f;

            if (m_fade_volume < 0.0f)
            {
                m_fade_volume = 0.0f;
                m_bgm_source[m_fade_source].Stop();
                m_fade_source = -1;
                m_fade_flag = false;
            }
            else
            {
                m_bgm_source[m_fade_source].volume = m_fade_volume * m_current_volume;
            }
        }
        else if(m_fade_source != -1)
        {
            // Ducks toward 0.3 at 8 per second and holds there; from 1, this takes about 0.09 s.
            // Ducking ends once no jingle plays, unless continuous was requested, and the volume
            // then climbs back to 1 at the same rate.
            if (m_attenuate_flag)
            {
                if (m_fade_volume > 0.3f)
                {
                    m_fade_volume -= Time.deltaTime * 8.0f;

                    if (m_fade_volume < 0.3f)
                    {
                        m_fade_volume = 0.3f;
                    }

                    m_bgm_source[m_fade_source].volume = m_fade_volume * m_current_volume;
                }

                if (!SeManager.IsJinglePlaying() && !m_attenuate_continuous)
                {
                    m_attenuate_flag = false;
                }
            }
            else
            {
                if (m_fade_volume < 1.0f)
                {
                    m_fade_volume += Time.deltaTime * 8.0f;

                    if (m_fade_volume > 1.0f)
                    {
                        m_fade_volume = 1.0f;
                    }

                    m_bgm_source[m_fade_source].volume = m_fade_volume * m_current_volume;
                }
            }
        }
    }

    public static void SetEnable(bool b)
    {
        m_enable = b;
    }

    public static void StartScene(string scene)
    {
        string bgm;

        // Title, result and unknown scenes stop the music. A cue that is already playing is not
        // restarted.
        switch (scene)
        {
            case "title":
            default:
                bgm = "NONE";
                break;
            case "battle":
                bgm = "RTS_01";
                break;
            case "sim":
            case "sim_friend":
                bgm = "SIM_01";
                break;
            case "map":
                bgm = "MAP_01";
                break;
            case "gacha":
            case "scout":
                bgm = "PUB_01";
                break;
            case "result":
                bgm = "NONE";
                break;
        }

        if (bgm == "NONE")
        {
            StopBGM();
        }
        else if (bgm != m_bgm_name)
        {
            StartBGM(bgm);
        }
    }

    public static void Initialize()
    {
        // Returns early until CRI is initialized, and does nothing once sources exist. If the cue
        // sheet fails to load, no sources are created and the other calls stay no-ops.
        if (!CriWareInitializer.IsInitialized())
        {
            return;
        }

        if (m_bgm_source != null)
        {
            return;
        }

        CriAtomWrapper.LoadBGM("BGM");

        if (CriAtom.GetCueSheet("BGM") == null)
        {
            Debug.LogWarning("BGM Load Failed.");
            return;
        }

        m_bgm_source = new CriAtomSource[2];
        for (int i = 0; i < 2; ++i)
        {
            GameObject go = new GameObject("BGM");
            // Sources go under the sound child of StaticManager, or of SystemRoot when no
            // StaticManager exists.
            if (SingletonBase<StaticManager>.Instance == null)
            {
                go.transform.parent = SingletonBase<SystemRoot>.Instance.transform.FindChild("sound");
            }
            else
            {
                go.transform.parent = SingletonBase<StaticManager>.Instance.transform.FindChild("sound");
            }
            CriAtomSource cas = go.AddComponent<CriAtomSource>();
            cas.cueSheet = "BGM";

            m_bgm_source[i] = cas;
        }

        // Starts at 1 so that the first StartBGM flips to source 0.
        m_current_source = 1;
        m_fade_flag = false;

        m_enable = GameFunction.IsEnabled_BGM();
    }

    /// <summary>
    /// Ignored while BGM is disabled. A zero multiplier is first set to full volume. During a
    /// fade-out the target is left unchanged and Update ignores the flags.
    /// </summary>
    public static void Attenuate(bool b, bool continuous = false)
    {
        if (!m_enable)
        {
            return;
        }

        m_attenuate_flag = b;
        m_attenuate_continuous = continuous;
        
        if(m_fade_volume == 0.0f)
        {
            m_fade_volume = 1.0f;
        }

        if (!m_fade_flag)
        {
            m_fade_source = m_current_source;
        }
    }

    public static void SetVolume(float value)
    {
        if (m_bgm_source == null)
        {
            return;
        }

        // Sets the base volume on the current source only. Update multiplies it by the fade factor
        // for the target source.
        m_bgm_source[m_current_source].volume = value;
        m_current_volume = value;
    }

    public static bool StartBGM(string name)
    {
        // Returns true without playing anything while BGM is disabled.
        if (!m_enable)
        {
            return true;
        }

        if (!CriWareInitializer.IsInitialized())
        {
            return false;
        }

        if (m_bgm_name == name)
        {
            return true;
        }

        StopBGM();

        m_bgm_name = name;

        // Fades the old track and plays the new cue on the other source. For example, with source
        // 0 playing, the new cue starts on 1 while 0 fades. SetVolume then resets the shared base
        // volume to 1 for both.
        m_current_source ^= 1;

        if (m_bgm_source != null)
        {
            SetVolume(1.0f);
            m_bgm_source[m_current_source].Play(name);
        }
        else
        {
            return false;
        }

        return true;
    }

    public static void StopBGM()
    {
        if (!CriWareInitializer.IsInitialized())
        {
            return;
        }

        if (m_bgm_source == null)
        {
            return;
        }

        // The name is cleared even when nothing plays. A full fade-out, which cancels ducking,
        // starts only if the current source is playing.
        m_bgm_name = string.Empty;

        if (m_bgm_source[m_current_source].status == CriAtomSource.Status.Playing)
        {
            m_fade_volume = 1.0f;
            m_fade_flag = true;
            m_attenuate_flag = false;
            m_attenuate_continuous = false;
            m_fade_source = m_current_source;
        }
    }

    public static bool IsPlaying()
    {
        return m_bgm_name != string.Empty;
    }

    public static bool IsPlaying(string bgm_name)
    {
        // The stored name is cleared by StopBGM while the fade-out can still be heard.
        return m_bgm_name.Equals(bgm_name);
    }
}
