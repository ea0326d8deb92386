/// <summary>
/// Loads the island00 prefab in Start and holds it at init_pos. Once StartMove is called, each
/// Update adds frame time divided by 30 to lerp and moves the island from start_pos toward end_pos.
/// It jumps back to start_pos when lerp reaches 1, so the trip loops. Because the position is
/// applied before it is recomputed, the island shows the previous frame's position.
/// </summary>
public class Island : UnityEngine.MonoBehaviour
{
    private UnityEngine.GameObject island;
    public UnityEngine.Vector3 init_pos = new UnityEngine.Vector3(30.0f, 0.0f, 130.0f);
    public UnityEngine.Vector3 start_pos = new UnityEngine.Vector3(638.0f, 0.0f, 206.0f);
    public UnityEngine.Vector3 end_pos = new UnityEngine.Vector3(125.0f, 0.0f, 118.0f);
    private UnityEngine.Transform et;
    private UnityEngine.Vector3 pos;
    private bool isMove = false;
    private float lerp = 0.0f;

    void Start()
    {
        string path = BtlDef.OTHER_MDL_PATH + "island00.prefab";
        UnityEngine.Object obj = ResourceLoader.Load(path);
        island = SceneManager.Instantiate(obj) as UnityEngine.GameObject;
        pos = init_pos;
    }

    void Update()
    {
        island.transform.position = pos;
        if(isMove) {
            lerp += BtlFunc.GetFrameTime(false) / 30.0f;
            pos = UnityEngine.Vector3.Lerp(start_pos, end_pos, lerp);
            if(lerp >= 1.0f){
                lerp = 0.0f;
            }
        }
    }

    public void StartMove()
    {
        isMove = true;
        lerp = 0.0f;
    }
}
