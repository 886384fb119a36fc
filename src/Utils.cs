using System.Linq;
using UnityEngine;

public class Utils
{
    /// <summary>
    /// File name for saved rank data.
    /// </summary>
    public const string FILE_NAME_RANK = "rankSave";
    /// <summary>
    /// Bounds of the starting rank range; Rank starts inside it while no start rank is stored in
    /// PlayerPrefs.
    /// </summary>
    public const int START_RANK_MIN = 500;
    public const int START_RANK_MAX = 1000;
    /// <summary>
    /// One name per rank, covering every rank the rank rows can show.
    /// </summary>
    public static string[] NAMES = Enumerable.Range(0, START_RANK_MAX + 100).Select(i => "Player" + i).ToArray();
}
