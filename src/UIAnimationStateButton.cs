/*
 * Animates a button through the legacy Animation component. Start adds a collider and registers
 * the press clip as "press" and each click clip as "click0", "click1" and so on. Pressing plays
 * "press" forwards and releasing plays it at speed -1, that is, backwards. Each click plays the
 * next click clip in turn and sends the state to receiverObject.
 */
using UnityEngine;



public class UIAnimationStateButton : MonoBehaviour
{

	public GameObject spriteButton;
	public AnimationClip animationPress;
	public AnimationClip[] animationClick;
	public GameObject receiverObject;
	public string receiverMethod = "OnAnimationStateButtonClicked";
	
	int state=0;
	UIEventTrigger trigger;
	UIWidget widget;
	// Use this for initialization
	void Start ()
	{
		NGUITools.AddWidgetCollider(gameObject);
		animation.AddClip(animationPress,"press");
		for(int i=0;i<animationClick.Length;i++)
			animation.AddClip(animationClick[i],"click"+i);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	void OnPress(bool pressed)
	{
		animation["press"].speed =pressed?1:-1;
		animation.Play("press");
	}
	void OnClick()
	{
		if(animationClick.Length>0)
		{
			// The state cycles through 0 to Length-1, and the message carries the index after the
			// one just played. With three clips, the first click plays click0 and sends 1.
			animation.Play("click"+state);
			state++;
			state%=animationClick.Length;
		}

		if(receiverObject!=null) receiverObject.SendMessage(receiverMethod,state);

	}
}
