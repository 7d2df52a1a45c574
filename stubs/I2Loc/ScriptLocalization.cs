// Stand-in for I2 Localization (I2.Loc.ScriptLocalization): looks terms up through LocalizationManager.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string Get(string term)
        {
            return LocalizationManager.GetTranslation(term);
        }
    }
}
