/*
 * Build constants and static switches; IAPManager reads DISABLE_RESTORE before turning ads off.
 */
using UnityEngine;

public class GlobalConfig {
    public const bool IS_EDITOR = false;
    public const bool IS_RELEASE = true;

	public static bool EASY_WIN = false;

    public static bool DISABLE_RESTORE = false;

	public static bool IS_IPHONEX = false;
}
