/*
 * Shares an image and text through Android's send intent. OnShareTextWithImage starts a coroutine
 * that waits for the end of the frame, PNG-encodes the texture, writes it to a file and builds an
 * ACTION_SEND intent. The intent carries the text with a link and, if the file exists, the file as
 * a stream. The image is always written to internal storage first. It is written again to external
 * storage when the write permission is granted, and the path returned is the last one written.
 */
using System;
using System.Collections;
using System.IO;
using QUADETRA.QUADETRAUtils;
using UnityEngine;

namespace QUADETRA.QUADETRAImageShare {
	public class ImageSharing : MonoBehaviour {
	
		private const string SHARE_IMAGE_SAVED_NAME = "MyImage.png";

		private IEnumerator SaveAndShare(Texture2D shareImage, string shareText, int SRDGameId){
			// Defers the work until rendering of the current frame has finished.
			yield return new WaitForEndOfFrame();

			// The game id goes in as a query value, so 7 gives fg=7.
			string url = "https://share.example/srd?fg=" + SRDGameId + "&ff=1&fp=2";
			var bytes = shareImage.EncodeToPNG();
			var path = SaveImage(bytes);

			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setType", "image/*");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText + "\n" + url);
		
			//convert image path to uri
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaClass fileClass = new AndroidJavaClass ("java.io.File");
			AndroidJavaObject fileObject = new AndroidJavaObject ("java.io.File", path);
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

			// If the file is missing, the intent goes out without an image and the text is still
			// sent.
			bool fileExist = fileObject.Call<bool>("exists");
			Debug.Log("File exist : " + fileExist);
			if (fileExist) {
				//attach image to the intent
				intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			}
			
			//instantiate chooser
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			// Hands the intent to Unity's current activity to start it.
			currentActivity.Call("startActivity",intentObject);
		}

		private string SaveImage(byte[] bytes) {
			string shareImagePath = SaveImageToInternalStorage(bytes);

			// The internal copy is written every time. When permission is granted, the external
			// path replaces the returned one, so the share points at external storage.
			if (Permissions.IsPermissionGranted("android.permission.WRITE_EXTERNAL_STORAGE")) {
				shareImagePath = SaveImageToExternalStorage(bytes);
			}

			return shareImagePath;
		}

		private string SaveImageToInternalStorage (byte[] bytes) {
			string internalStorageSharePath = Path.Combine(Utils.InternalPath, SHARE_IMAGE_SAVED_NAME);
			SaveImage(bytes, internalStorageSharePath);

			return internalStorageSharePath;
		}

		private string SaveImageToExternalStorage (byte[] bytes) {
			string externalStorageSharePath = Path.Combine(Utils.ExternalPath, SHARE_IMAGE_SAVED_NAME);
			SaveImage(bytes, externalStorageSharePath);
			
			return externalStorageSharePath;
		}

		private void SaveImage(byte[] bytes, string path) {
			Debug.LogError("Writing " + bytes.Length + " bytes to " + path);
			// Overwrites any earlier file of the same name, so each share replaces the previous
			// image.
			File.WriteAllBytes(path, bytes);
		}
		
		//Share text and image on android
		public void OnShareTextWithImage(Texture2D shareImage, string shareText, int SRDGameId) {
			// Runs as a coroutine on this component, so it needs an active GameObject.
			StartCoroutine(SaveAndShare(shareImage, shareText, SRDGameId));
		}

	}
}
