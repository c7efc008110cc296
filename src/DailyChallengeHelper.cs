/// <summary>
/// Static cup and reward counts that the daily challenge result dialogs share.
/// </summary>
public class DailyChallengeHelper {
    public static int winCupsCountThisTime;
    public static int cupsCountThisTime;
    public static int hasGetWinCupsThisTime;
    public static int rewardIndexThisTime;
}
