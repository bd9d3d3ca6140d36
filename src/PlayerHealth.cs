/// <summary>
/// The player's own health, told apart from the enemies' when targets are sought.
/// </summary>
public class PlayerHealth : Health
{
}
