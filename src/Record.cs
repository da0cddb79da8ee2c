/*
 * Forwards commands to the Masker component on the "3DCamera" object and handles photos and screen
 * recording. takePhoto runs a coroutine that waits for the frame to end, then captures the screen
 * and blends in the watermark. It saves a PNG under persistentDataPath and passes the file path to
 * the current Android activity. recordScreen starts or stops the recorder from a numeric code.
 */
using System.Collections;
using System;
using System.IO;
using UnityEngine;
using cn.sharerec;

public class Record : MonoBehaviour  {

	private string swipe_left = "left";
	private string swipe_right = "right";
	private string swipe_up = "up";
	private string swipe_down = "down";

	private const int RECBAR_START  = 2;
	private const int RECBAR_STOP = 3;
	public Texture2D m_watermark;

	public IEnumerator Start () {

		yield return 0;
		ios_Start ();
	}

	void ios_Start(){

	}
	/// <summary>
	/// Each forwarding method looks up "3DCamera" by name and fetches its Masker, so these calls
	/// need that object to exist with a Masker attached.
	/// </summary>
	public void switchCameraRecord() {

		GameObject capture = GameObject.Find("3DCamera");
		Masker wm = (Masker)capture.GetComponent(typeof(Masker));
		wm.switchCamera ();
	}

	public void takePhoto() {

		StartCoroutine ("CaptureScreen");
	}

	private IEnumerator CaptureScreen(){

		// Capturing after WaitForEndOfFrame reads the screen only once the whole frame has been
		// rendered.
		yield return new WaitForEndOfFrame ();

		ios_CaptureScreen ();

	}

	private void ios_CaptureScreen(){
		Texture2D capTex = ScreenCapture.Capture();
		if(m_watermark != null){
			capTex = AddWatermark(capTex,m_watermark);
		}
		byte[] imageData = capTex.EncodeToPNG();

		//create file name and path
		var _FileName = string.Format("camo_{0}.png", DateTime.Now.ToString("yyyyMMddHHmmss"));
		// The timestamp has one-second resolution, so two photos taken in the same second get the
		// same name and the later write replaces the earlier file.
		var _FilePath = Application.persistentDataPath +"/"+ _FileName;

		//save image data to specific path
		File.WriteAllBytes(_FilePath, imageData);

		Debug.Log("finished to save image file. path = " + _FilePath);
		saveImageFinished (_FilePath);
		// Once saved, the capture is shrunk and destroyed so repeated photos do not keep full-size
		// textures alive.
		capTex.Resize (1, 1);
		Destroy (capTex);
		
	}

	void saveImageFinished(String path){
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call ("onSaveImageFinished",path);
	}

	public void videoRecordingStarted(){

	}
	
	public void videoRecordingStopped(string result){

		ios_videoRecordingStopped (result);

	}

	void ios_videoRecordingStopped(string result){

	}

	/// <summary>
	/// Masker.switchModel drops the first three characters of identifier, so identifier needs at
	/// least three characters.
	/// </summary>
	public void stickerSelected(string identifier) {

		GameObject capture = GameObject.Find("3DCamera");
		Masker wm = (Masker)capture.GetComponent(typeof(Masker));
		wm.switchModel(identifier);
	}

	public void deviceNewRecord(string identifier) {

		GameObject capture = GameObject.Find("3DCamera");
		Masker wm = (Masker)capture.GetComponent(typeof(Masker));
		wm.deviceNew(identifier);
	}

	private void presentFinishHandler() {
		print("finish present");
	}

	private void switchSoundRecord() {

		GameObject capture = GameObject.Find("3DCamera");
		Masker wm = (Masker)capture.GetComponent(typeof(Masker));
		wm.switchSound ();
	}

	/// <summary>
	/// Only "up" triggers an action; any other value is just printed.
	/// </summary>
	private void screenAction(String action){

		print( "screen action:" + action );
		if(swipe_up.Equals(action)){
			swipeUpRecord();
		}

	}

	private void swipeUpRecord(){
		GameObject capture = GameObject.Find("3DCamera");
		Masker wm = (Masker)capture.GetComponent(typeof(Masker));
		wm.swipeUp ();
	}

	public void OnFinishShare(string result){
		
		ios_OnFinishShare (result);

	}

	void ios_OnFinishShare(string result){
	}

	// Update is called once per frame
	void Update () {
		
	}
	#region Replays
	public void recordScreen(string action){
		print( "recordScreen action:" + action );

		int recordValue = -1;

		// action arrives as text. A non-number returns silently, "2" starts recording and "3"
		// stops it, and other numbers are ignored.
		if(!Int32.TryParse(action, out recordValue)){
			return;
		}

		switch(recordValue){
		case RECBAR_START:{
				if(ShareREC.IsAvailable()){
					print("recordScreen valid:" + action);
					// The handler is assigned before StartRecorder so it is in place when the
					// recorder reports back; the stop branch does the same.
					ShareREC.OnRecorderStartedHandler = new ShareREC.OnRecorderStarted(onStarted);
					ShareREC.StartRecorder();
					videoRecordingStarted();
				}
			}
			break;
		case RECBAR_STOP:{
				print("recordScreen stop:" + action);
				ShareREC.OnRecorderStoppedHandler = new ShareREC.OnRecorderStopped(onStopped);
				ShareREC.StopRecorder();
			}
			break;
		default:
			break;
		}

	}

	private void onStarted(){
	}

	private void onStopped(){
		ShareREC.SetText("Angry Rebot");
		ShareREC.AddCustomAttr("score", "5000");
		ShareREC.AddCustomAttr("name", "ShareREC Developer");
		ShareREC.AddCustomAttr("brand", "hehe!");
		ShareREC.AddCustomAttr("level", "10");
		ShareREC.OnReturnFromShareHandler = new ShareREC.OnReturnFromShare(OnReturned);
	}

	private void OnReturned(){
		Debug.Log("============== I am BACK!!!!");
	}
	#endregion
	public Texture2D AddWatermark(Texture2D background,Texture2D watermark){
		// Places the watermark 10 pixels from the right and 8 from the top, since texture y grows
		// upward. For a 1920x1080 capture and a 200x100 watermark, x runs 1710..1909 and y runs
		// 972..1071. The watermark must fit inside the background.
		int startX = background.width - watermark.width - 10;
		int endX = startX + watermark.width;
		int startY = background.height - watermark.height - 8;
		int endY = startY + watermark.height;

		for (int x = startX; x < endX; x++)
		{
			for (int y = startY; y < endY; y++)
			{
				//从背景图提取颜色
				Color bgColor = background.GetPixel(x, y);
				//从水印图提取颜色
				Color wmColor = watermark.GetPixel(x - startX, y - startY);

				// Watermark alpha is the blend weight: alpha 1 replaces the pixel, 0 keeps the
				// background, and 0.5 averages the two.
				Color final_color = Color.Lerp(bgColor, wmColor, wmColor.a / 1.0f);
				//完成叠加，显示到原图上
				background.SetPixel(x, y, final_color);
			}
		}

		background.Apply();
		return background;
	}
}
