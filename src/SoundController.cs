using UnityEngine;

/// <summary>
/// Plays the shop and upgrade sounds through the AudioSource on the game's sound object, so
/// switching that object off silences them.
/// </summary>
public class SoundController : MonoBehaviour
{
    [Header("Audio")]
    public AudioSource audioSource;
    public AudioClip OpenShopPanelClip, PurchaseUpgradeClip;

    public void PlayOpenShopPanelSound()
    {
        audioSource.PlayOneShot(OpenShopPanelClip);
    }

    public void PlayPurchaseUpgradeSound()
    {
        audioSource.PlayOneShot(PurchaseUpgradeClip);
    }
}
