// Stands in for the Google Mobile Ads AppLovin mediation adapter (GoogleMobileAds.Api.Mediation.AppLovin).
using System;

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
	public class AppLovin
	{
		public static void Initialize() { Console.WriteLine("Ads: AppLovin mediation initialized"); }
	}
}
