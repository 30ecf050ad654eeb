// Stand-in for I2 Localization (I2.Loc), whose term tables are not in the game's scripts: term
// lookup over an empty term table, so no term has a translation (null, as I2 answers a missing term).
namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string GetTermTranslation(string Term) => null;
    }
}
