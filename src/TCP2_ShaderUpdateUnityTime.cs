/*
 * After all Update calls each frame, publishes Time.time as the global shader float unityTime.
 */
using UnityEngine;

public class TCP2_ShaderUpdateUnityTime : MonoBehaviour 
{
	void LateUpdate()
	{
		Shader.SetGlobalFloat("unityTime", Time.time);
	}
}
