/// <summary>
/// Message key that FinalScence handles as the end of an alpha shift.
/// </summary>
public class GameMessages {
    public const string ALPHA_SHIFT = "ALPHA_SHIFT";
}
