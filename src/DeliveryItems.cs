/// <summary>
/// A FOXACID tool of the delivery slot.
/// </summary>
public class DeliveryItems : FoxacidItem
{
}
