namespace Lorrerex.Solution.Mobile.App
{
    /// <summary>
    /// PasscodePage modes that check the user on waking: the passcode, or the fingerprint.
    /// </summary>
    public static class AuthenType
    {
        public const int Passcode = 1;
        public const int TouchID = 4;
    }
}
