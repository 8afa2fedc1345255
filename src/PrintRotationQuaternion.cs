/*
 * Shows the rotation quaternion to four decimals, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class PrintRotationQuaternion : MonoBehaviour
{
	void OnGUI()
	{
		GUI.Box( new Rect( 0, 0, 200, 40 ), transform.rotation.ToString( "0.0000" ) );
	}
}
