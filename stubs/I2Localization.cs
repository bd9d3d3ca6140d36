// Stand-in for I2 Localization (I2.Loc): terms read from the game's terms file, I2Languages.csv, one
// "term,text" line each, copied beside the executable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        private static Dictionary<string, string> _terms;

        public static string Get(string term)
        {
            _terms ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "I2Languages.csv"))
                .Select(line => line.Split(',', 2)).ToDictionary(parts => parts[0], parts => parts[1]);
            return _terms.GetValueOrDefault(term);
        }
    }
}
