/// <summary>
/// Rewards a watched video ad can grant; the avatar panel asks for UnlockAvatar.
/// </summary>
public enum VideoAdsReward
{
    Normal,
    Plus10Lives,
    UnlockAvatar,
    ReplayCheckPoint
}
