/*
 * Returns a GameObject's name cut at its first underscore, or the whole name when it has none.
 */
using UnityEngine;

public static class ExtensionMethods
{
    public static string BaseName(this GameObject go)
    {
        var name = go.name;
        int posUnderscore = name.IndexOf("_", System.StringComparison.Ordinal);
        if (posUnderscore == -1) return name;

        // For example, "Coin_03" gives "Coin".
        return name.Substring(0, posUnderscore);
    }
}
