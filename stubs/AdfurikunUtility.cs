// Stand-in for the Adfurikun banner-ad SDK: keeps and prints which banners show; nothing is shown.
using System;
using System.Collections.Generic;

public class AdfurikunUtility {
	public static readonly AdfurikunUtility instance = new AdfurikunUtility();
	public readonly HashSet<int> shownBanners = new HashSet<int>();

	public void showBannerAd(int index) { shownBanners.Add(index); Console.WriteLine("banner ad " + index + " shown"); }
	public void hideBannerAd(int index) { shownBanners.Remove(index); Console.WriteLine("banner ad " + index + " hidden"); }
}
