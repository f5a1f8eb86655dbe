using Game.Common.Scene;
using UnityEngine;

/// <summary>
/// Holds the canvas reference size and a debug player flag whose setter also calls
/// SceneConstant.gameDebuger.SetDebugPlayer to apply the change.
/// </summary>
public class GameConstant : MonoBehaviour {
	public const float CANVAS_WIDTH = 1136;
	public const float CANVAS_HEIGHT = 640;

	private static bool ISDEBUGPLAYER = false;

	public static bool IS_DEBUGPLAYER {
		get {
			return ISDEBUGPLAYER;
		}
		set {
			ISDEBUGPLAYER = value;
			SceneConstant.gameDebuger.SetDebugPlayer ();
		}
	}
}
