/// <summary>
/// A town that can be owned, with an alliance value that changes by plain addition.
/// </summary>
public class CapturableTown : Town
{
    public bool Owned;
    public int Alliance;

    public void AdjustAllianceDirect(int amount)
    {
        Alliance += amount;
    }
}
