/*
 * Each frame, if any DialogBase exists, invokes OnReplied with Accept on the one found, answering
 * dialogs as they appear.
 */
using UnityEngine;

public class TestComponent_AutoDialogCloser : MonoBehaviour {

    void Update()
    {
		if( FindObjectOfType( typeof( DialogBase ) ) != null )
		{
			DialogBase pn_dia = ( DialogBase ) FindObjectOfType( typeof( DialogBase ) );
			TestUtil.Invoke<DialogBase>( pn_dia, "OnReplied", new object[]{ WindowResponse.Reply.Accept } );
		}
    }
}
