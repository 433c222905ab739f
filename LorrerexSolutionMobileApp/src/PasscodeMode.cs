namespace Lorrerex.Solution.Mobile.App
{
    /// <summary>
    /// PasscodePage modes that set a new passcode or change the current one.
    /// </summary>
    public static class PasscodeMode
    {
        public const int Set = 2;
        public const int Change = 3;
    }
}
