/// <summary>
/// Something the player can eat.
/// </summary>
public interface IPickupable
{
    void Pickup();
}
