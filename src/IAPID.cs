/*
 * Holds the NO_ADS product id string as a constant shared by callers.
 */
using UnityEngine;

public class IAPID {
	public const string NO_ADS = "com.line.physics.comics.noads";
}
