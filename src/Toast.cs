using UnityEngine.UI;

/// <summary>
/// The game scene's toast: a ToastController (hides after its time or on a tap) with its text.
/// </summary>
public class Toast : ToastController
{
    public Text infoText;
}
