/*
 * Keeps static debug switches and a stage number readable from any code.
 */
using UnityEngine;

public class MainDebugManager {
	public static bool IS_DEBUG = true;
	public static int STAGE_NO;
	public static bool IS_STAGE_DEBUG;

	public MainDebugManager() {

	}

	public static void DebugReset() {
		IS_STAGE_DEBUG = false;
		STAGE_NO = 0;

		return;
	}
	public static bool IsStageDebug() {
		// Stage debugging needs both switches, so clearing IS_DEBUG disables it.
		return (IS_STAGE_DEBUG && IS_DEBUG);
	}
	public static int GetStageNo() {
		return STAGE_NO;
	}
}
