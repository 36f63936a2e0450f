/*
 * Replaces every occurrence of each key with its value, one key at a time, so later keys can match
 * text that earlier values inserted; a null dictionary leaves content unchanged.
 */
using System;
using System.Collections.Generic;

namespace Welrizo.Common.Utils
{
    public static class DictionaryUtils
    {
        public static string ReplaceContentVariables(string content, Dictionary<string, string> replaceVariables)
        {
            if (replaceVariables != null)
            {
                foreach (string key in replaceVariables.Keys)
                {
                    content = content.Replace(key, replaceVariables[key]);
                }
            }
            return content;
        }
    }
}
