/*
 * Wraps a native face tracker and shares its result through static fields. Initialization writes
 * the two serialized model assets into the data folder, creates and initializes the native tracker
 * with those paths, then starts a coroutine that polls it every 1/30 s, publishing face 0 and
 * whether any face exists. OnGUI draws debug counts and positions while initialized, and the
 * native handle is deleted on close or quit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using LibFace;

public class FaceTracker : MonoBehaviour {
	IntPtr faceTracker;
	public static FacePos pos;
	public static bool haveFace=false;
	int cnt;
	int init_res;
	bool initialized;
	//esr and haar put them into xml files in data folder
	[SerializeField]
	TextAsset asmEsr;
	[SerializeField]
	TextAsset haar;
	
	public void InitializeFaceTracker(){
		// The native tracker receives these models as file paths, so the assets must be on disk
		// before FaceTracker_Init runs.
		File.WriteAllBytes(Application.dataPath + "/asm.esr", asmEsr.bytes);
		File.WriteAllBytes(Application.dataPath + "/haarcascade_frontalface_alt.xml", haar.bytes);
		faceTracker = NativeMethods.FaceTracker_Create();
		init_res = NativeMethods.FaceTracker_Init(faceTracker, 1,Application.dataPath+"/asm.esr",
		                                          Application.dataPath+"/haarcascade_frontalface_alt.xml", 0,false, 0, 640, 480, 0);

		//Tracking
		StartCoroutine(UpdateFacePos());
		initialized=true;
	}
	public void CloseFaceTracker(){
		StopAllCoroutines();
		NativeMethods.FaceTracker_Delete(faceTracker);
		// Zeroing the handle keeps OnApplicationQuit from deleting it a second time.
		faceTracker=IntPtr.Zero;
		initialized=false;
	}
	IEnumerator UpdateFacePos(){
		while(true){
			if (NativeMethods.FaceTracker_GetFacesCount (faceTracker) > 0) {
				NativeMethods.FaceTracker_GetFace (faceTracker, 0, ref pos);
				haveFace=true;
			}else{
				haveFace=false;
			}
			yield return new WaitForSeconds(1/30f);
		}
	}
	void OnGUI () {
		if(initialized){
			cnt = NativeMethods.FaceTracker_GetFacesCount(faceTracker);
			GUI.Box (new Rect (Screen.width-100,155,95,30), cnt.ToString());
			GUI.Box (new Rect (Screen.width-100,190,95,30), init_res.ToString());
			GUI.Box (new Rect (Screen.width-100,225,95,30), faceTracker.ToString());
			for(int i=0;i<cnt;i++){
				FacePos pos = new FacePos();
				NativeMethods.FaceTracker_GetFace(faceTracker, i, ref pos);
				GUI.Box (new Rect (Screen.width-500, 260+i*35, 495, 30), 
				         pos.x.ToString("0.00")+"; "+pos.y.ToString("0.00")+"; "+pos.z.ToString("0.00"));
			}
		}
	}
	void OnApplicationQuit(){
		if(faceTracker!=IntPtr.Zero){
			NativeMethods.FaceTracker_Delete(faceTracker);
		}
	}
}
