/*
 * Static settings and shared play state. runInJapan starts from the system language when the class
 * is first used; play and tests change the flags and the score.
 */
using UnityEngine;

/// <summary>
/// ゲーム全体の定数と状態
/// </summary>
public class Const {
	public static bool runInJapan = Application.systemLanguage == SystemLanguage.Japanese;
	public static string gameName = "YOUR_GAME_NAME";
	public static string gameVersion = "YOUR_GAME_VERSION";
	public static string gameAppId = "YOUR_APP_ID";
	// ゲーム状態
	public static bool isGameOver = false;
	public static bool isPaused = false;
	public static int TotalScore = 0;
}
