/*
 * On click, changes to the changeTo scene, but only when SceneManager reports IsDone and a change
 * parameter exists for that scene. Before changing to gacha, it first calls
 * SimGround.UnmanageObject.
 */
using UnityEngine;

/// <summary>
/// シーン遷移するボタン
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class UIChangeSceneButton : MonoBehaviour
{
    public Scene changeTo;

    void OnClick()
    {
        if (SceneManager.IsDone)
        {
            ChangeSceneParam changeParam = SceneUtil.GetSceneChangeParam(this.changeTo);
            if (changeParam != null)
            {
                if (this.changeTo == Scene.gacha)
                {
                    SimGround.UnmanageObject();
                }
                SceneManager.ChangeScene(changeParam);
            }

        }
    }
}
