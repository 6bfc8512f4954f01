/// <summary>
/// Categories a Card can be tagged with through its theme field.
/// </summary>
public enum Theme
{
    RenewableEnergies,
    Policies,
    Crisis,
    Disasters,
    Atmosphere
}
