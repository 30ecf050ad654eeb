// Stand-in for I2 Localization (I2.Loc), whose term tables are not in the game's scripts: term
// lookup over the game's term table, Resources/I2Languages.json (term: text, one language); a term
// not in it has no translation (null, as I2 answers a missing term).
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, string> gTerms;

        public static string GetTermTranslation(string Term)
        {
            gTerms ??= JsonMapper.ToObject<Dictionary<string, string>>(Resources.Load<TextAsset>("I2Languages").text);
            return gTerms.TryGetValue(Term, out string text) ? text : null;
        }
    }
}
