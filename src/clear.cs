/*
 * Clears colour and depth to opaque black before each render of the camera this sits on.
 */
using UnityEngine; 
 

public class clear : MonoBehaviour
{

	void Start()
	{
	}

	void OnPreRender()
	{
		Color col = new Color(0.0f,0.0f,0.0f,1.0f);
		GL.Clear(true,true,col,1.0f);
	}
	void Update()
	{
	}
	void OnApplicationQuit()//終了時に呼ばれるもの
	{
	
	}
	void OnApplicationPause(bool pause)//アプリを一時的にやめる
	{

	}
}
