// Stand-in for the AppC Cloud SDK (ads, leaderboard, Everyplay): keeps and prints what the game asks; nothing is shown or sent.
using System;
using System.Collections.Generic;

public class AppCCloud {
	public enum API { Ad, Everyplay }
	public enum Vertical { Vertical1 }

	public static bool marqueeShown;
	public static readonly Dictionary<int, List<int>> leaderBoards = new Dictionary<int, List<int>>();
	public readonly AdView Ad = new AdView();
	public readonly GamersView Gamers = new GamersView();

	public AppCCloud SetMK_iOS(string mediaKey) { Console.WriteLine("appC media key " + mediaKey); return this; }
	public AppCCloud On(API api) { Console.WriteLine("appC on " + api); return this; }
	public AppCCloud Start() { Console.WriteLine("appC start"); return this; }

	public class AdView {
		public void ShowMarqueeView(Vertical vertical) { marqueeShown = true; Console.WriteLine("appC marquee shown"); }
		public void HideMarqueeView() { marqueeShown = false; Console.WriteLine("appC marquee hidden"); }
	}

	public class GamersView {
		public void SetLeaderBoard(int id, int score) {
			if (!leaderBoards.ContainsKey(id)) leaderBoards[id] = new List<int>();
			leaderBoards[id].Add(score);
			Console.WriteLine("appC leaderboard " + id + " gets " + score);
		}

		public void OpenGamersView() {
			foreach (var board in leaderBoards) Console.WriteLine("appC leaderboard " + board.Key + ": " + string.Join(" ", board.Value));
		}
	}
}
