public enum HandHolder
{
    /// <summary>
    /// This if there is no item in player either end
    /// </summary>
    none,
    LeftHand,
    RightHand,
    BothHands
}
