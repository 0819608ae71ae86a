/*
 * Exposes static Log and DoubleLog methods that take a message; their bodies are empty, so calls
 * have no effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnSceneDebug : MonoBehaviour {

	public static void Log(string msg){
	}

	public static void DoubleLog(string msg){
	}
}
